using UnityEngine;

/// <summary>
/// Starts the game as the engine would: loads scene 0, then plays one command a line from
/// standard input until it ends. The first argument, if any, is the PlayerPrefs file.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		PlayerPrefs.Open(args.Length > 0 ? args[0] : System.IO.Path.GetFullPath("playerprefs.txt"));
		Assets.Register();
		Host.LoadScene(0);
		string line;
		while((line = System.Console.ReadLine()) != null) {
			System.Console.WriteLine("> " + line);
			Commands.Run(line, System.Console.Out);
		}
		PlayerPrefs.Save();
	}
}
