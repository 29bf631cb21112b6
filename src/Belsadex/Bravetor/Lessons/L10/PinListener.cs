/*
 * When the cloth the player is holding touches this trigger and is tagged as washed, it gets
 * pinned. Pinning retags the cloth, moves it under this object's parent, snaps it to a matching
 * pose, and decrements the rope manager's counters. Update then pushes the parent rigidbody upward
 * each frame for 0.2 seconds. After that, DestroyThis makes the parent non-kinematic and removes
 * this object's own collider. All shared state is reached through the MH3Controller's interaction,
 * washing-machine and pin-rope managers.
 */
using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class PinListener : MonoBehaviour
	{
		private void OnTriggerEnter2D(Collider2D collider)
		{
			if (collider.tag == "LaundryWashedCloth" && laundryManager.laundryInteractionManager.objectTouched == collider.gameObject)
			{
				pinCloth(collider);
			}
		}

		/// <summary>
		/// Repeats the Enter check so that a cloth which was already overlapping when it became the
		/// held object still gets pinned.
		/// </summary>
		private void OnTriggerStay2D(Collider2D collider)
		{
			if (collider.tag == "LaundryWashedCloth" && laundryManager.laundryInteractionManager.objectTouched == collider.gameObject)
			{
				pinCloth(collider);
			}
		}

		private void pinCloth(Collider2D collider)
		{
			UtilSound.PlaySound("Game/07L", ".wav", 1f);
			laundryManager.laundryInteractionManager.DisableInteraction();
			// The new tag fails the "LaundryWashedCloth" check in both trigger callbacks, so the
			// same cloth is not pinned twice on later Stay calls.
			collider.gameObject.tag = "LaundryPinnedCloth";
			collider.gameObject.transform.parent = transform.parent;
			laundryManager.laundryInteractionManager.DisableInteraction();
			laundryManager.laundryInteractionManager.EnableInteraction();
			laundryManager.laundryWashingMachineManager.CanTend();
			laundryManager.laundryPinRopeManager.leftClothesPin--;
			// Every pin listed on this object is removed from the rope manager's shared list, not
			// just one of them.
			for (int i = 0; i < pins.Length; i++)
			{
				laundryManager.laundryPinRopeManager.pins.Remove(pins[i]);
			}
			adjustToPin(collider.gameObject);
			laundryManager.laundryPinRopeManager.clothsToPin--;
			// Starts the upward push in Update; DestroyThis clears it 0.2 seconds later.
			tensor = true;
			StartCoroutine(DestroyThis());
		}

		private void Update()
		{
			if (tensor)
			{
				transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 50f));
			}
		}

		private void adjustToPin(GameObject clothToPin)
		{
			clothToPin.GetComponent<Renderer>().sortingOrder = 10;
			for (int i = 0; i < pins.Length; i++)
			{
				pins[i].GetComponent<Renderer>().sortingOrder = 12;
			}
			// Finds the target pose by matching GameObject names; if several entries match, the
			// last one wins.
			for (int i = 0; i < clothsPosition.Length; i++)
			{
				if (clothToPin.name == clothsPosition[i].name)
				{
					clothTransform = clothsPosition[i].transform;
				}
			}
			// Each listed cloth kind copies the same target position and rotation; an enum value
			// that isn't listed leaves the cloth where it was dropped.
			switch (laundryManager.laundryInteractionManager.objectEnum)
			{
			case LaundryCloth.Coat:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Dress:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Pants:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Scarf:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Skirt:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Socks:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Sweater:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			case LaundryCloth.Tee:
				clothToPin.transform.position = clothTransform.position;
				clothToPin.transform.eulerAngles = clothTransform.eulerAngles;
				break;
			}
		}

		private IEnumerator DestroyThis()
		{
			yield return new WaitForSeconds(0.2f);
			tensor = false;
			transform.parent.GetComponent<Rigidbody2D>().isKinematic = false;
			// Only this object's Collider2D is destroyed, so no later cloth can trigger a pin
			// here.
			Destroy(GetComponent<Collider2D>());
			yield break;
		}

		public MH3Controller laundryManager;

		public GameObject[] clothsPosition;

		public GameObject[] pins;

		private bool tensor;

		private Transform clothTransform;
	}
}
