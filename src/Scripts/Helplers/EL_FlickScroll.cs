/*
 * Turns single-touch vertical drags into a scroll velocity that keeps going after release.
 * Sampling stores each frame's vertical delta in a ring buffer of SamplingFrame entries, and
 * Update takes the entry with the largest absolute value. While the velocity is nonzero, Update
 * sends it as an OnScroll message to this game object and decays it.
 */
using UnityEngine;

public class EL_FlickScroll : MonoBehaviour
{
	public bool				Enable = true;
	public float			DecayRate = 0.95f;
	public int				SamplingFrame = 8;
	private float			mVelocity;
	private float[]			mSamples;
	private int				mSampleIndex;

	public float	GetVelocity() { return mVelocity; }

	public void	Stop()
	{
		mVelocity = 0.0f;
		InitializeSamples();
	}

	private void	CheckChangeSamplingFrame()
	{
		SamplingFrame = Mathf.Max( SamplingFrame, 1 );
		if( ( mSamples == null ) || ( mSamples.Length != SamplingFrame ) ) 
		{
			mSamples = new float[ SamplingFrame ];
			InitializeSamples();
		}
	}
	private void	InitializeSamples()
	{
		for( int i = 0; i < SamplingFrame; ++i ) { mSamples[ i ] = 0.0f; }
		mSampleIndex = 0;
	}
	private bool	Sampling()
	{
		EL_InputManager.Touch	touch;
		if( !EL_InputManager.GetTouch( out touch ) ) { return false; }

		if( touch.phase == TouchPhase.Began ) { InitializeSamples(); }
		else
		{
			float	deltaPosY = touch.deltaPosition.y;
			// A reversal of direction clears the buffer, so the largest pick reflects only the new
			// direction.
			if( ( ( deltaPosY > 0.0f ) && ( mVelocity < 0.0f ) ) ||
				( ( deltaPosY < 0.0f ) && ( mVelocity > 0.0f ) ) ) { InitializeSamples(); }
			mSamples[ mSampleIndex ] = deltaPosY;
			++mSampleIndex;
			if( mSampleIndex >= SamplingFrame ) { mSampleIndex = 0; }
		}
		return true;
	}

	private void	Awake()
	{
		mVelocity = 0.0f;
		mSamples = null;
		mSampleIndex = 0;
		CheckChangeSamplingFrame();
	}
	private void	Update()
	{
		CheckChangeSamplingFrame();

		if( Enable )
		{
			if( Sampling() )
			{
				mVelocity = 0.0f;
				for( int i = 0; i < mSamples.Length; ++i ) 
				{ 
					// Sign is kept: the samples 4 and -6 give the velocity -6.
					if( Mathf.Abs( mSamples[ i ] ) > Mathf.Abs( mVelocity ) ) 
					{
						mVelocity = mSamples[ i ];
					}
				}
			}
		}
		else { InitializeSamples(); }

		if( mVelocity != 0.0f )
		{
			// Uses SendMessage's default options, so Unity logs an error if no component here has
			// an OnScroll method.
			gameObject.SendMessage( "OnScroll", mVelocity );
			// With a DecayRate of 0.95, 10 becomes 9.5 and then 9.025; messages stop only when the
			// value reaches exactly zero.
			mVelocity *= DecayRate;
		}
	}
}
