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
			{ ForParentsScene.Name, ForParentsScene.Build },
			{ ReferralScene.Name, ReferralScene.Build },
			{ RateUsRewardScene.Name, RateUsRewardScene.Build },
			{ DiskManagementScene.Name, DiskManagementScene.Build },
			{ BedroomScene.Name, BedroomScene.Build },
			{ LoadingScreenScene.Name, LoadingScreenScene.Build },
			{ VideoRawScene.Name, VideoRawScene.Build },
			{ VideoYoutubeScene.Name, VideoYoutubeScene.Build },
			{ PlayMakerLessonScene.Name, PlayMakerLessonScene.Build },
			{ KitchenScene.Name, KitchenScene.Build },
			{ L21Scene.Name, L21Scene.Build },
			{ KidsModeScene.Name, KidsModeScene.Build },
			{ EducatorsModeScene.Name, EducatorsModeScene.Build },
			{ HomeExperimentScene.Name, HomeExperimentScene.Build },
			{ L1Scene.Name, L1Scene.Build },
			{ L2Scene.Name, L2Scene.Build },
			{ L4Scene.Name, L4Scene.Build },
			{ L3Scene.Name, L3Scene.Build },
			{ L12Scene.Name, L12Scene.Build },
			{ L10Scene.Name, L10Scene.Build },
			{ L22Scene.Name, L22Scene.Build },
			{ OnBoardingScene.Name, OnBoardingScene.Build },
			{ L11Scene.Name, L11Scene.Build },
			{ L6Scene.Name, L6Scene.Build },
			{ L7Scene.Name, L7Scene.Build },
			{ L9Scene.Name, L9Scene.Build },
			{ L13Scene.Name, L13Scene.Build },
			{ TraceableScene.Name, TraceableScene.Build },
			{ L19Scene.Name, L19Scene.Build },
			{ L18Scene.Name, L18Scene.Build },
			{ L20Scene.Name, L20Scene.Build },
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
