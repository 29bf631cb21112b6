// The start: plays the engine's and the device's part for the app (Unity's player is not available here).
using System;
using System.Globalization;
using System.Threading;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Bravetor.Player
{
	/// <summary>
	/// dotnet run --project player [seconds]: builds the first scene, then each scene the app loads, and runs
	/// the engine loop in wall time, printing the log and doing the commands typed on standard input (see
	/// Commands), until the app quits, "quit" is typed, or the time limit (default 300 s) passes; then prints
	/// the active scene. Each voice the app plays is printed as "Voice: <clip>".
	/// </summary>
	public static class Program
	{
		public const float DefaultSeconds = 300f;

		public static int Main(string[] args)
		{
			float seconds = DefaultSeconds;
			if (args.Length > 0 && (!float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds <= 0))
			{
				Console.Error.WriteLine("usage: Player [seconds]   (time limit, default " + DefaultSeconds + ")");
				return 2;
			}

			Commands commands = new Commands(Console.Out);
			Thread keyboard = new Thread(delegate ()
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					commands.Enqueue(line);
			});
			keyboard.IsBackground = true;
			keyboard.Start();

			// The device's speaker: each voice the app plays is said in one line.
			AudioSource.Playing += delegate (AudioSource source)
			{
				// The audio engine's voices, and the clips taken from the voices bundle.
				Transform parent = source.transform.parent;
				AudioEngine engine = parent != null ? parent.GetComponentInParent<AudioEngine>() : null;
				ResourcesMgr resources = UnityEngine.Object.FindObjectOfType<ResourcesMgr>();
				AssetBundle voices = null;
				if (resources != null && resources.bundles != null)
					resources.bundles.TryGetValue(Belsadex.Bravetor.Model.Bundle.Type.voices.ToString(), out voices);
				if (engine != null && engine.voicesParent == parent.gameObject || voices != null && voices.Gave(source.clip))
					Console.WriteLine("Voice: " + source.clip.name);
			};
			// Game time follows the wall clock, so the server's replies arrive when they would on a device.
			EngineLoop.Paced = true;
			FirstScene.Build();
			bool done = EngineLoop.RunUntil(delegate
			{
				commands.Step();
				return commands.QuitTyped || EngineLoop.QuitRequested;
			}, seconds);
			if (EngineLoop.QuitRequested)
				Console.WriteLine("The app quit.");
			else if (!done)
				Console.WriteLine("Time limit reached (" + seconds.ToString(CultureInfo.InvariantCulture) + " s).");

			Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
			return 0;
		}
	}
}
