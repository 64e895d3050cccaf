// Stand-in for the Unity engine (UnityEngine, Unity 3.5/4 API): time, screen, application, input,
// PlayerPrefs kept in a file, Resources giving blank placeholders for missing art, Debug printing to
// standard output. The player program (example/) feeds the input and sets the PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		/// <summary>
		/// This is a fixed step: Unity measures the real time of the last frame, while this stub
		/// always gives one frame at Engine.FRAME_RATE.
		/// </summary>
		public static float deltaTime { get { return 1f / Engine.FRAME_RATE; } }
		internal static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; time = frameCount / (float)Engine.FRAME_RATE; }
		internal static void Reset() { frameCount = 0; time = 0f; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		/// <summary>
		/// Unity reports the device's real resolution; this stub gives fixed sizes chosen by
		/// orientation.
		/// </summary>
		public static int width { get { return orientation == ScreenOrientation.Portrait ? 480 : 800; } }
		public static int height { get { return orientation == ScreenOrientation.Portrait ? 800 : 480; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum SystemLanguage { Chinese, English, Japanese, Korean }

	public static class Application
	{
		/// <summary>
		/// Always English here; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public class WaitForSeconds
	{
		/// <summary>
		/// The seconds are not kept. In Unity a yielded WaitForSeconds suspends the coroutine for
		/// that long.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// The touches and keys of the current frame, as the player program feeds them.
	public static class Input
	{
		private static Touch[] sTouches = new Touch[0];
		private static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return sTouches.Length; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }

		public static void SetTouches(params Touch[] touches) { sTouches = touches; }
		public static void PressKey(KeyCode key) { sKeys.Add(key); sKeysDown.Add(key); }
		internal static void EndFrame() { sTouches = new Touch[0]; sKeys.Clear(); sKeysDown.Clear(); }
		internal static void Reset() { EndFrame(); }
	}

	// Assets: what the player program provides, else a blank placeholder (the art is missing).
	public static class Resources
	{
		private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		public static Func<string, Type, Object> Provider;
		internal static void Reset() { sAssets.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (sAssets.TryGetValue(path + ":" + systemTypeInstance.Name, out asset)) { return asset; }
			asset = Provider != null ? Provider(path, systemTypeInstance) : null;
			if (asset == null) {
				string name = path.Substring(path.LastIndexOf('/') + 1);
				if (systemTypeInstance == typeof(GameObject)) {
					asset = Engine.NewAsset(name);
				} else {
					asset = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance, true);
					asset.name = name;
				}
			}
			sAssets[path + ":" + systemTypeInstance.Name] = asset;
			return asset;
		}

		/// <summary>
		/// Unity frees unused assets and returns an AsyncOperation; this stub frees nothing and
		/// returns null, and sAssets keeps every loaded asset.
		/// </summary>
		public static object UnloadUnusedAssets() { return null; }
	}

	// Saved data: ints, floats and strings, in the file the player program names.
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> sData;
		private static string sPath;

		public static string path
		{
			get { return sPath; }
			set { sPath = value; sData = null; }
		}

		private static Dictionary<string, JsonElement> Data
		{
			get
			{
				if (sData == null) {
					sData = sPath != null && File.Exists(sPath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(sPath))
						: new Dictionary<string, JsonElement>();
				}
				return sData;
			}
		}

		private static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { JsonElement e; return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { JsonElement e; return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue; }
		public static string GetString(string key, string defaultValue) { JsonElement e; return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
		public static void DeleteAll() { Data.Clear(); }

		public static void Save()
		{
			if (sPath != null) { File.WriteAllText(sPath, JsonSerializer.Serialize(Data)); }
		}
	}
}
