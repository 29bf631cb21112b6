/*
 * Checks a dropped toy by passing the recorded object and shelf side to IsCorrectToy, but only
 * while that object is still the one being touched.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class BedroomShelfManager : MonoBehaviour
	{
		public void CheckToy()
		{
			if (this.objectTriggering == this.bedroomManager.bedroomInteractionManager.objectTouched)
			{
				this.bedroomManager.IsCorrectToy(this.objectTriggering, this.rightShelf);
			}
		}

		public MH2Controller bedroomManager;

		public GameObject objectTriggering;

		public bool rightShelf;

		public GameObject[] shelfOutline;
	}
}
