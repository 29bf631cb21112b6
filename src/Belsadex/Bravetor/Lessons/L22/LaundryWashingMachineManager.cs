/*
 * Runs the washing machine of the laundry lesson: each frame it pulses the drum interior, wobbles
 * and hops the soap, turns the door, pulses the start button and may start washing itself after a
 * timeout. StartWashing launches WashingAction, which after fixed waits stops washing, plays the
 * hanging voice, finishes the wash, opens the door and allows tending. SelectRandomCloth then
 * takes the clothes out one at a time in random order, readying each as a wrinkled cloth with
 * physics and updating the drum through PutClothesOutside. StartTime, reset by OpenDoor and
 * CloseDoor, is the time base for the door, soap, button and interior animations.
 */
using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
	public class LaundryWashingMachineManager : MonoBehaviour
	{
		public LaundryController LaundryManager;
		public WashingMachineListener WashingMachineListener;
		public WashingMethod WashingMethod;
		public PhysicsMaterial2D PhysicMaterial;

		public GameObject Door;
		public GameObject GreyDoor;
		public GameObject InteriorWashingMachine;
		public GameObject Soap;
		public GameObject OnButton;

		public Vector2 OnButtonScaleValues;
		public Sprite[] Interiors;

		/// <summary>
		/// Index into Interiors in PutClothesInside; nothing in this class changes it.
		/// </summary>
		public int LeftWashables = 5;
		/// <summary>
		/// Decremented by SelectRandomCloth before PutClothesOutside reads it.
		/// </summary>
		public int LeftWashablesOutside = 5;
		
		/// <summary>
		/// True keeps a separate sprite per cloth in the drum; false swaps the single interior
		/// sprite from Interiors.
		/// </summary>
		public bool MaintainInteriors;

		[HideInInspector]
		public bool SoapEntered;
		private bool Automatic;
		[HideInInspector]
		public bool CanStartWashing;
		private bool CanTend;

		private bool OnButtonBlink;
		private bool SoapBlinking;
		private bool DoorOpened;
		private bool ButtonSound;
		private bool CentrifugateSound;

		/// <summary>
		/// Seconds since the soap's last hop; zero starts the next hop.
		/// </summary>
		private float SoapAirTime;
		private float BlinkingSoapValue = -2f;
		private float BlinkingSoapTime = 10f;
		/// <summary>
		/// Seconds the machine waits, once CanStartWashing is set, before starting itself.
		/// </summary>
		private float TimeOutWashingMachine = 10f;
		private float TimeToStartAutomatic;
		/// <summary>
		/// Starts true, so the interior pulses from the first frame.
		/// </summary>
		private bool Blinking = true;
		
		private List<int> IntsChoosed = new List<int>
		{
			0,
			1,
			2,
			3,
			4
		};

		/// <summary>
		/// Drum sprites made by PutClothesInside, matched back to their cloths by name.
		/// </summary>
		private List<GameObject> InteriorsInserted = new List<GameObject>();
		
		private float StartTime = 1f;

		private void Update()
		{
			Blink();
			SoapBlink();
			CheckDoor();
			CheckButton();
			StartWashingAutomatic();
		}

		public void OpenDoor()
		{
			// Resetting StartTime restarts the door lerp and also shifts the phase of the other
			// time-based animations.
			StartTime = Time.timeSinceLevelLoad;
			DoorOpened = true;
			if (GreyDoor) GreyDoor.SetActive(true);
			AudioEngine.Sound("Game/01L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
		}

		public void CloseDoor()
		{
			StartTime = Time.timeSinceLevelLoad;
			DoorOpened = false;
			if (GreyDoor) GreyDoor.SetActive(false);
			AudioEngine.Sound("Game/02L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
		}

		public void PutClothesInside(GameObject Washable)
		{
			AudioEngine.Sound("Game/06L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
			if (LeftWashables >= 0)
			{

				if (MaintainInteriors)
				{
					// Named after the cloth so PutClothesOutside can find and remove it.
					GameObject g = new GameObject(Washable.name);
					g.AddComponent<SpriteRenderer>().sprite = Washable.GetComponent<WashableModel>().WashingInteriorSprite;
					g.GetComponent<SpriteRenderer>().sortingOrder = Washable.GetComponent<WashableModel>().WashingInteriorOrder;
					g.transform.parent = InteriorWashingMachine.transform;
					g.transform.localScale = new Vector3(1f, 1f, 1f);
					g.transform.position =
						InteriorWashingMachine.transform.position + Washable.GetComponent<WashableModel>().WashingInteriorPosition;
					InteriorsInserted.Add(g);
				}
				else
				{
					// Interiors must hold more than LeftWashables entries.
					InteriorWashingMachine.GetComponent<SpriteRenderer>().sprite = Interiors[LeftWashables];
				}
			}
			
		}

		public void PutClothesOutside(GameObject Washable)
		{
			// With the last cloth out, the pulse stops and the door closes.
			if (LeftWashablesOutside == 0)
			{
				StopBlink();
				CloseDoor();
			}

			// Example: with six Interiors and four cloths left, index is 1; when it is negative
			// nothing changes.
			var index = Interiors.Length - 1 - LeftWashablesOutside;

			if (index >= 0)
			{
				if (MaintainInteriors)
				{
					for(int i = 0; i < InteriorsInserted.Count; i++)
					{
						if (InteriorsInserted[i].name == Washable.name)
						{
							GameObject g = InteriorsInserted[i];
							InteriorsInserted.Remove(g);
							Destroy(g);
						}
					}
				}
				else
				{
					InteriorWashingMachine.GetComponent<SpriteRenderer>().sprite = Interiors[index];
				}
			}
		}

		private void CheckDoor()
		{
			if (!Door) return;
			// The lerp factor is elapsed time over 0.5 seconds, and Vector3.Lerp clamps it at 1,
			// so the door reaches 180 or 0 degrees about 0.5 seconds after OpenDoor or CloseDoor.
			if (DoorOpened)
				Door.transform.eulerAngles = Vector3.Lerp(Door.transform.eulerAngles, new Vector3(0, 180, 0),
					(Time.timeSinceLevelLoad - StartTime) / 0.5f);
			else
				Door.transform.eulerAngles = Vector3.Lerp(Door.transform.eulerAngles, new Vector3(0, 0, 0),
					(Time.timeSinceLevelLoad - StartTime) / 0.5f);
		}

		private void SoapBlink()
		{
			if (SoapBlinking)
			{
				// The z rotation comes from ExtendedMethods.PingPong with BlinkingSoapValue and
				// its absolute value as bounds, default -2 and 2, and a rate set by
				// BlinkingSoapTime.
				Soap.transform.eulerAngles = new Vector3(0f, 0f,
					ExtendedMethods.PingPong((Time.timeSinceLevelLoad - StartTime) * BlinkingSoapTime, BlinkingSoapValue,
						Mathf.Abs(BlinkingSoapValue)));
				// A zero timer means a new hop: the body turns dynamic and gets an upward impulse
				// of 50.
				if (SoapAirTime == 0f)
				{
					Soap.GetComponent<Rigidbody2D>().isKinematic = false;
					Soap.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 50f, ForceMode2D.Impulse);
				}

				SoapAirTime += Time.deltaTime;
				// After 0.7 seconds the hop is stopped and the timer reset, so the next frame hops
				// again.
				if (SoapAirTime >= 0.7f)
				{
					Soap.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					SoapAirTime = 0f;
				}

				// Local y is held between -2 and -1.8 whatever the impulse does.
				Soap.transform.localPosition = new Vector3(Soap.transform.localPosition.x,
					Mathf.Clamp(Soap.transform.localPosition.y, -2f, -1.8f), Soap.transform.position.z);
			}
		}

		private void CheckButton()
		{
			if (OnButtonBlink)
			{
				// Dividing by 4 slows the pulse; the bounds come from OnButtonScaleValues.
				var value = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - StartTime) / 4f,
					OnButtonScaleValues.x, OnButtonScaleValues.y);
				OnButton.transform.localScale = new Vector3(value, value, 1f);
			}
		}

		public void StartBlink()
		{
			Blinking = true;
		}

		public void StopBlink()
		{
			Blinking = false;
		}

		public void StartSoapBlink(float value, float time)
		{
			SoapBlinking = true;
			BlinkingSoapValue = value;
			BlinkingSoapTime = time;
		}

		public void StopSoapBlink()
		{
			SoapBlinking = false;
		}

		public void StartOnBlink()
		{
			StartCoroutine(StartOnBlinkCoroutine());
		}

		private IEnumerator StartOnBlinkCoroutine()
		{
			// If the soap sound is still playing, it is cut and the pulse waits half a second;
			// otherwise it starts at the end of the frame.
			if (AudioEngine.GetSound("Soap") != null)
			{
				AudioEngine.StopSound("Soap");
				yield return new WaitForSeconds(.5f);
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
			OnButtonBlink = true;
		}

		public void StopOnBlink()
		{
			OnButtonBlink = false;
		}

		public void CanWash()
		{
			CanStartWashing = true;
		}

		public void CannotWash()
		{
			CanStartWashing = false;
		}

		public void StartWashing()
		{
			// Automatic keeps StartWashingAutomatic from firing again.
			Automatic = true;
			WashingMethod.Washing = true;
			// ButtonSound is never cleared, so only the first call plays the click and runs
			// WashingAction.
			if (!ButtonSound)
			{
				AudioEngine.Sound("Game/03L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
				ButtonSound = true;
				StartCoroutine(WashingAction());
			}
		}

		public void StopWashing()
		{
			WashingMethod.Washing = false;
		}

		public bool CanStartTending()
		{
			return CanTend;
		}

		public void SetCanTend()
		{
			CanTend = true;
		}

		public void CannotTend()
		{
			CanTend = false;
		}

		IEnumerator WashingAction()
		{
			// From the button press: 0.5 seconds to the spin sound, 4.5 more to stop, 3 more to
			// finish and open the door, 8 seconds in all.
			yield return new WaitForSeconds(.5f);
			if (!CentrifugateSound)
			{
				AudioEngine.Sound("Game/04L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
				CentrifugateSound = true;
			}
			// Blocks a second start while the cycle runs.
			CannotWash();
			yield return new WaitForSeconds(4.5f);
			StopWashing();
			StartCoroutine(HangVoice());
			yield return new WaitForSeconds(3f);
			WashingMethod.FinishWashing();
			OpenDoor();
			StartBlink();
			LaundryManager.TimeSinceStarted = 0f;
			// Tending opens only after the door has opened.
			CanTend = true;
		}

		IEnumerator HangVoice()
		{
			// Waits for Other/99 to end before starting Other/100.
			yield return new WaitForSeconds(AudioEngine.Voice("Other/99", string.Empty, string.Empty).SetFormat(AudioFormat.mp3)
				.Play().GetLength());
			AudioEngine.Voice("Other/100", string.Empty, string.Empty).SetFormat(AudioFormat.mp3).Play();
		}

		public void SelectRandomCloth()
		{
			if (IntsChoosed.Count <= 0) return;

			LaundryManager.PinRopeManager.StartBlink();

			var i = IntsChoosed[Random.Range(0, IntsChoosed.Count)];
			// Each index leaves the list, so no cloth comes out twice.
			IntsChoosed.Remove(i);
			InstantiateInteractableCloth(LaundryManager.BasketManager.Washables[i],
				Camera.main.ScreenToWorldPoint(Input.mousePosition));
			// Decremented before PutClothesOutside so its index uses the new count; at zero that
			// call also closes the door.
			LeftWashablesOutside--;
			PutClothesOutside(LaundryManager.BasketManager.Washables[i]);
			LaundryManager.StopAllCoroutines();
			// Reads ObjectModel, set for this cloth by InstantiateInteractableCloth above.
			WashingMachineListener.WashablesVoice(LaundryManager.InteractionManager.ObjectModel);
			// Blocks taking another cloth until CanTend is set again.
			CanTend = false;
		}

		private void Blink()
		{
			if (Blinking)
			{
				// Interior scale swings between 0.65 and 0.75 while blinking and rests at 0.7
				// otherwise.
				var value = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - StartTime) / 10f, 0.65f, 0.75f);
				InteriorWashingMachine.transform.localScale = new Vector3(value, value, 1f);
			}
			else
			{
				InteriorWashingMachine.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
		}

		private void InstantiateInteractableCloth(GameObject washable, Vector2 instantiatePosition)
		{

			var washableModel = washable.GetComponent<WashableModel>();
			washable.SetActive(true);
			LaundryManager.InteractionManager.ObjectModel = washableModel;

			washable.transform.position = new Vector3(instantiatePosition.x, instantiatePosition.y, -0.01f);
			washable.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			
			
			washable.GetComponent<SpriteRenderer>().sortingOrder = 150;
			washable.GetComponent<SpriteRenderer>().sprite = washableModel.WrinkledSprite;
			washable.tag = "LaundryWashedCloth";
			washable.layer = LayerMask.NameToLayer("NoMyselfUI");
			// The wrinkled sprite is set before the new collider is added, so the collider's shape
			// follows it; Destroy removes the old collider at the end of the frame.
			Destroy(washable.GetComponent<PolygonCollider2D>());
			washable.AddComponent<PolygonCollider2D>();
			var rigidbody = washable.GetComponent<Rigidbody2D>();
			// A body that never sleeps, with continuous detection, keeps its contacts tracked
			// while it moves fast.
			rigidbody.sleepMode = RigidbodySleepMode2D.NeverSleep;
			rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			rigidbody.isKinematic = false;
			rigidbody.angularDrag = 4f;
			rigidbody.mass = 5f;
			rigidbody.gravityScale = 2f;
			washable.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/BlendTexture"));
			washable.GetComponent<Renderer>().material.SetTexture("_MainTex", washableModel.WrinkledSprite.texture);
			LaundryManager.InteractionManager.ObjectTouched = washable;
		}

		private void StartWashingAutomatic()
		{
			// Counts only while washing is allowed, not running and not yet started.
			if (!CanStartWashing || WashingMethod.Washing || Automatic) return;
			TimeToStartAutomatic += Time.deltaTime;
			// With the default 10 seconds, the machine starts itself after 10 seconds of allowed
			// time.
			if (TimeToStartAutomatic >= TimeOutWashingMachine)
			{
				LaundryManager.WashingMachineManager.StopOnBlink();
				LaundryManager.WashingMachineManager.StartWashing();
			}
		}
	}
}
