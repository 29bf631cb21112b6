// The start: plays the engine's part for the app's first scene (Unity's player is not available here).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Bravetor.Player
{
	/// <summary>
	/// dotnet run --project player [seconds]: builds the first scene and runs the engine loop, printing the
	/// log, until the app loads its next scene, quits, or the time limit (default 60 s) passes; then prints
	/// the active scene.
	/// </summary>
	public static class Program
	{
		public const float DefaultSeconds = 60f;

		public static int Main(string[] args)
		{
			float seconds = DefaultSeconds;
			if (args.Length > 0 && (!float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds <= 0))
			{
				Console.Error.WriteLine("usage: Player [seconds]   (time limit, default " + DefaultSeconds + ")");
				return 2;
			}

			// Game time follows the wall clock, so the server's replies arrive when they would on a device.
			EngineLoop.Paced = true;
			FirstScene.Build();
			bool sceneLoaded = false;
			SceneManager.sceneLoaded += delegate { sceneLoaded = true; };

			EngineLoop.RunUntil(delegate { return sceneLoaded || EngineLoop.QuitRequested; }, seconds);
			if (EngineLoop.QuitRequested)
				Console.WriteLine("The app quit.");
			else if (!sceneLoaded)
				Console.WriteLine("Time limit reached (" + seconds.ToString(CultureInfo.InvariantCulture) + " s).");

			Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
			return 0;
		}
	}
}
