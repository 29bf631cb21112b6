/*
 * Places the machine 2.88 units right of the screen's left edge and the furniture 10.3 units right
 * of it.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
	public class LaundryRepositionScreen : MonoBehaviour
	{
		public GameObject washingMachine;
		public GameObject furniture;
		public AdjustCollider adjustCollider;

		private void Start()
		{
			Vector3 midScreen = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0));
			washingMachine.transform.position = new Vector2(midScreen.x + 2.88f, washingMachine.transform.position.y);
			furniture.transform.position = new Vector2(washingMachine.transform.position.x + 10.3f, furniture.transform.position.y);
			
			// Colliders are adjusted after the moves to match.
			adjustCollider.AdjustColliders();
		}
	}
}
