/*
 * Holds per-place placement data as parallel arrays, which AnimalHAS2 reads at index place - 1.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	public class AnimalPositions : MonoBehaviour {
		public int currentPosition = 0;
		public Vector3[] positions;
		public bool[] inverted;
		public int[] firstFrame;
		public Transform[] parents;
		public Vector2[] colliderOffset;
		public Vector3 lastPosition;
	}
}
