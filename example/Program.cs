/*
 * The start: builds the scenes as their scene files would, loads the first scene as the player
 * does, and turns each typed line into input, until the game quits or the input ends.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace com.galdeno.santaquest.example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Scenes.Register();
			Player.Start(Scenes.first);
			string line;
			while (!Player.quit && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected)
				{
					Player.output.WriteLine("> " + line);
				}
				Commands.Execute(line);
			}
			Player.Shutdown();
		}
	}
}
