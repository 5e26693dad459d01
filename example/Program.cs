using System;

// Reads one line at a time from standard input and prints a status line after each.
public static class Program {

	public static void Main() {
		Game.Start();
		Console.WriteLine(Game.Status());
		string line;
		while (!UnityEngine.EngineHost.Quitting && (line = Console.ReadLine()) != null) {
			Game.Do(line);
			Console.WriteLine("> " + line.Trim() + " | " + Game.Status());
		}
	}
}
