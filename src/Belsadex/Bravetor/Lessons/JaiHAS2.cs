/*
 * Scales and places this object using Camera.main's orthographic size and screen aspect, and shows
 * a timed bubble during its animation. initJai moves the assigned camera under the current
 * animal's collider, 100 units back on z, then lays out this object and fires the "animate"
 * trigger. Update repeats the layout whenever the orthographic size changes.
 */
using UnityEngine;
namespace Belsadex.Bravetor.Lessons
{
	public class JaiHAS2 : MonoBehaviour
	{
		private const float TIME_BUBBLE = 2f;
		public Camera _camera;
		public GameObject bubbleObj;
		private bool bubble;
		private float _lastCameraOrthographic;
		private Animator m_animator;
        public JaiHAS2 ()
        {
        }

		private void Start()
		{
			m_animator = GetComponent<Animator>();
		}

		public void initJai()
		{
			Transform animalCollider = HAS2Controller.instance.getCurrentAnimal.GetComponentInChildren<Collider2D>().transform;
			_camera.transform.parent = animalCollider;
			_camera.transform.localPosition = new Vector3(0f, 0f, -100f);
			updatePositionAndScale();
			if (m_animator != null)
			{
				m_animator.SetTrigger("animate");
			}
		}

		private void updatePositionAndScale()
		{
			// With an orthographic size of 10 the scale is 2, so x = -10 * aspect + 3 and y = -8.
			float scale = Camera.main.orthographicSize / 5f;
			base.transform.localScale = new Vector3(scale, scale, scale);
			float x = -Camera.main.orthographicSize * (float)Screen.width / (float)Screen.height + 1.5f * scale;
			base.transform.localPosition = new Vector3(x, -4f * scale, 1f);
			_lastCameraOrthographic = Camera.main.orthographicSize;
		}

		private void updateToFrameAnimator(int numFrame)
		{
			// The bubble flag stops a second hide from being scheduled at frame 87 until
			// hideBubble clears it after TIME_BUBBLE seconds.
			if (numFrame == 87 && !bubble)
			{
				bubble = true;
				StartCoroutine(Common.functionWithDelay(new SimpleFunction(hideBubble), TIME_BUBBLE));
				bubbleObj.SetActive(true);
			}
		}

		private void hideBubble()
		{
			GetComponent<Animator>().SetTrigger("finish");
			bubbleObj.SetActive(false);
			bubble = false;
		}

		private void Update()
		{
			if (_lastCameraOrthographic != Camera.main.orthographicSize)
			{
				updatePositionAndScale();
			}
		}
    }
}
