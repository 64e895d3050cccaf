/*
 * A base for components that should exist once: the first instance to awake runs Initialize,
 * survives scene loads and is what GetInstance returns; any later instance destroys its own game
 * object.
 */
using UnityEngine;

public abstract class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T	sInstance;

	public static T		GetInstance() { return sInstance; }

	protected abstract void	Initialize();

	private void	Awake()
	{
		if ( ( sInstance != null ) && ( sInstance != ( T )this ) )
		{
			Destroy( gameObject );
			return;
		}

		Initialize();
		DontDestroyOnLoad( gameObject );
		sInstance = ( T )this;
	}
}

public abstract class EL_SingletonBase : MonoBehaviour
{}
