using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
	/// <summary>
	/// Trigger around the machine opening. It tracks the washables and soap that overlap it. The
	/// held item shrinks toward 0.3 while the pointer is near. A released item is absorbed into the
	/// centre and put away inside the machine. Items that leave grow back toward 0.7.
	/// </summary>
	public class WashingMachineListener : MonoBehaviour
	{
		public LaundryController LaundryManager;

		public GameObject CenterWashingMachine;

		private List<GameObject> WashablesToAdjust = new List<GameObject>();

		private List<GameObject> WashablesTriggering = new List<GameObject>();

		/// <summary>
		/// True while an item is being absorbed. CheckEvents accepts no new drop until it clears.
		/// </summary>
		public bool Entering;

		private GameObject TempWashable;

		private GameObject WashableTriggering;

		private bool Adjust;

		private bool Triggering;

		private void Update()
		{
			CheckEvents();
			AdjustWashable();
			AdjustExitWashable();
		}

		private void CheckEvents()
		{
			// Acts only on the frame the press is released, while something overlaps, something is
			// held, and no earlier item is still being absorbed.
			if (!Input.GetMouseButtonUp(0) || !Triggering || LaundryManager.InteractionManager.ObjectTouched == null || Entering)
				return;

			GameObject washable = LaundryManager.InteractionManager.ObjectTouched;
			for (int i = 0; i < WashablesTriggering.Count; i++)
			{
				// 10.16 is a world-space radius around CenterWashingMachine. The release point must
				// be inside it.
				if (washable != WashablesTriggering[i] || Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), CenterWashingMachine.transform.position) >= 10.16f)
					continue;

				Triggering = false;
				// Making the item kinematic and clearing ObjectTouched hands it over from dragging
				// to the animation in AdjustWashable.
				washable.GetComponent<Rigidbody2D>().isKinematic = true;
				LaundryManager.InteractionManager.MovingWashable = false;
				LaundryManager.InteractionManager.ObjectTouched = null;
				TempWashable = WashableTriggering;
				Adjust = true;

				// The name is spoken only while the count is still nonzero: the soap, dropped at 0,
				// takes the count to -1 without a name.
				if (LaundryManager.WashingMachineManager.LeftWashables != 0)
					WashablesVoice(LaundryManager.InteractionManager.ObjectModel);
				LaundryManager.WashingMachineManager.LeftWashables--;
				LaundryManager.WashingMachineManager.PutClothesInside(washable);
				LaundryManager.WashingMachineManager.StopBlink();
				if (LaundryManager.WashingMachineManager.LeftWashables == 0)
				{
					LaundryManager.WashingMachineManager.StartSoapBlink(-6f, 40f);
					StartCoroutine(SoapVoice());
				}
				if (washable.tag == "LaundrySoap")
				{
					// Soap closes the door and enables washing. StopAllCoroutines cancels a pending
					// SoapVoice before the machine voice is queued.
					washable.GetComponent<SpriteRenderer>().sortingOrder = 99;
					LaundryManager.WashingMachineManager.SoapEntered = true;
					LaundryManager.WashingMachineManager.CloseDoor();
					LaundryManager.WashingMachineManager.StartOnBlink();
					LaundryManager.WashingMachineManager.CanWash();
					AudioEngine.Sound("Game/09L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
					StopAllCoroutines();
					StartCoroutine(WashingMachineVoice());
				}
				return;
			}
		}

		private IEnumerator SoapVoice()
		{
			yield return new WaitForSeconds(1.5f);
			AudioEngine.Voice("Other/97", "Soap", string.Empty).SetFormat(AudioFormat.mp3).Play();
		}

		private IEnumerator WashingMachineVoice()
		{
			yield return new WaitForSeconds(1f);
			AudioEngine.Voice("Other/98", "Machine", string.Empty).SetFormat(AudioFormat.mp3).Play();
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			Track(collider);
		}

		private void OnTriggerStay2D(Collider2D collider)
		{
			Track(collider);
		}

		/// <summary>
		/// Enter and Stay share the same bookkeeping. Shrinking runs only while the pointer is
		/// inside the radius and nothing is being absorbed.
		/// </summary>
		private void Track(Collider2D collider)
		{
			if (collider.tag != "LaundryCloth" && collider.tag != "LaundrySoap")
				return;
			Triggering = true;
			if (collider.gameObject == LaundryManager.InteractionManager.ObjectTouched)
				WashableTriggering = collider.gameObject;
			if (!WashablesTriggering.Contains(collider.gameObject))
				WashablesTriggering.Add(collider.gameObject);
			if (WashableTriggering != null && WashableTriggering == LaundryManager.InteractionManager.ObjectTouched && !Adjust &&
				Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), CenterWashingMachine.transform.position) < 10.16f)
			{
				WashableTriggering.transform.localScale = Vector3.Lerp(WashableTriggering.transform.localScale, new Vector3(0.3f, 0.3f, 1f), Time.deltaTime * 4f);
			}
		}

		/// <summary>
		/// Exits are ignored during absorption so WashableTriggering stays set until AdjustWashable
		/// finishes.
		/// </summary>
		private void OnTriggerExit2D(Collider2D collider)
		{
			if (Adjust)
				return;
			Triggering = false;
			if (!WashablesToAdjust.Contains(collider.gameObject))
				WashablesToAdjust.Add(collider.gameObject);
			WashableTriggering = null;
			WashablesTriggering.Remove(collider.gameObject);
		}

		/// <summary>
		/// Items that left the opening grow back while the held item is not over it.
		/// </summary>
		private void AdjustExitWashable()
		{
			if (Adjust || (Triggering && WashablesTriggering.Contains(LaundryManager.InteractionManager.ObjectTouched)))
				return;
			for (int i = 0; i < WashablesToAdjust.Count; i++)
				WashablesToAdjust[i].transform.localScale = Vector3.Lerp(WashablesToAdjust[i].transform.localScale, new Vector3(0.7f, 0.7f, 1f), Time.deltaTime * 4f);
		}

		/// <summary>
		/// The item moves into the centre and shrinks; at a scale of 0.1 it is put away. A washable
		/// is only hidden, because the machine hands the same object out again after the wash.
		/// </summary>
		private void AdjustWashable()
		{
			if (!Adjust || TempWashable == null)
				return;
			TempWashable.transform.position = Vector3.Lerp(TempWashable.transform.position, CenterWashingMachine.transform.position, Time.deltaTime * 4f);
			TempWashable.transform.localScale = Vector3.Lerp(TempWashable.transform.localScale, Vector3.zero, Time.deltaTime * 4f);
			Entering = true;
			if (TempWashable.transform.localScale.x <= 0.1f)
			{
				Adjust = false;
				WashablesTriggering.Remove(TempWashable);
				WashablesToAdjust.Remove(TempWashable);
				TempWashable.SetActive(false);
				TempWashable = null;
				Entering = false;
			}
		}

		/// <summary>
		/// Plays the name clip for the washable's objective.
		/// </summary>
		public void WashablesVoice(WashableModel washable)
		{
			AudioEngine.Voice(WashableClip(washable), "Washable", string.Empty).SetFormat(AudioFormat.wav).Play();
		}

		/// <summary>
		/// Returns the length of the name clip in seconds.
		/// </summary>
		public float WashablesVoiceLength(WashableModel washable)
		{
			return AudioEngine.Voice(WashableClip(washable), "Washable", string.Empty).SetFormat(AudioFormat.wav).GetLength();
		}

		private static string WashableClip(WashableModel washable)
		{
			switch (washable.Objective)
			{
				case "Coat": return "Topics/105";
				case "Dress": return "Topics/102";
				case "Shorts": return "Topics/107";
				case "Scarf": return "Topics/101";
				case "Skirt": return "Topics/104";
				case "Socks": return "Topics/108";
				case "Sweater": return "Topics/106";
				case "T_Shirt": return "Topics/103";
				default: return null;
			}
		}
	}
}
