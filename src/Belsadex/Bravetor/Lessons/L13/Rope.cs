/*
 * Unlocks rotation on every rope segment at start so the segments can swing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class Rope :MonoBehaviour
	{
		public Rigidbody2D[] segments;

		void Start ()
		{
			for (int i = 0; i < segments.Length; i++) 
				segments[i].fixedAngle = false;

		}

	}
}
