/*
 * Drives the dropped baby sliding on the ice. dropCenter frees it into physics and plays the drop
 * sound, and movingState is cleared once the sound ends. While movingState is set, Update rebuilds
 * a custom gravity from device tilt plus a pull back toward the centre. When the baby drifts too
 * far, it stops and reports which side it ended on.
 */
using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class Baby : MonoBehaviour
	{
		public bool movingState { get; set; }

		private void Awake()
		{
			gravity.y = -9.8f;
			_specificGravity = GetComponent<SpecificGravity2D>();
			MeshFilter meshFilter = GetComponentInChildren<Animator>().transform.GetComponent<MeshFilter>();
			if (meshFilter)
			{
				// Gives the child mesh a 100-unit bounding box so the renderer's culling does not
				// hide it while it animates away from its original bounds.
				meshFilter.mesh.bounds = new Bounds(Vector3.zero, new Vector3(100f, 100f, 100f));
			}
		}

		public void dropCenter()
		{
			transform.parent = null;
			GetComponent<Rigidbody2D>().isKinematic = false;
			movingState = true;
			StartCoroutine(playDropSound(0.6f));
		}

		private IEnumerator playDropSound(float time)
		{
			yield return new WaitForSeconds(time);
			AudioClip audioClip = UtilSound.PlaySound("Game/babyDropMountain", ".aif", 1f);
			yield return new WaitForSeconds(audioClip.length);
			movingState = false;
			yield break;
		}

		private void Update()
		{
			if (movingState)
			{
				updateGravity();
				// Runs once, the first time the baby falls below y -1. It turns off finger control
				// and plays the slip sound.
				if (!soundPlayed && transform.position.y < -1f)
				{
					SI4Controller.instance.GetComponent<MoveBabyWithFinger>().enabled = false;
					playBabySlipsSound();
					soundPlayed = true;
				}
			}
		}

		private void playBabySlipsSound()
		{
			UtilSound.PlaySound("Game/babySlips", ".aif", 1f);
		}

		private void updateGravity()
		{
			float offset = transform.position.x - SI4Controller.CENTER_OFFSET;
			// Beyond 2 units from the centre, or above speed 1, sideways gravity is zero. Beyond 3
			// units, movement stops, and after one second the side is reported.
			if (Mathf.Abs(offset) > 2f || GetComponent<Rigidbody2D>().velocity.magnitude > 1f)
			{
				gravity.x = 0f;
				if (Mathf.Abs(offset) > 3f)
				{
					movingState = false;
					StartCoroutine(checkSide());
				}
			}
			else
			{
				// Tilt is scaled by 18 and clamped to ±10. For example, an offset of 1 gives a
				// pull of (2^0.75 − 1)·8 ≈ 5.45. With a tilt of 0.5, that gives 9 − 5.45 ≈ 3.55.
				gravity.x = Input.acceleration.x * 18f;
				if (gravity.x > 10f)
				{
					gravity.x = 10f;
				}
				else if (gravity.x < -10f)
				{
					gravity.x = -10f;
				}
				float distance = Mathf.Abs(offset);
				float pull = (Mathf.Pow(1f + distance, 0.75f) - 1f) * (float)((offset >= 0f) ? 1 : -1);
				gravity.x -= pull * 8f;
			}
			_specificGravity.gravity = gravity;
		}

		private IEnumerator checkSide()
		{
			yield return new WaitForSeconds(1f);
			// The side is judged from world x relative to 0, not from CENTER_OFFSET.
			SI4Controller.instance.checkBabySide(transform.position.x > 0f);
			yield break;
		}

		private SpecificGravity2D _specificGravity;

		private Vector2 gravity;

		private bool soundPlayed;
	}
}
