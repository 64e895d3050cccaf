/*
 * Plays sound effects and background music by string ID, looked up in maps that Initialize builds
 * from two inspector lists. Each effect call spawns a new object through the pool's Generate;
 * music is one current object that PlayBGM replaces, PauseBGM and ReplayBGM toggle, and StopBGM
 * destroys. Playback state is static, so all callers share one track.
 */
using UnityEngine;
using System;

public class SoundPool : EL_ObjectPool<SoundPool>
{
	[Serializable]
	public class SoundKeyValuePair : EL_IDMapValue<string>, IComparable<SoundKeyValuePair>
	{
		public string ID;
		public GameObject Object;
		
		public SoundKeyValuePair()
		{
			ID = string.Empty;
			Object = null;
		}
		
		public string GetID()
		{
			return ID;
		}
		
		public int CompareTo( SoundKeyValuePair other )
		{
			return ID.CompareTo( other.ID );
		}
	}
	
	public SoundKeyValuePair[] Sounds;
	public SoundKeyValuePair[] BGMs;
	
	#region EL_Singleton<SoundPool>

	/// <summary>
	/// Set only by PauseBGM and cleared by PlayBGM or ReplayBGM, so ReplayBGM resumes only a track
	/// that was paused.
	/// </summary>
	private static bool IsPaused = false;

	private static SoundKeyValuePair[] sSounds;
	private static EL_IDMap<string,SoundKeyValuePair> sSoundMap;
	
	private static SoundKeyValuePair[] sBGMs;
	private static EL_IDMap<string,SoundKeyValuePair> sBGMMap;
	
	private static GameObject sCurrentBGM;
	/// <summary>
	/// Empty while no track is playing; GetCurrentBGMID returns this.
	/// </summary>
	private static string sCurrentBGMID = string.Empty;
	
	public static GameObject PlaySE( string iID )
	{
		if ( !GameData.GetUseSE() )
		{
			return null;
		}

		if ( !sSoundMap.ContainsKey( iID ) )
		{
			return null;
		}
		
		if ( sSoundMap[ iID ].Object == null )
		{
			return null;
		}
		
		return Generate( sSoundMap[ iID ].Object, Vector3.zero, Quaternion.identity );
	}
	
	public static GameObject PlayBGM( string iID )
	{
		if ( !GameData.GetUseBGM() )
		{
			return null;
		}

		// The old track is stopped before the ID is checked, so an unknown ID still silences the
		// music and returns null.
		StopBGM();
		
		if ( !sBGMMap.ContainsKey( iID ) )
		{
			return null;
		}
		
		if ( sBGMMap[ iID ].Object == null )
		{
			return null;
		}
		
		sCurrentBGM = Generate( sBGMMap[ iID ].Object, Vector3.zero, Quaternion.identity );
		sCurrentBGMID = iID;
		IsPaused = false;
		return sCurrentBGM;
	}

	public static void PauseBGM() {
		if ( sCurrentBGM != null ) {
			IsPaused = true;
			sCurrentBGM.audio.Pause(); 
		}
	}

	public static void ReplayBGM() {
		if(!GameData.GetUseBGM()){
			return;
		}
		if ( sCurrentBGM != null && IsPaused ) {
			sCurrentBGM.audio.Play();
			IsPaused = false; 
		}
	}
	
	public static void StopBGM()
	{
		if ( sCurrentBGM != null )
		{
			UnityEngine.Object.Destroy( sCurrentBGM );
			sCurrentBGM = null;
			sCurrentBGMID = string.Empty;
		}
	}
	
	public static string GetCurrentBGMID()
	{
		return sCurrentBGMID;
	}
	
	/// <summary>
	/// Builds both static maps from the inspector arrays; the static play methods dereference these
	/// maps, so this must run first. The component is then disabled, stopping its per-frame Update.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();
		sSounds = Sounds;
		sSoundMap = new EL_IDMap<string, SoundKeyValuePair>( sSounds, string.Empty );
		sBGMs = BGMs;
		sBGMMap = new EL_IDMap<string, SoundKeyValuePair>( sBGMs, string.Empty );
		
		enabled = false;
	}
	
	#endregion
}
