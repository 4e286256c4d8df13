// The start's console: reads the user's commands, one a line, until the game quits or the input ends.
using System;
using UnityEngine;

static class Program {
	static void Main () {
		Console.WriteLine(Levels.Start());
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim() != "") Console.WriteLine(Levels.Run(line));
		}
	}
}
