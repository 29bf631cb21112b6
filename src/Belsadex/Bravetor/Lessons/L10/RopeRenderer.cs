/*
 * Every physics step, draws a two-point line from `from` to `from2`, or to this object's own
 * position when `from2` is unset. The LineRenderer needs at least two positions.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class RopeRenderer : MonoBehaviour
	{
		private void Awake()
		{
			lineRenderer = GetComponent<LineRenderer>();
		}

		private void FixedUpdate()
		{
			if (from2 == null)
			{
				lineRenderer.SetPosition(0, from.position);
				lineRenderer.SetPosition(1, transform.position);
			}
			else
			{
				lineRenderer.SetPosition(0, from.position);
				lineRenderer.SetPosition(1, from2.position);
			}
		}

		public Transform from;

		public Transform from2;

		private LineRenderer lineRenderer;
	}
}
