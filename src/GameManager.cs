/*
 * Keeps a global frame clock and pause state in static fields, so other code can read the frame
 * rate, time step and pause flag without an instance. Initialize resets those statics and seeds a
 * 60 fps rate through UpdateFPS, which derives the per-frame step and hands it to
 * EL_FrameAnimation. Pause hands over zero instead while paused. Update mutes or unmutes the audio
 * listener every frame from a native flag.
 */
using UnityEngine;

public class GameManager : EL_Singleton< GameManager >
{
	private const string STAGE_RESOURCE_PATH_FORMAT = "Stages/Stage_{0:000}";
	private const float STAGE_WIN_WAIT_SECONDS = 1f;
	private const int FPS_SAMPLING_COUNT = 120;
	
	private bool mAppPause;
		
	public static GameObject mWeaponObject;
	
	private static int sFPS;
	private static int sFrameCount;
	private static float sTimeStep;
	private static bool sIsResult;
	private static bool sIsPause;
	private static bool sIsBeginProcess;
	private static bool sIsLose;
	
	private float mStageWinWaitSeconds;
	
	private int[] mFPSSamples;
	private int mFPSIndex;
	private int mAverageFPS;

	private static int sFpsSamplingCount = 30;
	
	public static int GetFPS()
	{
		return sFPS;
	}
	
	public static int GetFrameCount()
	{
		return sFrameCount;
	}
	
	/// <summary>
	/// While paused this returns 0, so anything scaled by the step stands still.
	/// </summary>
	public static float GetTimeStep()
	{
		return ( !sIsPause ) ? sTimeStep : 0f;
	}

	/// <summary>
	/// Elapsed seconds come from frames divided by rate; for example, 120 frames at 60 fps gives 2.
	/// </summary>
	public static float GetTime()
	{
		return (float)( sFrameCount / (double)sFPS );
	}
	
	public static bool IsPause()
	{
		return sIsPause;
	}
	
	public static void BeginStage()
	{
	}
	
	public static void EndStage()
	{
	}
	
	public static bool IsResult()
	{
		return sIsResult;
	}
	
	public static void Pause( bool iIsPause )
	{
		sIsPause = iIsPause;
		EL_FrameAnimation.SetTimeStep( ( !sIsPause ) ? sTimeStep : 0f );
		// Every toggle, in either direction, runs a full collection and unloads unreferenced
		// assets.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	private void OnApplicationPause( bool iPause )
	{
		if( iPause )
		{
			mAppPause = true;
		}
	}
	
	public static void ToWin()
	{
	}
	
	public static void ToLose()
	{
	}
	
	private void OnClosed( Menu iMenu )
	{
	}
	
	protected override void Initialize()
	{
		sFPS = 0;
		sFrameCount = 0;
		sTimeStep = 0f;
		sIsResult = false;
		sIsPause = false;
		sIsBeginProcess = false;
		sIsLose = false;
		
		mStageWinWaitSeconds = 0f;
		
		sFpsSamplingCount = FPS_SAMPLING_COUNT;
		mFPSSamples = new int[ sFpsSamplingCount ];
		mFPSIndex = 0;
		mAverageFPS = 0;
		UpdateFPS( 60);
	}
	
	void Start()
	{
		Pause( false );
		Application.targetFrameRate = 60;
	}

	private static void UpdateFPS( int iNewFPS )
	{
		sFPS = iNewFPS;
		// For example, 60 fps gives a step of 1/60, about 0.0167 seconds.
		sTimeStep = (float)( 1d / sFPS );
		
		EL_FrameAnimation.SetTimeStep( ( !sIsPause ) ? sTimeStep : 0f );
	}
	
	private void Update()
	{
		// Because this runs every frame, it overwrites whatever SoundPause or OnApplicationPause
		// set on the next frame.
		if( Native.getSoundResume() == 0 )
		{
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			mAppPause = false;
		}
		else
		{
			AudioListener.pause = true;
			AudioListener.volume = 0f;
			mAppPause = true;
		}
	}
	
	public static void SoundPause( string flag ){
		// Only the exact string "true" mutes; any other string unmutes, and a null flag throws.
		if( flag.Equals( "true" ) ){
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		}else{
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
	}
}
