// The host: does what Unity's player does for the game's scripts. It registers the scenes, opens
// the one named as the first argument (the menu without one), then runs the lines typed on
// standard input (see Host) and shows the screen at the end.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Console.Write(Host.Start(args.Length > 0 ? args[0] : "MainMenu"));
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Host.Do(line));
		Console.Write(Host.Show());
	}
}
