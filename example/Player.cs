// The Unity player's part: loads the scene, runs the frames at 60 a second, feeds the user's input and
// prints the screen as text. One command a line:
//   press <button> [n]             press a visible button by name (or a path suffix, "MainMenu/BackButton"), the n-th where the same path repeats
//   tap <x> <y> | tap <object>     touch and release at screen coordinates, or on a named object
//   swipe <x> <y> <dx> <dy> | swipe <object> <dx> <dy>    drag from there by (dx, dy) pixels
//   hold <x> <y> <frames> | hold <object> <frames>        touch and keep the finger down
//   back                           the device's back key
//   wait <frames>                  let time pass
//   show                           print the screen
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Player
{
	private readonly TextWriter mOut;

	public Player(string prefsPath, TextWriter output)
	{
		mOut = output;
		Console.SetOut(output);
		Engine.UnloadScene();
		PlayerPrefs.path = prefsPath;
		Scene.Build();
		RunFrames(1);
	}

	public void RunFrames(int n)
	{
		for (int i = 0; i < n; i++) { Engine.RunFrame(); }
	}

	// Runs one command; false on quit.
	public bool Execute(string line)
	{
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) { return true; }
		switch (a[0]) {
		case "press": Press(a[1], a.Length > 2 ? int.Parse(a[2]) : 0); break;
		case "tap": Touch(Target(a, 1), 0f, 0f, 1); break;
		case "swipe": { int i = TargetArgs(a); Touch(Target(a, 1), F(a[i]), F(a[i + 1]), 6); break; }
		case "hold": Touch(Target(a, 1), 0f, 0f, int.Parse(a[TargetArgs(a)])); break;
		case "back": Input.PressKey(KeyCode.Escape); RunFrames(1); break;
		case "wait": RunFrames(int.Parse(a[1])); break;
		case "show": mOut.Write(Screen()); break;
		case "quit": PlayerPrefs.Save(); return false;
		default: mOut.WriteLine("unknown command: " + a[0]); break;
		}
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// How many words the target takes: "x y" or one object name.
	static int TargetArgs(string[] a) { float f; return float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? 3 : 2; }

	Vector2 Target(string[] a, int i)
	{
		if (TargetArgs(a) == 3) { return new Vector2(F(a[i]), F(a[i + 1])); }
		GameObject go = Find(a[i], o => true);
		Camera camera = IsUnder(go, Scene.GUIRoot) ? Scene.UICamera : Scene.MainCamera;
		Vector3 p = camera.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	// One finger: down at p, moving by (dx, dy) over the given frames, then up.
	void Touch(Vector2 p, float dx, float dy, int frames)
	{
		for (int i = 0; i <= frames + 1; i++) {
			float k = Math.Min(i, frames) / (float)frames;
			UnityEngine.Touch t = new UnityEngine.Touch { position = new Vector2(p.x + dx * k, p.y + dy * k) };
			t.phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : (dx == 0f && dy == 0f ? TouchPhase.Stationary : TouchPhase.Moved);
			t.deltaPosition = i == 0 || i > frames ? Vector2.zero : new Vector2(dx / frames, dy / frames);
			Input.SetTouches(t);
			RunFrames(1);
		}
		RunFrames(2);
	}

	void Press(string name, int nth)
	{
		GameObject go = Find(name, o => o.GetComponent<UIButton>() != null && o.GetComponent<UIButton>().IsPressable(), nth);
		// The touch lands on the frontmost control under it: something in front of the button takes it.
		Vector3 at = Scene.UICamera.WorldToScreenPoint(go.transform.position);
		RaycastHit hit;
		if (IsUnder(go, Scene.GUIRoot) && Physics.Raycast(Scene.UICamera.ScreenPointToRay(at), out hit) && hit.distance < at.z - 2f) {
			throw new ArgumentException(name + " is covered by " + Scene.PathOf(hit.transform.gameObject));
		}
		go.GetComponent<UIButton>().Press();
		RunFrames(1);
	}

	// A visible object whose path ends with the given name (the n-th, in the screen's order, if n > 0).
	GameObject Find(string name, Func<GameObject, bool> filter, int nth = 0)
	{
		GameObject[] found = Engine.SceneObjects.Where(o => Visible(o) && ("/" + Scene.PathOf(o)).EndsWith("/" + name) && filter(o)).ToArray();
		if (found.Length == 0) { throw new ArgumentException("nothing visible named " + name); }
		if (nth > 0) { return nth <= found.Length ? found[nth - 1] : throw new ArgumentException("no " + name + " " + nth); }
		if (found.Length > 1) { throw new ArgumentException(name + " is ambiguous: " + string.Join(", ", found.Select(Scene.PathOf))); }
		return found[0];
	}

	// Active and drawn (not scaled to nothing) with all its parents, and its camera on (the GUI shows through the UI camera).
	static bool Visible(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) { if (!Shown(t.gameObject)) { return false; } }
		return !IsUnder(go, Scene.GUIRoot) || Scene.UICamera.gameObject.active;
	}

	static bool Shown(GameObject go) { return go.active && go.transform.localScale.x != 0f && go.transform.localScale.y != 0f; }

	static bool IsUnder(GameObject go, GameObject root)
	{
		for (Transform t = go.transform; t != null; t = t.parent) { if (t.gameObject == root) { return true; } }
		return false;
	}

	// The screen as text: each open menu or shown group with its texts, images and buttons, and the fight's HUD.
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("== frame " + Math.Round(Time.time * Engine.FRAME_RATE) + " BGM " + (SoundPool.GetCurrentBGMID() == string.Empty ? "-" : SoundPool.GetCurrentBGMID()));
		foreach (GameObject root in Engine.SceneObjects.Where(o => o.transform.parent == null).ToArray()) {
			if (root == Scene.GUIRoot) {
				foreach (Transform child in root.transform) { if (child.GetComponent<MenuManager>() == null) { Group(sb, child.gameObject, child.gameObject.name); } }
			} else if (root.GetComponent<GameSystem>() == null) {
				Group(sb, root, root.name);
			}
		}
		GameSystem gs = GameSystem.GetInstance();
		if (gs != null && !gs.IsOnPause()) { Hud(sb, gs); }
		return sb.ToString();
	}

	static void Group(StringBuilder sb, GameObject root, string title)
	{
		if (!Visible(root)) { return; }
		Menu menu = root.GetComponent<Menu>();
		if (menu != null && !menu.IsOpen()) { return; }
		List<string> lines = new List<string>();
		List<string> buttons = new List<string>();
		Walk(root, root, lines, buttons);
		if (!IsUnder(root, Scene.GUIRoot)) {
			string[] shown = root.transform.Cast<Transform>().Where(t => t.gameObject.active && t.GetComponent<Renderer>() != null).Select(t => t.name).ToArray();
			if (shown.Length > 0) { lines.Add("shown: " + string.Join(" ", shown)); }
		}
		if (lines.Count == 0 && buttons.Count == 0 && menu == null) { return; }
		sb.AppendLine("[" + title + "]");
		foreach (string l in lines) { sb.AppendLine("  " + l); }
		if (buttons.Count > 0) { sb.AppendLine("  buttons: " + string.Join(" ", buttons)); }
	}

	// EZ GUI's control states (UIButton.CONTROL_STATE) as a button shows them.
	static readonly string[] ButtonStates = { "normal", "over", "active", "disabled" };

	static void Walk(GameObject root, GameObject go, List<string> lines, List<string> buttons)
	{
		if (!Shown(go)) { return; }
		if (go != root && go.GetComponent<Menu>() != null) { return; }
		string path = Scene.PathOf(go).Substring(Scene.PathOf(root).Length).TrimStart('/');
		if (go.transform.Find("chr_null") != null) {
			lines.Add(path + ": model " + string.Join(" ", go.GetComponentsInChildren<Renderer>().Where(r => r.material.mainTexture != null).Select(r => r.material.mainTexture.name).Distinct()));
			return;
		}
		SpriteText text = go.GetComponent<SpriteText>();
		if (text != null && !string.IsNullOrEmpty(text.Text)) { lines.Add(path + ": " + text.Text.Replace("\n", " / ")); }
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && button.IsPressable() && !string.IsNullOrEmpty(button.methodToInvoke)) { buttons.Add(path + (button.mState != 0 ? "(" + ButtonStates[button.mState] + ")" : "")); }
		UIScrollList list = go.GetComponent<UIScrollList>();
		if (list != null) { lines.Add(path + ": items " + string.Join(" ", go.transform.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")))); }
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.material.mainTexture != null) { lines.Add(path + ": <" + renderer.material.mainTexture.name + ">" + Tint(button)); }
		foreach (Transform child in go.transform) { Walk(root, child.gameObject, lines, buttons); }
	}

	// A sprite's colour where it is not plain (channels clamped to 0..1, as drawn).
	static string Tint(UIButton button)
	{
		if (button == null) { return ""; }
		float[] c = { button.mColor.r, button.mColor.g, button.mColor.b };
		return c.All(v => v >= 1f) ? "" : " tint " + string.Join(",", c.Select(v => Math.Clamp(v, 0f, 1f)));
	}

	static void Hud(StringBuilder sb, GameSystem gs)
	{
		Func<PlayerManager, string> fighter = p => string.Format("HP {0}/{1} EX {2} guard {3}/{4} state {5}",
			p.GetHp(), p.GetMaxHp(), p.GetEx(), p.GetGuardGauge(), p.GetMaxGuardGauge(), p.GetState());
		GameObject message = (GameObject)typeof(GameSystem).GetField("message", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gs);
		MenuManager mm = MenuManager.GetInstance();
		sb.AppendLine(string.Format("[HUD] time {0} message {1} won P1 {2} P2 {3}", gs.GetGameTime(),
			message != null && message.active ? message.name.Replace("(Clone)", "") : "-",
			mm.transform.Find("GameInfo/GameInfo/P1_Won/Won").gameObject.active ? 1 : 0,
			mm.transform.Find("GameInfo/GameInfo/P2_Won/Won").gameObject.active ? 1 : 0));
		sb.AppendLine("  P1 " + fighter(gs.mPlayer1));
		sb.AppendLine("  P2 " + fighter(gs.mPlayer2));
	}
}
