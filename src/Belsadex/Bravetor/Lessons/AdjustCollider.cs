using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Puts the scene's edge colliders on the screen limits, so dragged objects stay on screen
	/// whatever the screen's shape. Each limit needs a BoxCollider2D; a limit left null is skipped.
	/// </summary>
	public class AdjustCollider : MonoBehaviour
	{
		public GameObject leftLimit;
		public GameObject rightLimit;
		public GameObject topLimit;
		public GameObject bottomLimit;

		public void AdjustColliders()
		{
			Camera cam = Camera.main;
			// Each limit goes on its edge, pushed outward by half its size so its inner face meets
			// the edge.
			if (leftLimit != null)
			{
				Vector3 edge = cam.ScreenToWorldPoint(new Vector2(0, Screen.height / 2));
				leftLimit.transform.position = new Vector3(edge.x - leftLimit.GetComponent<BoxCollider2D>().size.x / 2, edge.y, 0);
			}
			if (rightLimit != null)
			{
				Vector3 edge = cam.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height / 2));
				rightLimit.transform.position = new Vector3(edge.x + rightLimit.GetComponent<BoxCollider2D>().size.x / 2, edge.y, 0);
			}
			if (topLimit != null)
			{
				Vector3 edge = cam.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height));
				topLimit.transform.position = new Vector3(edge.x, edge.y + topLimit.GetComponent<BoxCollider2D>().size.y / 2, 0);
			}
			if (bottomLimit != null)
			{
				Vector3 edge = cam.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0));
				bottomLimit.transform.position = new Vector3(edge.x, edge.y - bottomLimit.GetComponent<BoxCollider2D>().size.y / 2, 0);
			}
		}
	}
}
