// Starts the game in the console: the promotions server stand-in, the engine's first scene, then
// the player's input line by line (see Game.Command); the engine's log goes to standard error.
using System;
using System.IO;

public static class Program
{
	public static void Main()
	{
		PromotionsServer.Start(Path.Combine(AppContext.BaseDirectory, "promotions"));
		Game.Start();
		Console.WriteLine(Game.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Game.Command(line)) break;
			}
			catch (Exception e) { UnityEngine.Debug.LogException(e); }
			Console.WriteLine(Game.Screen());
		}
	}
}
