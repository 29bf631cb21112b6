// The start: builds each scene the app loads, as its scene file would (scene files are not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bravetor.Player
{
	/// <summary>
	/// The scene builders, by scene name. Install() makes the engine call Build for every scene the app
	/// loads (additive loads too); a scene no builder knows stays empty, and the player says so once.
	/// </summary>
	public static class Scenes
	{
		static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
		{
			{ LoadingScreenScene.Name, LoadingScreenScene.Build },
			{ VideoRawScene.Name, VideoRawScene.Build },
			{ VideoYoutubeScene.Name, VideoYoutubeScene.Build },
			{ PlayMakerLessonScene.Name, PlayMakerLessonScene.Build },
			{ OnBoardingScene.Name, OnBoardingScene.Build },
			{ KidsModeScene.Name, KidsModeScene.Build },
			{ EducatorsModeScene.Name, EducatorsModeScene.Build },
			{ HomeExperimentScene.Name, HomeExperimentScene.Build },
			{ L6Scene.Name, L6Scene.Build },
			{ L7Scene.Name, L7Scene.Build },
			{ L9Scene.Name, L9Scene.Build },
			{ L13Scene.Name, L13Scene.Build },
		};

		static readonly HashSet<string> Unknown = new HashSet<string>();

		public static void Install()
		{
			EngineLoop.SceneBuilder = Build;
		}

		public static void Build(string scene)
		{
			Action build;
			if (Builders.TryGetValue(scene, out build))
				build();
			else if (Unknown.Add(scene))
				Console.WriteLine("Scene \"" + scene + "\" has no builder here: it stays empty.");
		}
	}
}
