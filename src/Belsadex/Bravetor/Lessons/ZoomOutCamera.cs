using UnityEngine;
namespace Belsadex.Bravetor.Lessons 
{
    public class ZoomOutCamera : MonoBehaviour
    {

        public CameraScale cameraScale;

        private bool adjust;

        // Script to animate the opening of a minigame, zooming the camera.

        // Use this for initialization
        void Start ()
        {
            // Starts zoomed in at size 1, with CameraScale off until the zoom ends.
            Camera.main.orthographicSize = 1;
            cameraScale.enabled = false;
        }

        void Update ()
        {
            if (adjust)
                return;
            // Lerp at 2*deltaTime slows near 5 and never reaches it exactly, so the zoom stops
            // past 4.9.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5, Time.deltaTime*2);
            if (Camera.main.orthographicSize > 4.9f) {
                adjust = true;
                cameraScale.enabled = true;
            }
        }
    }
}
