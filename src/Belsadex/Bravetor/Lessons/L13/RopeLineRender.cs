/*
 * Redraws a two-point line each frame from the from transform to this object, so the line follows
 * both as they move.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class RopeLineRender :MonoBehaviour
	{
		public Transform from;

		LineRenderer lineRenderer;

		void Awake ()
		{
			lineRenderer = GetComponent<LineRenderer>();

		}

		void Update ()
		{
			lineRenderer.SetPosition(0,from.position);
			lineRenderer.SetPosition(1,transform.position);

		}
	}
}
