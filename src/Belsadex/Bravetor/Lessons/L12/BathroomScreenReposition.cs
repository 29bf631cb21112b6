/*
 * On Awake, for screens wider than 1.38:1 (16:9 is about 1.78), moves the camera, enlarges its
 * orthographic size and raises the duck picture. Narrower screens keep the scene's values.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
	public class BathroomScreenReposition : MonoBehaviour
	{
		public GameObject mainCamera;
		public GameObject duckPicture;
		
		private void Awake()
		{
			float screenRatio = (float)Screen.width / (float)Screen.height;
			
			if (screenRatio > 1.38f) 
			{
				mainCamera.transform.position = new Vector3(0f , -0.56f , -10f);
				mainCamera.GetComponent<Camera>().orthographicSize = 6.63f;
				duckPicture.transform.position = new Vector3(duckPicture.transform.position.x, 6.07f , 0f);
			}
		}
	}
}
