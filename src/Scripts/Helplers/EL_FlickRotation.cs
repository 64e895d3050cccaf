/*
 * Turns the object from single-finger drags that begin on the left half of the screen and lets it
 * keep spinning after release. Each frame, Sampling stores the touch delta from EL_InputManager in
 * a ring buffer of SamplingFrame entries. Update takes the largest sample as the velocity, rotates
 * by it and multiplies it by DecayRate.
 */
using UnityEngine;

public class EL_FlickRotation : MonoBehaviour
{
	public bool				Enable = true;
	public float			Speed = 0.5f;
	public float			DecayRate = 0.95f;
	public int				SamplingFrame = 8;
	private Transform		mTransform;
	private Vector2			mVelocity;
	private Vector2[]		mSamples;
	private int				mSampleIndex;
	private bool			half = true;

	public void	Stop()
	{
		mVelocity = Vector2.zero;
		InitializeSamples();
	}

	private void	CheckChangeSamplingFrame()
	{
		// Kept at a minimum of 1, and the buffer is rebuilt and cleared whenever the length
		// changes.
		SamplingFrame = Mathf.Max( SamplingFrame, 1 );
		if( ( mSamples == null ) || ( mSamples.Length != SamplingFrame ) ) 
		{
			mSamples = new Vector2[ SamplingFrame ];
			InitializeSamples();
		}
	}
	private void	InitializeSamples()
	{
		for( int i = 0; i < SamplingFrame; ++i ) { mSamples[ i ] = Vector2.zero; }
		mSampleIndex = 0;
	}
	private bool	Sampling()
	{
		EL_InputManager.Touch	touch;
		if( !EL_InputManager.GetTouch( out touch ) ) { return false; }
		if( Input.touchCount > 1 ) { return false; } // multi touch
		// half records whether the current touch began at or left of the screen's middle; a touch
		// that begins on the right is ignored until the next Began.
		if( touch.phase == TouchPhase.Began ) 
		{ 
			half = true;
			if( touch.position.x > ( Screen.width / 2 ) ) 
			{
				half = false;
				return false; 
			}
		}

		if ( !half ) { return false; }

		if( touch.phase == TouchPhase.Began ) { InitializeSamples(); }
		else
		{
			Vector2	deltaPos = touch.deltaPosition;
			// A delta that opposes the current velocity on either axis clears the buffer, so old
			// samples in the opposite direction cannot win the largest-sample pick.
			if( ( ( deltaPos.x > 0.0f ) && ( mVelocity.x < 0.0f ) ) ||
				( ( deltaPos.x < 0.0f ) && ( mVelocity.x > 0.0f ) ) ||
				( ( deltaPos.y > 0.0f ) && ( mVelocity.y < 0.0f ) ) ||
				( ( deltaPos.y < 0.0f ) && ( mVelocity.y > 0.0f ) ) ) { InitializeSamples(); }
			mSamples[ mSampleIndex ] = deltaPos;
			++mSampleIndex;
			if( mSampleIndex >= SamplingFrame ) { mSampleIndex = 0; }
		}
		return true;
	}

	protected void	Awake()
	{
		mTransform = null;
		mVelocity = Vector2.zero;
		mSamples = null;
		mSampleIndex = 0;
		CheckChangeSamplingFrame();
	}
	protected void	Start()
	{
		mTransform = transform;
	}
	protected void	Update()
	{
		CheckChangeSamplingFrame();

		if( Enable )
		{
			if( Sampling() )
			{
				mVelocity = Vector2.zero;
				for( int i = 0; i < mSamples.Length; ++i ) 
				{ 
					// The sample with the largest magnitude wins, not the mean: the samples (3,0)
					// and (0,-5) give the velocity (0,-5).
					if( mSamples[ i ].sqrMagnitude > mVelocity.sqrMagnitude ) 
					{
						mVelocity = mSamples[ i ];
					}
				}
			}
		}
		else { InitializeSamples(); }

		if( mVelocity.sqrMagnitude != 0.0f )
		{
			// Pre-multiplying turns the object about its parent's axes; with a velocity of (10,0)
			// and Speed 0.5, this is -5 degrees about y, and the velocity then decays to 9.5.
			mTransform.localRotation = Quaternion.Euler( mVelocity.y * Speed, -mVelocity.x * Speed, 0.0f ) * mTransform.localRotation ;
			mVelocity *= DecayRate;
		}
	}
}
