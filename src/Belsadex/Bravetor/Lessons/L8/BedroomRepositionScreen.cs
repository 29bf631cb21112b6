/*
 * Adjusts the main camera once at startup for screens wider than 1.38:1. At 1920×1080 (about
 * 1.78), it gets a new position and orthographic size; at 1024×768 (1.33), it stays as set.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class BedroomRepositionScreen : MonoBehaviour
	{
		private void Awake()
		{
			float aspectRatio = (float)Screen.width / (float)Screen.height;
			if (aspectRatio > 1.38f)
			{
				this.mainCamera.transform.position = new Vector3(0f, 0.56f, -10f);
				this.mainCamera.GetComponent<Camera>().orthographicSize = 6.97f;
			}
		}

		public GameObject mainCamera;
	}
}
