using System.Collections;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
	/// <summary>
	/// Trigger on one rope pin. When the held washed washable touches it, the washable is pinned,
	/// the pin's parent is pushed up for 0.2 s, and then this trigger's collider is removed. Each
	/// pinning counts the rope manager's washables down, which starts the cleaning at 0.
	/// </summary>
	public class PinListener : MonoBehaviour
	{
		public LaundryController LaundryManager;

		public GameObject[] WashablesPosition;

		public GameObject[] Pins;

		private bool Tensor;

		private Transform WashableTransform;

		private void OnTriggerEnter2D(Collider2D collider)
		{
			// Only the washable being held can be pinned, so one that merely drifts into the pin
			// is ignored.
			if (collider.tag == "LaundryWashedCloth" && LaundryManager.InteractionManager.ObjectTouched == collider.gameObject)
				PinWashable(collider);
		}

		/// <summary>
		/// The check repeats on Stay so that a washable already overlapping when grabbed still gets
		/// pinned.
		/// </summary>
		private void OnTriggerStay2D(Collider2D collider)
		{
			if (collider.tag == "LaundryWashedCloth" && LaundryManager.InteractionManager.ObjectTouched == collider.gameObject)
				PinWashable(collider);
		}

		private void PinWashable(Collider2D collider)
		{
			AudioEngine.Sound("Game/07L", string.Empty, string.Empty).SetFormat(AudioFormat.wav).Play();
			LaundryManager.InteractionManager.DisableInteraction();
			// Retagging stops both trigger handlers from pinning this washable a second time.
			collider.gameObject.tag = "LaundryPinnedCloth";
			collider.gameObject.transform.parent = transform.parent;
			LaundryManager.InteractionManager.EnableInteraction();
			LaundryManager.WashingMachineManager.SetCanTend();
			LaundryManager.PinRopeManager.LeftWashablesPin--;
			for (int i = 0; i < Pins.Length; i++)
				LaundryManager.PinRopeManager.Pins.Remove(Pins[i]);
			AdjustToPin(collider.gameObject);
			LaundryManager.PinRopeManager.WashablesToPin--;
			// While set, Update pushes the rope up every frame. DestroyThis clears it after 0.2 s.
			Tensor = true;
			StartCoroutine(DestroyThis());
		}

		private void Update()
		{
			if (Tensor)
				transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 50f));
		}

		/// <summary>
		/// The pins draw in front of the washable. It takes the place and angle of the position
		/// object of its name; a washable with a hanged look shows it and blinks.
		/// </summary>
		private void AdjustToPin(GameObject washableToPin)
		{
			washableToPin.GetComponent<Renderer>().sortingOrder = 10;
			for (int i = 0; i < Pins.Length; i++)
				Pins[i].GetComponent<Renderer>().sortingOrder = 12;
			for (int i = 0; i < WashablesPosition.Length; i++)
				if (washableToPin.name == WashablesPosition[i].name)
					WashableTransform = WashablesPosition[i].transform;
			if (WashableTransform != null)
			{
				washableToPin.transform.position = WashableTransform.position;
				washableToPin.transform.eulerAngles = WashableTransform.eulerAngles;
			}
			WashableModel model = washableToPin.GetComponent<WashableModel>();
			if (model.HangedSprite)
			{
				washableToPin.GetComponent<SpriteRenderer>().sprite = model.HangedSprite;
				washableToPin.GetComponent<AnimalsBlinking>().Blinking = true;
			}
		}

		/// <summary>
		/// Making the parent body dynamic lets the rope settle. Removing the collider ends all
		/// further triggers on this pin.
		/// </summary>
		private IEnumerator DestroyThis()
		{
			yield return new WaitForSeconds(0.2f);
			Tensor = false;
			transform.parent.GetComponent<Rigidbody2D>().isKinematic = false;
			Destroy(GetComponent<Collider2D>());
		}
	}
}
