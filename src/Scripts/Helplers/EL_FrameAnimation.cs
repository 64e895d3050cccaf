/*
 * Steps Animation playback by hand instead of by Unity's clock. Setup and Update set every state's
 * speed to zero, and each enabled state's time advances by the shared static time step times this
 * object's own speed unless it is paused.
 */
using UnityEngine;

public class EL_FrameAnimation : MonoBehaviour
{
	private static float	sTimeStep;
	private Animation		mAnimation;
	private float			mSpeed;
	private bool			mIsPause;

	public static void	SetTimeStep( float iTimeStep ) { sTimeStep = iTimeStep; }

	public void		Setup( Animation iAnimation )
	{
		mAnimation = iAnimation;
		if( mAnimation == null ) { return; }
		foreach( AnimationState state in mAnimation ) { state.speed = 0.0f; }
	}
	public void		SetSpeed( float iSpeed ) { mSpeed = iSpeed; }
	public float	GetSpeed() { return mSpeed; }
	public bool		IsPause() { return mIsPause; }
	public void		SetPause( bool iIsPause ) { mIsPause = iIsPause; }

	private void	Awake()
	{
		mAnimation = null;
		mSpeed = 1.0f;
		mIsPause = false;
	}
	private void	Start()
	{
		// Falls back to the first Animation found in this object or its children when Setup was
		// not called before Start.
		if( mAnimation == null ) { Setup( GetComponentInChildren<Animation>() ); }
	}
	private void	Update()
	{
		if( mAnimation == null ) { return; }
		foreach( AnimationState state in mAnimation ) 
		{
			if( !state.enabled ) { continue; }
			state.speed = 0.0f;
			if( mIsPause ) { continue; }

			// A step of 1/60 at speed 2 advances 1/30 second per frame, whatever the real frame
			// time is.
			state.time += sTimeStep * mSpeed;
		}
	}
}
