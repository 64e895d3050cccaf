/*
 * A per-type singleton whose transform parents spawned objects. Generate instantiates under it,
 * GetCount counts its direct children, and Clear destroys them. sTransform is set only in
 * Initialize, so the pool's object must have awoken before any static call.
 */
using UnityEngine;

public class EL_ObjectPool<T_TYPE> : EL_Singleton<EL_ObjectPool<T_TYPE>>
{
	private static Transform	sTransform;

	public static int	GetCount() { return sTransform.childCount; }
	public static GameObject	Generate( GameObject iResource, Vector3 iPosition, Quaternion iRotation  )
	{
		GameObject	go = ( GameObject )Instantiate( iResource, iPosition, iRotation );
		go.transform.parent = sTransform;
		return go;
	}
	public static void	Clear()
	{
		foreach( Transform child in sTransform ) {
			if( child.parent == sTransform ) { Destroy( child.gameObject ); }
		}
	}
	
	protected override void	Initialize() { sTransform = transform; }
}
