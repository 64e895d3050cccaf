// The start: plays the Unity player's part for the game in src/. Commands on standard input (see
// Player.cs); the saved data (PlayerPrefs) in the file given by --prefs or BATOROBO_PREFS.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		int i = Array.IndexOf(args, "--prefs");
		// "?:" binds looser than "??", so the variable and the default file apply only when
		// --prefs is absent.
		string prefs = i >= 0 ? args[i + 1] : Environment.GetEnvironmentVariable("BATOROBO_PREFS") ?? "batorobo.prefs";
		Player player = new Player(Path.GetFullPath(prefs), Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				if (!player.Execute(line)) { return 0; }
			} catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) {
				Console.WriteLine(e.Message);
			}
		}
		// End of input runs the same quit command a user would type.
		player.Execute("quit");
		return 0;
	}
}
