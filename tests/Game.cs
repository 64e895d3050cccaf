// Drives the example's scene and commands as a user would: a fresh save file and a freshly loaded
// scene for each test (the game keeps its state in statics and singletons); tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game
{
	public readonly string PrefsPath;
	public Player Player { get; private set; }
	/// <summary>
	/// Everything the running game prints. Do returns the slice added during its commands.
	/// </summary>
	private StringWriter mOut;

	// A first boot: the opening plays to its end, then the title.
	public Game() : this(NewSavePath())
	{
		Do("wait 420");
	}

	// A returning player: the tutorial finished and this save, on the main menu (the opening skipped with a tap).
	public static Game Returning(Action save = null)
	{
		Game game = new Game();
		GameData.SetTutorialStatus(GameData.TUTORIAL_FINISH);
		if (save != null) { save(); }
		game.Restart();
		game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30");
		return game;
	}

	// A first boot as it starts: the opening has just begun.
	public static Game FirstBoot() { return new Game(NewSavePath()); }

	// A save file of its own, not yet written.
	public static string NewSavePath() { return Path.Combine(Path.GetTempPath(), "batorobo-" + Guid.NewGuid() + ".prefs"); }

	private Game(string prefsPath)
	{
		PrefsPath = prefsPath;
		Start();
	}

	// Quits and starts again on the same save file.
	public void Restart()
	{
		Do("quit");
		Start();
	}

	private void Start()
	{
		// Each start gets a new writer, so output from before a restart is never returned.
		mOut = new StringWriter();
		Player = new Player(PrefsPath, mOut);
		Do("wait 10");
	}

	// Runs the commands; returns what the screen and the log printed meanwhile.
	public string Do(params string[] commands)
	{
		// Only output written after this length is returned.
		int from = mOut.GetStringBuilder().Length;
		foreach (string c in commands) { Player.Execute(c); }
		return mOut.ToString().Substring(from);
	}

	public string Show() { return Do("show"); }
}
