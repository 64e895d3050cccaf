/*
 * Gives a parameterless Destroy method that removes this component's whole game object.
 */
using UnityEngine;

public class EL_CommonAnimationEvents : MonoBehaviour
{
	void Destroy()
	{
		Destroy( gameObject );
	}
}
