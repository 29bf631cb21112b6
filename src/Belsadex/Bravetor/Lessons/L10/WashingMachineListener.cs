/*
 * Lets the player feed held cloths and then soap into the washing machine. The trigger callbacks
 * keep a list of overlapping cloth and soap objects, and they shrink the held one toward 0.3 scale
 * while the pointer is near the machine centre. Objects that leave the trigger are queued, and
 * adjustExitCloth grows them back toward 0.7. Releasing the mouse over the machine starts an
 * absorb animation in adjustCloth, which ends by destroying the object. Counts on the
 * washing-machine manager choose between the clothes voice, the soap prompt and starting the
 * machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class WashingMachineListener : MonoBehaviour
	{
		private void Update()
		{
			checkEvents();
			adjustCloth();
			adjustExitCloth();
		}

		private void checkEvents()
		{
			// Continues only on the frame the left button is released, while something overlaps,
			// something is held and no earlier absorb animation is still running.
			if (!Input.GetMouseButtonUp(0) || !triggering || !(laundryManager.laundryInteractionManager.objectTouched != null) || entering)
			{
				return;
			}
			GameObject touchedObject = laundryManager.laundryInteractionManager.objectTouched;
			for (int i = 0; i < clothsTriggering.Count; i++)
			{
				// Acts only when the held object is in the overlap list and the pointer is within
				// 10.16 world units of the machine centre.
				if (!(touchedObject != clothsTriggering[i]) && Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), centerWashingMachine.transform.position) < 10.16f)
				{
					triggering = false;
					// Freezes the object's physics and clears the hold so that the interaction
					// manager stops dragging it.
					laundryManager.laundryInteractionManager.objectTouched.GetComponent<Rigidbody2D>().isKinematic = true;
					laundryManager.laundryInteractionManager.movingCloth = false;
					laundryManager.laundryInteractionManager.objectTouched = null;
					tempCloth = clothTriggering;
					adjust = true;
					// The voice plays only while clothes remain before the decrement. For example,
					// 3 becomes 2 with a voice, and 1 becomes 0 with a voice plus the soap blink.
					// Soap dropped after that takes the count from 0 to -1, so neither the clothes
					// voice nor the soap phase repeats.
					if (laundryManager.laundryWashingMachineManager.leftClothes != 0)
					{
						clothesVoice(laundryManager.laundryInteractionManager.objectEnum);
					}
					laundryManager.laundryWashingMachineManager.leftClothes--;
					laundryManager.laundryWashingMachineManager.PutClothesInside();
					laundryManager.laundryWashingMachineManager.StopBlink();
					if (laundryManager.laundryWashingMachineManager.leftClothes == 0)
					{
						laundryManager.laundryWashingMachineManager.StopBlink();
						laundryManager.laundryWashingMachineManager.StartSoapBlink(-6f, 40f);
						StartCoroutine(soapVoice());
					}
					if (touchedObject.tag == "LaundrySoap")
					{
						touchedObject.GetComponent<SpriteRenderer>().sortingOrder = 99;
						touchedObject = null;
						laundryManager.laundryWashingMachineManager.soapEntered = true;
						laundryManager.laundryWashingMachineManager.CloseDoor();
						laundryManager.laundryWashingMachineManager.StopBlink();
						laundryManager.laundryWashingMachineManager.StartOnBlink();
						laundryManager.laundryWashingMachineManager.CanWash();
						UtilSound.PlaySound("Game/09L", ".wav", 1f);
						// Stops every coroutine on this behaviour, including a soapVoice that is
						// still waiting, before the machine voice is queued.
						StopAllCoroutines();
						StartCoroutine(WashingMachineVoice());
					}
				}
			}
		}

		private IEnumerator soapVoice()
		{
			yield return new WaitForSeconds(1.5f);
			UtilSound.PlayVoiceID("Other/97", 121, "Soap", ".wav");
			yield break;
		}

		private IEnumerator WashingMachineVoice()
		{
			yield return new WaitForSeconds(1f);
			UtilSound.PlayVoiceID("Other/98", 122, "Machine", ".wav");
			yield break;
		}

		/// <summary>
		/// Only cloth and soap tags are tracked. clothTriggering is set only for the object
		/// currently held. Each call moves the scale a fraction Time.deltaTime*4 of the way toward
		/// 0.3, which is about 6.7% per frame at 60 fps.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D collider)
		{
			if (!(collider.tag == "LaundryCloth") && !(collider.tag == "LaundrySoap"))
			{
				return;
			}
			triggering = true;
			if (collider.gameObject == laundryManager.laundryInteractionManager.objectTouched)
			{
				clothTriggering = collider.gameObject;
			}
			if (!clothsTriggering.Contains(collider.gameObject))
			{
				clothsTriggering.Add(collider.gameObject);
			}
			if (clothTriggering != null && !adjust && Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), centerWashingMachine.transform.position) < 10.16f)
			{
				clothTriggering.transform.localScale = Vector3.Lerp(clothTriggering.transform.localScale, new Vector3(0.3f, 0.3f, 1f), Time.deltaTime * 4f);
			}
		}

		private void OnTriggerStay2D(Collider2D collider)
		{
			if (!(collider.tag == "LaundryCloth") && !(collider.tag == "LaundrySoap"))
			{
				return;
			}
			triggering = true;
			if (collider.gameObject == laundryManager.laundryInteractionManager.objectTouched)
			{
				clothTriggering = collider.gameObject;
			}
			if (!clothsTriggering.Contains(collider.gameObject))
			{
				clothsTriggering.Add(collider.gameObject);
			}
			if (clothTriggering == null)
			{
				return;
			}
			if (clothTriggering == laundryManager.laundryInteractionManager.objectTouched && !adjust && Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), centerWashingMachine.transform.position) < 10.16f)
			{
				clothTriggering.transform.localScale = Vector3.Lerp(clothTriggering.transform.localScale, new Vector3(0.3f, 0.3f, 1f), Time.deltaTime * 4f);
			}
		}

		/// <summary>
		/// Ignored while an absorb animation runs, so the object being absorbed is never queued to
		/// regrow.
		/// </summary>
		private void OnTriggerExit2D(Collider2D collider)
		{
			if (adjust)
			{
				return;
			}
			triggering = false;
			if (!clothsToAdjust.Contains(collider.gameObject))
			{
				clothsToAdjust.Add(collider.gameObject);
			}
			clothTriggering = null;
			clothsTriggering.Remove(collider.gameObject);
		}

		/// <summary>
		/// While something overlaps, a queued object regrows only if the held object is not among
		/// the overlapping ones; with nothing overlapping, every queued object regrows.
		/// </summary>
		private void adjustExitCloth()
		{
			if (adjust)
			{
				return;
			}
			for (int i = 0; i < clothsToAdjust.Count; i++)
			{
				if (triggering)
				{
					for (int j = 0; j < clothsTriggering.Count; j++)
					{
						if (!clothsTriggering.Contains(laundryManager.laundryInteractionManager.objectTouched))
						{
							clothsToAdjust[i].transform.localScale = Vector3.Lerp(clothsToAdjust[i].transform.localScale, new Vector3(0.7f, 0.7f, 1f), Time.deltaTime * 4f);
						}
					}
				}
				else
				{
					clothsToAdjust[i].transform.localScale = Vector3.Lerp(clothsToAdjust[i].transform.localScale, new Vector3(0.7f, 0.7f, 1f), Time.deltaTime * 4f);
				}
			}
		}

		/// <summary>
		/// Moves the absorbed object toward the centre and shrinks it toward zero, setting entering
		/// so checkEvents waits. For example, from scale 0.3 at 60 fps, the x scale falls to 0.1 or
		/// below after about 16 frames. At that point the object is dropped from both lists,
		/// destroyed, and the flags are reset.
		/// </summary>
		private void adjustCloth()
		{
			if (!adjust || clothTriggering == null)
			{
				return;
			}
			tempCloth.transform.position = Vector3.Lerp(tempCloth.transform.position, centerWashingMachine.transform.position, Time.deltaTime * 4f);
			tempCloth.transform.localScale = Vector3.Lerp(tempCloth.transform.localScale, new Vector3(0f, 0f, 0f), Time.deltaTime * 4f);
			entering = true;
			if (tempCloth.transform.localScale.x <= 0.1f)
			{
				adjust = false;
				clothsTriggering.Remove(tempCloth);
				clothsToAdjust.Remove(tempCloth);
				Destroy(tempCloth);
				tempCloth = null;
				entering = false;
			}
		}

		/// <summary>
		/// Resets the voice priority to 0, then plays the clip for the given cloth kind; an
		/// unlisted kind plays nothing.
		/// </summary>
		public void clothesVoice(LaundryCloth cloth)
		{
			UtilSound.ChangeVoicePriority(0);
			switch (cloth)
			{
			case LaundryCloth.Coat:
				UtilSound.PlayVoice("Topics/105", 121, ".wav");
				break;
			case LaundryCloth.Dress:
				UtilSound.PlayVoice("Topics/102", 121, ".wav");
				break;
			case LaundryCloth.Pants:
				UtilSound.PlayVoice("Topics/107", 121, ".wav");
				break;
			case LaundryCloth.Scarf:
				UtilSound.PlayVoice("Topics/101", 121, ".wav");
				break;
			case LaundryCloth.Skirt:
				UtilSound.PlayVoice("Topics/104", 121, ".wav");
				break;
			case LaundryCloth.Socks:
				UtilSound.PlayVoice("Topics/108", 121, ".wav");
				break;
			case LaundryCloth.Sweater:
				UtilSound.PlayVoice("Topics/106", 121, ".wav");
				break;
			case LaundryCloth.Tee:
				UtilSound.PlayVoice("Topics/103", 121, ".wav");
				break;
			}
		}

		/// <summary>
		/// Returns the clip length for the given cloth kind, or 0 for an unlisted kind; it also
		/// resets the voice priority to 0.
		/// </summary>
		public float clothesVoiceLength(LaundryCloth cloth)
		{
			UtilSound.ChangeVoicePriority(0);
			switch (cloth)
			{
			case LaundryCloth.Coat:
				return UtilSound.getAudioLength("Topics/105", ".wav");
			case LaundryCloth.Dress:
				return UtilSound.getAudioLength("Topics/102", ".wav");
			case LaundryCloth.Pants:
				return UtilSound.getAudioLength("Topics/107", ".wav");
			case LaundryCloth.Scarf:
				return UtilSound.getAudioLength("Topics/101", ".wav");
			case LaundryCloth.Skirt:
				return UtilSound.getAudioLength("Topics/104", ".wav");
			case LaundryCloth.Socks:
				return UtilSound.getAudioLength("Topics/108", ".wav");
			case LaundryCloth.Sweater:
				return UtilSound.getAudioLength("Topics/106", ".wav");
			case LaundryCloth.Tee:
				return UtilSound.getAudioLength("Topics/103", ".wav");
			default:
				return 0f;
			}
		}

		public MH3Controller laundryManager;

		public GameObject centerWashingMachine;

		/// <summary>
		/// Objects that left the trigger and are being scaled back toward 0.7.
		/// </summary>
		private List<GameObject> clothsToAdjust = new List<GameObject>();

		/// <summary>
		/// Cloth and soap objects currently overlapping the trigger, each stored only once.
		/// </summary>
		private List<GameObject> clothsTriggering = new List<GameObject>();

		/// <summary>
		/// True while adjustCloth animates an object in; it blocks new releases.
		/// </summary>
		public bool entering;

		private GameObject tempCloth;

		/// <summary>
		/// The held object last seen overlapping; it is cleared on any exit.
		/// </summary>
		private GameObject clothTriggering;

		/// <summary>
		/// True from a successful release until the absorbed object is destroyed.
		/// </summary>
		private bool adjust;

		private bool triggering;
	}
}
