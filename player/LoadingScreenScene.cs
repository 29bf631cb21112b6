// The start: builds the "LoadingScreen" scene as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The screen between an activity's tap and its scene (ActivityWithBundle.PlayActivity loads it): the
	/// LoadingScreenController with its components (level gear, topic icon and name, the two word grids, the
	/// looping animation pieces, the play button) and the back button.
	/// </summary>
	public static class LoadingScreenScene
	{
		public const string Name = "LoadingScreen";

		public static void Build()
		{
			GameObject root = new GameObject("Loading Screen");
			root.SetActive(false);
			root.AddComponent<Canvas>();
			LoadingScreenController controller = root.AddComponent<LoadingScreenController>();
			LoadingScreenComponents c = root.AddComponent<LoadingScreenComponents>();
			c.controller = controller;
			c.background = root.AddComponent<Image>();

			c.levelNode = Child(root, "Level");
			c.levelBackground = c.levelNode.AddComponent<SVGImporter.SVGImage>();
			c.level = Label(c.levelNode, "Text", string.Empty);

			c.activityIcon = Child(root, "Activity Icon").AddComponent<Image>();
			c.activityName = Label(root, "Activity Name", string.Empty);
			c.leftGrid = Child(root, "Left Grid").transform;
			c.rightGrid = Child(root, "Right Grid").transform;

			c.animation = Child(root, "Animation");
			c.animationPieces = new GameObject[6];
			for (int i = 0; i < c.animationPieces.Length; i++)
			{
				c.animationPieces[i] = Child(c.animation, "Piece" + (i + 1));
				c.animationPieces[i].AddComponent<Image>();
			}

			c.play = Child(root, "Play");
			c.play.SetActive(false);
			Click(Child(root, "Back"), controller.GoBack);

			root.SetActive(true);
		}
	}
}
