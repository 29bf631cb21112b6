using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Draws attention to an element: StartBouncing moves it by toAdd in timeUp seconds and back in
	/// timeDown seconds.
	/// </summary>
	public class EnhacementBouncing : MonoBehaviour
	{
		public float timeUp;
		public float timeDown;
		public Vector3 toAdd;

		public void StartBouncing()
		{
			StopAllCoroutines();
			StartCoroutine(bounce());
		}

		private IEnumerator bounce()
		{
			Vector3 start = transform.localPosition;
			yield return StartCoroutine(move(start, start + toAdd, timeUp));
			yield return StartCoroutine(move(start + toAdd, start, timeDown));
		}

		private IEnumerator move(Vector3 from, Vector3 to, float time)
		{
			for (float t = 0; t < time; t += Time.deltaTime)
			{
				transform.localPosition = Vector3.Lerp(from, to, t / time);
				yield return null;
			}
			transform.localPosition = to;
		}
	}
}
