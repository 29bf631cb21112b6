// The start: builds the polar babies lesson's scene (L11, SI4), as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L11;
using Belsadex.Bravetor.Scripts.Scenes.GameScene.CustomLessonsUI.SI;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The ice: SI4Controller on "Manager" with its finger mover and stand-by animations, the
	/// "GameManager", Bobby (who comes up to help), the help bubble, the stars, the marker with the five
	/// animals and the vehicle parent. Vehicles, riders, babies and parents come from the lesson's
	/// "other" bundle; a parent is tapped by name ("Seal", "Penguin"...) and a baby dragged by its
	/// name ("BabySeal(Clone)"...).
	/// </summary>
	public static class L11Scene
	{
		public const string Name = "L11";

		public static void Build()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = camera.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5f;

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Manager");
			root.SetActive(false);
			root.AddComponent<MoveBabyWithFinger>();
			root.AddComponent<StandByAnimation>().animalAnimationList = new List<StandByAnimation.AnimalAnimation>();
			SI4Controller manager = root.AddComponent<SI4Controller>();
			manager.frontCamera = camera.transform;
			manager.vehicleParent = new GameObject("Vehicle Parent").transform;
			manager.bobby = new GameObject("Bobby");
			manager.bobby.transform.position = new Vector3(0f, -7.6f, 0f);
			Child(manager.bobby, "Body").AddComponent<Animator>();
			manager.bobbyBalloonPosFinish = new Vector3(-4f, -3f, 0f);

			GameObject bubble = new GameObject("Help Bubble");
			bubble.transform.position = new Vector3(-2f, 0f, 0f);
			HelpBubble helpBubble = bubble.AddComponent<HelpBubble>();
			helpBubble.balloon = bubble.AddComponent<SpriteRenderer>();
			helpBubble.balloon.enabled = false;
			helpBubble.icon = Child(bubble, "Icon").AddComponent<SpriteRenderer>();
			helpBubble.icon.enabled = false;
			manager.helpBubble = helpBubble;

			manager.starEffectControler = new GameObject("Stars").AddComponent<StarEffectController>();

			GameObject marker = new GameObject("Marker");
			marker.SetActive(false);
			marker.AddComponent<Canvas>();
			manager.marker = marker.AddComponent<MarkerManager>();
			manager.marker.elements = new List<Graphic>();
			foreach (string animal in new[] { "Seal", "PolarHare", "PolarBear", "Penguin", "PolarFox" })
				manager.marker.elements.Add(Child(marker, "Mark " + animal).AddComponent<Image>());
			marker.SetActive(true);

			root.SetActive(true);
		}
	}
}
