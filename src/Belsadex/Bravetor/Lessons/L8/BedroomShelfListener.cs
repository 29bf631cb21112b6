/*
 * Tells the shelf manager which dragged object entered this shelf's trigger and which shelf it is;
 * only the object currently being touched is recorded.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class BedroomShelfListener : MonoBehaviour
	{
		private void OnTriggerEnter2D(Collider2D collider)
		{
			if (this.bedroomManager.bedroomInteractionManager.objectTouched != collider.gameObject)
			{
				return;
			}
			this.bedroomManager.bedroomShelfManager.objectTriggering = collider.gameObject;
			this.bedroomManager.bedroomShelfManager.rightShelf = this.rightShelf;
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			// Clears the record for any collider that leaves, not only the recorded one.
			this.bedroomManager.bedroomShelfManager.objectTriggering = null;
		}

		public MH2Controller bedroomManager;

		public bool rightShelf;
	}
}
