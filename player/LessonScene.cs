// The start: what the lesson scene builders share (scene files are not available here).
using System.Collections.Generic;
using System.Reflection;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.MF;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	public static class LessonScene
	{
		/// <summary>The layer of the elements' touch colliders, which the lessons' finger movers cast against.</summary>
		public const int ElementsLayer = 8;

		/// <summary>The orthographic main camera the lessons read touches and screen sizes through.</summary>
		public static Camera Camera()
		{
			GameObject go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			Set(cam, "m_Orthographic", true);
			cam.orthographicSize = 5f;
			return cam;
		}

		/// <summary>
		/// A draggable element: a body (kinematic until thrown) with its sprite, and a touch collider on a
		/// child in ElementsLayer, as the finger movers take the parent of the collider they hit.
		/// </summary>
		public static GameObject Element(GameObject parent, string name, Vector3 position)
		{
			GameObject go = Child(parent, name);
			go.transform.position = position;
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			GameObject touch = Child(go, "Touch");
			touch.layer = ElementsLayer;
			touch.AddComponent<CircleCollider2D>().isTrigger = true;
			return go;
		}

		/// <summary>
		/// The reward marker: a canvas with one image per objective, named as the code compares them, each
		/// showing its objective's picture (a hint balloon shows the asked one's).
		/// </summary>
		public static MarkerManager Marker(GameObject parent, string[] names)
		{
			GameObject go = Child(parent, "Marker");
			go.AddComponent<Canvas>();
			MarkerManager marker = go.AddComponent<MarkerManager>();
			marker.elements = new List<Graphic>();
			foreach (string name in names)
			{
				Image image = Child(go, name).AddComponent<Image>();
				image.sprite = Resources.Load<Sprite>("Marker/" + name);
				marker.elements.Add(image);
			}
			return marker;
		}

		/// <summary>A [SerializeField] private field, as the scene file sets it.</summary>
		public static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// The MF lessons' letter painting: one letter of two strokes per round on the board, and the next
		/// button that sends "nextLetter" to the controller's object.
		/// </summary>
		public static void Letters(GameObject root, MFGameController controller, string[] lettersName)
		{
			controller.totalObjectives = lettersName.Length;
			GameObject paint = Child(root, "Paint");
			PaintState paintState = paint.AddComponent<PaintState>();
			paintState.controller = controller;
			paintState.lettersName = lettersName;
			paintState.letters = new GameObject[lettersName.Length];
			for (int i = 0; i < lettersName.Length; i++)
			{
				paintState.letters[i] = Child(paint, "Letter" + lettersName[i]);
				for (int s = 0; s < 2; s++)
					Item(paintState.letters[i], "Stroke" + (s + 1), new Vector3(-1f + 2f * s, 3f, 0f), 40).AddComponent<BoxCollider2D>();
				paintState.letters[i].SetActive(false);
			}
			controller.paintState = paintState;

			controller.nextButton = Item(root, "Next", new Vector3(6f, 4f, 0f), 41);
			controller.nextButton.AddComponent<BoxCollider2D>();
			controller.nextButton.AddComponent<Belsadex.Utilities.Button>().message = "nextLetter";
		}

		public static GameObject Item(GameObject parent, string name, Vector3 position, int order)
		{
			GameObject go = Child(parent, name);
			go.transform.position = position;
			go.AddComponent<SpriteRenderer>().sortingOrder = order;
			return go;
		}
	}
}
