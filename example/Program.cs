// The host: does what Unity's player does for the game's scripts. It registers the scenes, starts
// the menu, then runs the lines typed on standard input (see Host) and shows the screen at the end.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Console.Write(Host.Start());
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Host.Do(line));
		Console.Write(Host.Show());
	}
}
