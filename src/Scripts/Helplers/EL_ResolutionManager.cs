/*
 * Compares the screen's aspect ratio with a 480 by 800 portrait base: a 1080 by 1920 screen gives
 * 0.5625/0.6 = 0.9375.
 */
using UnityEngine;

public class EL_ResolutionManager
{
	public const float	BASE_SCREEN_WIDTH = 480.0f;
	public const float	BASE_SCREEN_HEIGHT = 800.0f;
	public const float	BASE_ASPECT_RATIO = BASE_SCREEN_WIDTH / BASE_SCREEN_HEIGHT;

	public static float	GetWidthRate() { return ( ( float )Screen.width / ( float )Screen.height ) / BASE_ASPECT_RATIO; }
}
