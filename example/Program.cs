/*
 * Reads commands from standard input until it ends and plays them on one GameScene as touches,
 * waits or clicks. After each command it prints the screen, or a usage line when nothing happened.
 */
using System;
using System.Globalization;

/// <summary>
/// Runs the game from commands on standard input, one a line, and prints the screen after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameScene scene = new GameScene();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces are dropped, so a lone word is taken as a button name; Touch returns
			// false for an unknown one.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int x = 0;
			int y = 0;
			float seconds;
			bool done = false;
			if (words.Length == 1)
			{
				done = scene.Touch(words[0]);
			}
			else if (words.Length == 2 && words[0] == "wait"
				&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				// The invariant culture makes "1.5" parse the same under any locale.
				scene.Wait(seconds);
				done = true;
			}
			else if (words.Length == 3 && int.TryParse(words[1], out x) && int.TryParse(words[2], out y))
			{
				// open sends the left button and flag the right; any other word, or a tile off the
				// board, leaves done false.
				done = words[0] == "open" && scene.Click(0, x, y) || words[0] == "flag" && scene.Click(1, x, y);
			}
			Console.WriteLine(done ? scene.Screen() : "usage: easy | normal | hard | start | open X Y | flag X Y | wait S");
		}
		scene.Dispose();
	}
}
