/*
 * Drives the ironing stage of the laundry lesson once every washable is pinned: each frame it
 * pulses the pins, watches the pin counter, slides in the iron and places a dropped cloth. When
 * LeftWashablesPin reaches zero, CheckPinned grows the cleaning board, then starts the cleaner
 * voice, creates the iron and picks the first wanted washable, and SlideCleaner moves the iron
 * into place. Choices come through IsCorrect, which either readies the cloth for ironing at the
 * pointer or rejects it. LeaveWashable hands the cloth to AdjustWashables on the next frame, which
 * places it and passes it to CleaningBoardManager.StartCleaning.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
	public class LaundryPinRopeManager : MonoBehaviour
	{
		public LaundryController LaundryManager;
		public Transform TransformWashable;

		public List<GameObject> Pins = new List<GameObject>();
		public float Speed = 1f;

		public int WashablesToPin = 5;
		/// <summary>
		/// Counter watched by CheckPinned; nothing in this class changes it, and the ironing
		/// sequence starts only when it is exactly zero.
		/// </summary>
		public int LeftWashablesPin = 5;

		public WashableModel WantedWashable;

		public GameObject Cleaner;
		public GameObject CleaningBoard;
		public GameObject CleanSmoke;
		public GameObject[] CleaningBoardDeactivateObjects;
		public PhysicsMaterial2D PhysicMaterial;

		public Sprite[] CleanerSprites;

		public bool CanChooseWashable;

		/// <summary>
		/// Cloth set by LeaveWashable together with Adjust and placed by AdjustWashables on the
		/// next Update.
		/// </summary>
		private GameObject WashableToAdjust;

		private bool Adjust;
		private bool InstantiatedCleaner;
		private bool SlidedCleaner;
		/// <summary>
		/// Stays true until the board has finished growing, so the board step in CheckPinned ends
		/// once and never runs again.
		/// </summary>
		private bool ScalingBleachTable = true;
		private bool Blinking;
		/// <summary>
		/// One scale direction shared by every pin in Blink.
		/// </summary>
		private bool Adding;
		private bool BoardScaleStarted;

		/// <summary>
		/// Indices into BasketManager.Washables not yet picked; SelectRandomWashable removes one
		/// per call, so each of the five is wanted at most once.
		/// </summary>
		private List<int> IntsChoosed = new List<int>
		{
			0,
			1,
			2,
			3,
			4
		};

		/// <summary>
		/// CheckPinned runs before SlideCleaner, so an iron created in CheckPinned already moves in
		/// the same frame.
		/// </summary>
		private void Update()
		{
			Blink();
			CheckPinned();
			SlideCleaner();
			AdjustWashables();
		}

		public void StartBlink()
		{
			Blinking = true;
		}

		public void StopBlink()
		{
			Blinking = false;
		}

		private void Blink()
		{
			if (!Blinking) return;
			for (var i = 0; i < Pins.Count; ++i)
			{
				// Because Adding is one flag for all pins, each pin's bound check can flip the
				// direction for the pins after it; with Speed 1 a pin goes from 1 to 1.3 in about
				// 0.3 seconds.
				if (Pins[i].transform.localScale.x >= 1.3f) Adding = false;
				if (Pins[i].transform.localScale.x <= 1f) Adding = true;
				if (!Adding)
					Pins[i].transform.localScale -= new Vector3(Speed * Time.deltaTime, Speed * Time.deltaTime, 0);
				else
					Pins[i].transform.localScale += new Vector3(Speed * Time.deltaTime, Speed * Time.deltaTime, 0);
			}
		}

		private void CheckPinned()
		{
			if (LeftWashablesPin == 0)
			{
				// Called on every frame once the counter is zero, so tending stays blocked for the
				// rest of the stage.
				LaundryManager.WashingMachineManager.CannotTend();

				if (ScalingBleachTable)
				{
					LaundryManager.WashingMachineManager.WashingMachineListener.enabled = false;

					for (var i = 0; i < CleaningBoardDeactivateObjects.Length; ++i)
						CleaningBoardDeactivateObjects[i].SetActive(false);

					if (!BoardScaleStarted)
					{
						BoardScaleStarted = true;
						// DOBlendableScaleBy adds this vector to the current scale over 1.5
						// seconds; BoardScaleStarted keeps the tween from being added again on
						// later frames.
						CleaningBoard.transform.DOBlendableScaleBy(
							new Vector3(3.37f, CleaningBoard.transform.localScale.y, CleaningBoard.transform.localScale.z), 1.5f);
					}
					// Reapplied on every frame while the board grows.
					CleaningBoard.GetComponent<RendererSort>().setRenderOrder(304);

					// The absolute x scale, not the added amount, ends the step.
					if (CleaningBoard.transform.localScale.x >= 3.37f)
					{
						ScalingBleachTable = false;
						// The coroutine reaches StartObjective only after at least 0.5 seconds, so
						// SelectRandomWashable below has set WantedWashable by then.
						StartCoroutine(CleanerVoice());

						InstantiateCleaner();
						SelectRandomWashable();
					}
				}
			}
		}

		private IEnumerator CleanerVoice()
		{
			yield return new WaitForSeconds(0.5f);
			// Each wait lasts as long as the clip it starts, so the second line plays after the
			// first ends and the objective starts 0.3 seconds after the second ends.
			yield return new WaitForSeconds(AudioEngine.Voice("Other/109", string.Empty, string.Empty).SetFormat(AudioFormat.mp3)
				.Play().GetLength());
			yield return new WaitForSeconds(0.3f + AudioEngine.Voice("Other/110", string.Empty, string.Empty).SetFormat(AudioFormat.mp3)
				.Play().GetLength());
			LaundryManager.StartObjective(WantedWashable.Objective);
			ActivateInteraction();
		}

		private void InstantiateCleaner()
		{
			// Keeps the iron a single object.
			if (InstantiatedCleaner) return;
			AudioEngine.Sound("Game/10L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
			LaundryManager.InteractionManager.DisableInteraction();
			LaundryManager.InteractionManager.EnableInteraction();
			InstantiatedCleaner = true;
			// The iron is built in code: a sprite at 17.5, -4.2, with a kinematic body so physics
			// does not move it, no gravity and rotation frozen.
			Cleaner = new GameObject("Iron");
			Cleaner.transform.position = new Vector3(17.5f, -4.2f);
			Cleaner.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			var renderer = Cleaner.AddComponent<SpriteRenderer>();
			renderer.sprite = CleanerSprites[0];
			renderer.sortingOrder = 505;
			Cleaner.tag = "LaundryIron";
			Cleaner.layer = LayerMask.NameToLayer("NoMyself");
			Cleaner.AddComponent<Rigidbody2D>();
			Cleaner.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
			Cleaner.GetComponent<Rigidbody2D>().mass = 5;
			Cleaner.GetComponent<Rigidbody2D>().gravityScale = 0f;
			Cleaner.GetComponent<Rigidbody2D>().isKinematic = true;
			// CleaningBoardManager works with this same object.
			LaundryManager.CleaningBoardManager.Cleaner = Cleaner;
		}

		/// <summary>
		/// Emits one particle from the iron's first child six times, 0.2 seconds apart, about one
		/// second in all; the iron must have a child at index 0 with a ParticleSystem.
		/// </summary>
		public IEnumerator EmitSmoke()
		{
			Cleaner.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
			yield return new WaitForSeconds(.2f);
			Cleaner.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
			yield return new WaitForSeconds(.2f);
			Cleaner.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
			yield return new WaitForSeconds(.2f);
			Cleaner.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
			yield return new WaitForSeconds(.2f);
			Cleaner.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
			yield return new WaitForSeconds(.2f);
			Cleaner.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
		}

		private void SlideCleaner()
		{
			if (InstantiatedCleaner && !SlidedCleaner)
			{
				// Moves left 25 units per second; from x 17.5 it reaches 4 after about 0.54
				// seconds.
				Cleaner.transform.position -= new Vector3(25f * Time.deltaTime, 0, 0);
				// The sprite test makes the swap happen once; after it SlidedCleaner ends the
				// slide.
				if (Cleaner.transform.position.x <= 4f &&
				    Cleaner.GetComponent<SpriteRenderer>().sprite == CleanerSprites[0])
				{
					Cleaner.GetComponent<SpriteRenderer>().sprite = CleanerSprites[1];
					SlidedCleaner = true;
					// Snaps to x 7 after reaching 4 or less, and only then gets a collider, added
					// after the swap to the second sprite.
					Cleaner.transform.position = new Vector3(7f, -3.04f, -0.01f);
					Cleaner.AddComponent<PolygonCollider2D>();
				}
			}
		}

		public void SelectRandomWashable()
		{
			// With no indices left, WantedWashable keeps its last value.
			if (IntsChoosed.Count <= 0) return;

			var i = IntsChoosed[Random.Range(0, IntsChoosed.Count)];
			WantedWashable = LaundryManager.BasketManager.Washables[i].GetComponent<WashableModel>();
			IntsChoosed.Remove(i);

			// On the first pick the list drops from 5 to 4, so the objective is left to
			// CleanerVoice; from the second pick on it starts here at once.
			if (IntsChoosed.Count < 4)
			{
				LaundryManager.StartObjective(WantedWashable.Objective);
				ActivateInteraction();
			}
		}

		public void IsCorrect(GameObject gameObject)
		{
			var washable = gameObject.GetComponent<WashableModel>();
			// Objective equality decides the match, so two washables with the same objective count
			// as the same choice.
			if (washable.Objective == WantedWashable.Objective)
			{
				// Both branches push the parent's body upward, 90 on a match and 70 on a miss; the
				// parent needs a Rigidbody2D.
				gameObject.transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 90f));
				if (!LaundryManager.CharacterManager.Animator.GetCurrentAnimatorStateInfo(0).IsTag("StandBy"))
					LaundryManager.CharacterManager.Animator.SetTrigger("StandBy");
				// Input.mousePosition is in screen space, so it goes through the main camera into
				// world space before the cloth is placed.
				InstantiateInteractableWashable(gameObject,
					Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}
			else
			{
				gameObject.transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 70f));
				LaundryManager.Incorrect();
				// Choosing is blocked now and reopened 0.5 seconds later through
				// Common.functionWithDelay.
				ActivateInteraction(false);
				StartCoroutine(Common.functionWithDelay(ActivateInteraction, .5f));
				if (!LaundryManager.CharacterManager.Animator.GetCurrentAnimatorStateInfo(0).IsTag("Nono"))
					LaundryManager.CharacterManager.NonoAnimation();
			}
		}

		public void ActivateInteraction()
		{
			CanChooseWashable = true;
		}

		public void ActivateInteraction(bool activate)
		{
			CanChooseWashable = activate;
		}

		public float WrongVoice()
		{
			var length = 0f;
			// Returns the clip length so callers can wait for it; the int Range excludes 3, giving
			// 0, 1 or 2, and results 1 and 2 choose the clip by LaundryManager.Gender.
			var rand = Random.Range(0, 3);

			if (rand == 0)
			{
				length = AudioEngine.Voice("FA1/1", string.Empty, string.Empty).Play().GetLength();
			}
			else if (rand == 1)
			{
				if (LaundryManager.Gender == Gender.Female)
				{
					length = AudioEngine.Voice("FA1/2", string.Empty, string.Empty).Play().GetLength();
				}
				else
				{
					length = AudioEngine.Voice("FA1/3", string.Empty, string.Empty).Play().GetLength();
				}
			}
			else
			{
				if (LaundryManager.Gender == Gender.Female)
				{
					length = AudioEngine.Voice("FA1/5", string.Empty, string.Empty).Play().GetLength();
				}
				else
				{
					length = AudioEngine.Voice("FA1/4", string.Empty, string.Empty).Play().GetLength();
				}
			}

			return length;
		}

		public float CheerUp()
		{
			// The int Range excludes the upper bound, so this plays CU1/1 or CU1/2.
			var rand = Random.Range(1, 3);
			return AudioEngine.Voice("CU1/" + rand, string.Empty, string.Empty).Play().GetLength();
		}

		private void InstantiateInteractableWashable(GameObject washable, Vector2 instantiatePosition)
		{
			// Readies the chosen cloth for ironing: placed at the pointer, drawn above the board,
			// given a dynamic body and an IronBlend material holding wrinkled and clean textures
			// with no mask, then registered as the touched object.
			var washableModel = washable.GetComponent<WashableModel>();
			LaundryManager.AdjustBalloon = false;
			AudioEngine.Sound("Game/08L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
			washable.transform.position = new Vector3(instantiatePosition.x, instantiatePosition.y, -0.01f);
			var renderer = washable.GetComponent<SpriteRenderer>();
			renderer.sortingOrder = 305;
			LaundryManager.InteractionManager.ObjectModel = washableModel;
			renderer.sprite = washableModel.WrinkledSprite;
			washable.tag = "LaundryWrinkledCloth";
			washable.layer = LayerMask.NameToLayer("NoMyselfUI");
			washable.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			washable.GetComponent<Rigidbody2D>().isKinematic = false;
			// A new Material on each call, so each cloth carries its own textures.
			washable.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/IronBlend"));
			washable.GetComponent<Renderer>().material.SetTexture("_Wrinkled", washableModel.WrinkledSprite.texture);
			washable.GetComponent<Renderer>().material.SetTexture("_Clean", washableModel.CleanedSprite.texture);
			washable.GetComponent<Renderer>().material.SetTexture("_Mask", null);
			// Cloths with a HangedSprite must have an AnimalsBlinking component here.
			if (washableModel.HangedSprite) washable.GetComponent<AnimalsBlinking>().Blinking = false;
			LaundryManager.InteractionManager.ObjectTouched = washable;
		}

		public void LeaveWashable(GameObject gameObject)
		{
			WashableToAdjust = gameObject;
			// Layer and trigger change at once; the placement waits for AdjustWashables on the
			// next Update.
			WashableToAdjust.layer = LayerMask.NameToLayer("OnlyMyself");
			WashableToAdjust.GetComponent<Collider2D>().isTrigger = true;
			Adjust = true;
		}

		private void AdjustWashables()
		{
			if (!Adjust) return;
			WashableToAdjust.tag = "LaundryIronCloth";
			// Overwritten by CleanScale below.
			WashableToAdjust.transform.localScale = new Vector3(1f, 1f, 1f);
			var washableModel = WashableToAdjust.GetComponent<WashableModel>();
			// Position is the rope anchor of LaundryManager.PinRopeManager plus the model's
			// CleanPosition offset.
			WashableToAdjust.transform.position = LaundryManager.PinRopeManager.TransformWashable.position +
			                                      washableModel.CleanPosition;
			WashableToAdjust.transform.localScale = washableModel.CleanScale;
			WashableToAdjust.transform.eulerAngles = washableModel.CleanAngles;
			LaundryManager.InteractionManager.DisableInteraction();
			LaundryManager.InteractionManager.EnableInteraction();
			// Cleared before StartCleaning so each LeaveWashable places the cloth only once.
			Adjust = false;
			LaundryManager.CleaningBoardManager.StartCleaning(WashableToAdjust);
		}
	}
}
