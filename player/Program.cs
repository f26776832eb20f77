// The start program: loads the intro scene, then reads the player's input line by line.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "player.prefs.json";
		Host host = Host.Start(prefs, Environment.TickCount);
		Console.Write(host.Changes());
		Console.WriteLine("Type: tap <button> [n], key <Escape|A|L|K>, type <field> <text>, wait <seconds>, screen, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!host.Run(line)) break;
		}
	}
}
