// The start: builds the "L20" lesson scene (the puzzle belt, MF3) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons.L20;
using SVGImporter;
using UnityEngine;
using static Bravetor.Player.LessonScene;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The puzzle belt: the camera, the "GameManager", the controller object "Game" (MF3Controller) with
	/// the belt (its mesh and two rollers), the round's pieces (hidden originals "Piece1"...; the copy on
	/// the belt, "Piece1(Clone)", is tapped), the hidden reward toy (its animator, off until started,
	/// plays PLAY with the events playSound and endAnimation), the letter painting and the next button.
	/// </summary>
	public static class L20Scene
	{
		public const string Name = "L20";

		public static void Build()
		{
			LessonScene.Camera();

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			MF3Controller controller = root.AddComponent<MF3Controller>();
			controller.platformSpeed = 1;

			GameObject belt = Child(root, "Belt");
			belt.transform.position = new Vector3(0f, -3f, 0f);
			controller.conveyorBelt = belt.AddComponent<ConveyorBelt>();
			controller.conveyorBelt.controller = controller;
			controller.conveyorBelt.beltMesh = belt.AddComponent<MeshRenderer>();
			controller.conveyorBelt.beltMesh.sharedMaterial = new Material(Shader.Find("Belt"));
			controller.conveyorBelt.rollers = new[] { Child(belt, "Roller1"), Child(belt, "Roller2") };
			controller.conveyorBelt.pathSound = "Game/belt";

			controller.pieces = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				controller.pieces[i] = Item(root, "Piece" + (i + 1), new Vector3(-6f, -2f, 0f), 20);
				controller.pieces[i].AddComponent<BoxCollider2D>().enabled = false;
				controller.pieces[i].AddComponent<Belsadex.Utilities.Button>().message = "pieceTouched";
				controller.pieces[i].SetActive(false);
			}

			GameObject toy = Child(root, "Toy");
			toy.AddComponent<SVGRenderer>();
			Animator animator = toy.AddComponent<Animator>();
			animator.DefineState("PLAY", 3f);
			animator.AddEvent("PLAY", 0.1f, "playSound");
			animator.AddEvent("PLAY", 3f, "endAnimation");
			animator.enabled = false;
			controller.toy = toy.AddComponent<AfterPuzzleAnimation>();
			controller.toy.animationSoundPath = "Game/toy";
			controller.toy.toyColor = new SVGAsset[4];
			for (int i = 0; i < 4; i++)
			{
				controller.toy.toyColor[i] = ScriptableObject.CreateInstance<SVGAsset>();
				controller.toy.toyColor[i].name = "Toy" + (ColorName)i;
			}
			toy.SetActive(false);

			Letters(root, controller, new[] { "R", "G", "Y" });

			root.SetActive(true);
		}
	}
}
