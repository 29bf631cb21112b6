/*
 * Draws the rope each frame as a chain of line segments. The first joins anchorPoint to its own
 * position, and each later one joins the previous segment's position to its own. Start clears
 * every Rigidbody2D constraint so the segments can swing freely; each LineRenderer needs at least
 * two positions.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class PinataRope : MonoBehaviour
	{
		public Transform anchorPoint;
		public Rigidbody2D[] segmentsRigidBody;
		public LineRenderer[] segmentsLineRenderer;

		private void Start()
		{
			for (int i = 0; i < segmentsRigidBody.Length; i++)
			{
				segmentsRigidBody[i].constraints = RigidbodyConstraints2D.None;
			}
		}
		
		private void Update()
		{
			for (int i = 0; i < segmentsLineRenderer.Length; i++)
			{
				if (i != 0)
				{
					segmentsLineRenderer[i].SetPosition(0, segmentsLineRenderer[i - 1].transform.position);
					segmentsLineRenderer[i].SetPosition(1, segmentsLineRenderer[i].transform.position);
				}
				else
				{
					segmentsLineRenderer[i].SetPosition(0, anchorPoint.position);
					segmentsLineRenderer[i].SetPosition(1, segmentsLineRenderer[i].transform.position);
				}
			}
		}
	}
}
