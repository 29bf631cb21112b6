using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
    /// <summary>
    /// Zooms Camera.main with two fingers: spreading them (a positive ControlsHAS2.scale) makes the
    /// orthographic size smaller, closing them makes it larger, between MIN_SIZE and MAX_SIZE. The
    /// ScrollCamera beside it then puts the view back inside its limits.
    /// </summary>
    public class CameraScale : MonoBehaviour
    {
        private const float MIN_SIZE = 2.5f;
        private const float MAX_SIZE = 5f;
        private const float ZOOM_SPEED = 10f;

        private ControlsHAS2 controls;
        private ScrollCamera scrollCamera;

        void Awake()
        {
            controls = GetComponent<ControlsHAS2>();
            scrollCamera = GetComponent<ScrollCamera>();
        }

        void Update()
        {
            if (!controls.scaling)
                return;
            Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - controls.scale * ZOOM_SPEED, MIN_SIZE, MAX_SIZE);
            scrollCamera.checkLimits();
        }
    }
}
