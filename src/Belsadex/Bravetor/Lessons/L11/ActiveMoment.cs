/*
 * Switches obj on and off without end, once per phase. An optional random initial delay comes
 * first, and each coroutine schedules the next one.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class ActiveMoment : MonoBehaviour
	{
		private void Start()
		{
			obj.SetActive(startActive);
			StartCoroutine(start());
		}

		private IEnumerator start()
		{
			if (randomStart)
			{
				// The delay is anywhere up to one full cycle, which staggers instances that share
				// the same timings.
				yield return new WaitForSeconds(UnityEngine.Random.Range(0f, this.timeActive + this.timeDeactive));
			}
			StartCoroutine(activeObject(!startActive));
			yield break;
		}

		private IEnumerator activeObject(bool on)
		{
			// Waits timeActive before switching off and timeDeactive before switching on, each
			// scaled by 0.9 to 1.1; for example, a timeActive of 2 gives 1.8 to 2.2 seconds.
			yield return new WaitForSeconds(((!on) ? timeActive : timeDeactive) * UnityEngine.Random.Range(0.9f, 1.1f));
			obj.SetActive(on);
			StartCoroutine(activeObject(!on));
			yield break;
		}

		public GameObject obj;

		public float timeActive;

		public float timeDeactive;

		public bool startActive;

		public bool randomStart;
	}
}
