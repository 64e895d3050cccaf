/*
 * A singleton that each frame reduces Unity's touches to one static touch, read through GetTouch.
 * It counts a touch only when exactly one finger is down. It works out the phase itself by
 * comparing frames: Began on the first touched frame, Stationary or Moved depending on whether the
 * position changed, and one made-up Ended frame at the last position after release.
 */
using UnityEngine;

public class EL_InputManager : EL_Singleton<EL_InputManager>
{
	public struct Touch
	{
		public TouchPhase	phase;
		public Vector2		position;
		public Vector2		deltaPosition;
	}

	private static bool		sIsTouch;
	private static bool		sPreviousIsTouch;
	private static Touch	sTouch;
	private static Touch	sPreviousTouch;

	public static bool		GetTouch( out Touch oTouch )
	{
		oTouch = sTouch;
		return sIsTouch;
	}

	protected override void	Initialize()
	{
		sIsTouch = false;
		sPreviousIsTouch = false;
		sTouch.phase = TouchPhase.Canceled;
		sTouch.position = Vector2.zero;
		sTouch.deltaPosition = Vector2.zero;
		sPreviousTouch.phase = TouchPhase.Canceled;
		sPreviousTouch.position = Vector2.zero;
		sPreviousTouch.deltaPosition = Vector2.zero;
	}
	private void	Update()
	{
		sPreviousIsTouch = sIsTouch;
		sPreviousTouch = sTouch;

		sIsTouch = false;
		sTouch.phase = TouchPhase.Canceled;
		sTouch.position = Vector2.zero;
		sTouch.deltaPosition = Vector2.zero;

		if( Input.touchCount == 1 )
		{
			// A second finger makes touchCount differ from 1, which ends the current touch just
			// like a release.
			UnityEngine.Touch	touch = Input.GetTouch( 0 );
			sIsTouch = true;
			sTouch.phase = touch.phase;
			sTouch.position = touch.position;
			sTouch.deltaPosition = touch.deltaPosition;
		}

		if( sIsTouch )
		{
			// Unity's own phase is always replaced by one derived from this frame and the previous
			// one.
			if( !sPreviousIsTouch ) { sTouch.phase = TouchPhase.Began; }
			else
			{
				if( sTouch.position == sPreviousTouch.position ) { sTouch.phase = TouchPhase.Stationary; }
				else { sTouch.phase = TouchPhase.Moved; }
			}
		}
		else
		{
			// Checking for Ended makes the made-up Ended last a single frame, because on the next
			// frame the previous phase is Ended and sIsTouch stays false.
			if( sPreviousIsTouch && ( sPreviousTouch.phase != TouchPhase.Ended ) )
			{
				sIsTouch = true;
				sTouch.phase = TouchPhase.Ended;
				sTouch.position = sPreviousTouch.position;
				sTouch.deltaPosition = Vector2.zero;
			}
		}
	}
}
