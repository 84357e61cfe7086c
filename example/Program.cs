using System;
using System.Linq;
using UnityEngine;

// Starts the game as Unity would: level 0 (or the developers' test scene with "-- test"), then one command a line
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.LoadLevel(args.Contains("test") ? Scenes.TestScene : Levels.MainMenu);
		Host.Run(1f);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
				Commands.Execute(line);
			}
		}
	}
}
