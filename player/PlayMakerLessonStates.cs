// The start: the states of the PlayMaker lesson's setup FSM, as its scene file would hold them (scene files are not available here).
using Belsadex.Bravetor.Core.Audio;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker.Actions.Belsadex.Audio;
using HutongGames.PlayMaker.Actions.Belsadex.Config;
using HutongGames.PlayMaker.Actions.Belsadex.Physics2d;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The play area of the PlayMaker lesson and the states of its setup FSM. "Setup" picks the correct and the incorrect
	/// toy, fills the "G1 Sequence" (the correct toy's name: its voice asks for it), "CO1 Sequence" and
	/// "FA1 Sequence" arrays the controller reads, reads a config field, places the four walls at the
	/// screen's edges, tags the toys "Drag" and makes the basket a trigger, plays the intro voice and the music, registers the controller, hands it the
	/// sequences and starts the lesson on the "GameManager"; when the intro has been said, "Ask" starts the
	/// lesson's one objective (the controller asks for it) and "Play" lets the child
	/// drag a toy ("Toys/Ball", "Toys/Car") while the incorrect one evades the correct. A toy entering the
	/// basket is compared with the correct one: "Wrong" sends Incorrect and plays on; "Right" throws the
	/// feedback particles and sends Correct, whose CO1 goes to "End": the music stops, the objective and the
	/// lesson finish, and after a wait "Exit" leaves through the controller's back.
	/// </summary>
	public static class PlayMakerLessonStates
	{
		public static void Build(PlayMakerFSM fsm)
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = camera.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5f;

			GameObject toys = new GameObject("Toys");
			Toy(toys, "Ball", new Vector3(-3f, -2f, 0f));
			Toy(toys, "Car", new Vector3(3f, -2f, 0f));
			GameObject basket = new GameObject("Basket");
			basket.transform.position = new Vector3(0f, 2f, 0f);
			basket.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2f);

			SetLimits limits = Added<SetLimits>();
			limits.leftLimit = Wall("Left Limit", new Vector2(1f, 12f));
			limits.rightLimit = Wall("Right Limit", new Vector2(1f, 12f));
			limits.topLimit = Wall("Top Limit", new Vector2(20f, 1f));
			limits.bottomLimit = Wall("Bottom Limit", new Vector2(20f, 1f));

			FsmGameObject correct = new FsmGameObject();
			correct.Name = "Correct";
			FsmGameObject incorrect = new FsmGameObject();
			incorrect.Name = "Incorrect";
			FsmInt timesToShow = new FsmInt();
			timesToShow.Name = "Times To Show";

			GetConfigField config = Added<GetConfigField>();
			config.fieldToGet = "referral.timesToShow";
			config.storeResult = new FsmVar();
			config.storeResult.Type = VariableType.Int;
			config.storeResult.NamedVar = timesToShow;

			SetTagRecursive tag = Added<SetTagRecursive>();
			tag.gameObject = Target(toys);
			tag.tag = "Drag";
			tag.recursive = true;

			SetTrigger2D trigger = Added<SetTrigger2D>();
			trigger.gameObject = Target(basket);
			trigger.isTrigger = true;
			trigger.colliderType = Collider2DType.BoxCollider2D;

			GetCorrectIncorrect pick = Added<GetCorrectIncorrect>();
			pick.parent = new FsmGameObject();
			pick.parent.Value = toys;
			pick.correct = correct;
			pick.incorrect = incorrect;
			// The ask says the correct toy by its name (its voice is named after it).
			FsmString correctName = new FsmString();
			correctName.Name = "Correct Name";
			GetName name = Added<GetName>();
			name.gameObject = correct;
			name.storeName = correctName;

			PlayVoice intro = Added<PlayVoice>();
			intro.path = "Other/1";
			intro.id = "Intro";
			intro.format = AudioFormat.wav;
			intro.assetBundle = true;
			intro.storeLength = new FsmFloat();
			intro.storeLength.Name = "Intro Length";
			Wait introWait = Added<Wait>();
			introWait.time = intro.storeLength;

			PlaySound music = Added<PlaySound>();
			music.path = "Game/Music";
			music.id = "Music";
			music.format = AudioFormat.aif;
			music.loop = true;

			DragObjects2D drag = Added<DragObjects2D>();
			drag.tags = new FsmArray();
			drag.tags.stringValues = new[] { "Drag" };

			EvadeObject evade = Added<EvadeObject>();
			evade.objectToEvade = correct;
			evade.evadeObject = incorrect;
			evade.distanceX = 2f;
			evade.distanceLimit = 2f;
			// Near a side of the screen it jumps to the other side, so it stays within the walls.
			evade.onScreenLimitGoToOtherSide = true;

			FsmGameObject dropped = new FsmGameObject();
			dropped.Name = "Dropped";
			Trigger2dEvent drop = Added<Trigger2dEvent>();
			drop.gameObject = Target(basket);
			drop.trigger = Trigger2DType.OnTriggerEnter2D;
			drop.collideTag = "Drag";
			drop.sendEvent = FsmEvent.GetFsmEvent("DROPPED");
			drop.storeCollider = dropped;

			GameObjectCompare check = Added<GameObjectCompare>();
			check.gameObjectVariable = dropped;
			check.compareTo = correct;
			check.equalEvent = FsmEvent.GetFsmEvent("RIGHT");
			check.notEqualEvent = FsmEvent.GetFsmEvent("WRONG");

			InstantiateGameObject particles = Added<InstantiateGameObject>();
			particles.objectPath = "Prefabs/Correct Particles";

			Stop stop = Added<Stop>();
			stop.id = "Music";

			Wait wait = Added<Wait>();
			wait.time = 3f;

			GameObject manager = GameObject.Find("GameManager");
			fsm.Fsm.States = new[]
			{
				State("Setup", new FsmStateAction[] { pick, name, Sequence(fsm, "G1", correctName), Sequence(fsm, "CO1", "CO1/1"),
					Sequence(fsm, "FA1", "FA1/1"), config, limits, tag, trigger, intro, music, Message(null, "Register", 1),
					Message(null, "SetActionSequence", LessonAction.G1), Message(null, "SetActionSequence", LessonAction.CO1),
					Message(null, "SetActionSequence", LessonAction.FA1), Message(manager, "StartLesson"), introWait }, Go(FsmEvent.FinishedName, "Ask")),
				State("Ask", new FsmStateAction[] { Message(manager, "StartObjective", "toy") }, Go(FsmEvent.FinishedName, "Play")),
				State("Play", new FsmStateAction[] { drag, evade, drop }, Go("DROPPED", "Check")),
				State("Check", new FsmStateAction[] { check }, Go("RIGHT", "Right"), Go("WRONG", "Wrong")),
				State("Wrong", new FsmStateAction[] { Message(manager, "Incorrect") }, Go(FsmEvent.FinishedName, "Play")),
				State("Right", new FsmStateAction[] { particles, Message(manager, "Correct") }, Go("CO1", "End")),
				State("End", new FsmStateAction[] { stop, Message(manager, "FinishObjective"), Message(manager, "FinishLesson"), wait },
					Go(FsmEvent.FinishedName, "Exit")),
				State("Exit", new FsmStateAction[] { Message(null, "BackPressed") }),
			};
		}

		// A "Send Message" to the object (the FSM's own when null), with no argument or an int, string or enum one.
		static SendMessage Message(GameObject go, string function, object argument = null)
		{
			SendMessage message = Added<SendMessage>();
			message.gameObject = go == null ? new FsmOwnerDefault() : Target(go);
			message.functionCall.FunctionName = function;
			if (argument is int)
			{
				message.functionCall.ParameterType = "int";
				message.functionCall.IntParameter.Value = (int)argument;
			}
			else if (argument is string)
			{
				message.functionCall.ParameterType = "string";
				message.functionCall.StringParameter.Value = (string)argument;
			}
			else if (argument is System.Enum)
			{
				message.functionCall.ParameterType = "Enum";
				message.functionCall.EnumParameter.Value = (System.Enum)argument;
			}
			return message;
		}

		// A new action with the defaults the editor gives it when it is added to a state.
		static T Added<T>() where T : FsmStateAction, new()
		{
			T action = new T();
			action.Reset();
			return action;
		}

		static FsmState State(string name, FsmStateAction[] actions, params FsmTransition[] transitions)
		{
			FsmState state = new FsmState();
			state.Name = name;
			state.Actions = actions;
			state.Transitions = transitions;
			return state;
		}

		static FsmTransition Go(string eventName, string toState)
		{
			FsmTransition transition = new FsmTransition();
			transition.EventName = eventName;
			transition.ToState = toState;
			return transition;
		}

		// One voice appended to the step's "<step> Sequence" array.
		static CreateAudioData Sequence(PlayMakerFSM fsm, string step, FsmString path)
		{
			CreateAudioData data = Added<CreateAudioData>();
			data.path = path;
			data.id = step;
			data.format = AudioFormat.wav;
			data.type = AudioCategory.voice;
			data.storeArray = fsm.FsmVariables.GetFsmArray(step + " Sequence");
			return data;
		}

		static FsmOwnerDefault Target(GameObject go)
		{
			FsmOwnerDefault target = new FsmOwnerDefault();
			target.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
			target.GameObject = new FsmGameObject();
			target.GameObject.Value = go;
			return target;
		}

		static void Toy(GameObject parent, string name, Vector3 position)
		{
			GameObject toy = Child(parent, name);
			toy.transform.position = position;
			toy.AddComponent<SpriteRenderer>();
			toy.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			Rigidbody2D body = toy.AddComponent<Rigidbody2D>();
			body.gravityScale = 0f;
		}

		static GameObject Wall(string name, Vector2 size)
		{
			GameObject wall = new GameObject(name);
			wall.AddComponent<BoxCollider2D>().size = size;
			return wall;
		}
	}
}
