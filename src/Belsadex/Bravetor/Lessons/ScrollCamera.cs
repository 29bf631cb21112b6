/*
 * Drags the main orthographic camera with a single touch and keeps it inside limitesScroll. On the
 * first frame of a one-touch drag it records the touch and the camera position. Later frames place
 * the camera at that start, offset by the finger movement, and soften any overshoot past the
 * limits. When no single touch is present, the camera eases back inside the limits each frame.
 * disableScroll and enableScroll form a counter that pauses all of this, and checkLimits snaps the
 * camera inside at once.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    public class ScrollCamera : MonoBehaviour 
    {
        // Private variables
        private Vector2 _firstTouch;
        private Vector3 _firstCameraPosition;
        /// <summary>
        /// World-space area the camera view must stay within; the limits below subtract half the
        /// view from each side.
        /// </summary>
        public Rect limitesScroll;
        private Vector2 _posicionCamara; // Posicion de la camara
        private float _timeCenterCamera;
        private float _maxXdistanceCamera, _minXdistanceCamera, _maxYdistanceCamera, _minYdistanceCamera;
        private ControlsHAS2 controls;
        /// <summary>
        /// Counter, not a flag: each disableScroll needs a matching enableScroll before scrolling
        /// resumes.
        /// </summary>
        private int dontAllowScroll;

        public bool _scrolling { get; set; }

        public Vector2 difference { get; set; }
	
        void Awake() 
        {
            controls = GetComponent<ControlsHAS2>();
            updateCameraLimits();
        }

        void Update()
        {
	        if (_timeCenterCamera > 0)
            {
                _timeCenterCamera -= Time.deltaTime;
                return;
            }
            // While disabled, dragging stops and no spring-back runs. Clearing _scrolling makes
            // the next touch start a fresh drag from the current camera position.
            if (dontAllowScroll > 0) {
                _scrolling = false;
                return;
            }

            if (controls.numTouches == 1) 
            {
                if (_scrolling)
                {
                    // Offset from the first touch. In the lines below, an offset of 1 moves the
                    // camera by one full view height (2 * orthographicSize), scaled by
                    // Common.ASPECT_RATIO on x.
                    difference = new Vector2(controls.posicion [0].x - _firstTouch.x, controls.posicion [0].y - _firstTouch.y);
                    Vector3 cameraPosition = _firstCameraPosition;
                    cameraPosition.x -= difference.x * Camera.main.orthographicSize * 2f * Common.ASPECT_RATIO;
                    cameraPosition.y += difference.y * Camera.main.orthographicSize * 2f;

                    // Past a limit, the overshoot temp is compressed to (sqrt(temp + 1) - 1) / 5;
                    // for example, temp = 3 gives a shown overshoot of 0.2.
                    if (cameraPosition.y > _maxYdistanceCamera)
                    {
                        float temp = cameraPosition.y - _maxYdistanceCamera;
                        cameraPosition.y = _maxYdistanceCamera + (Mathf.Sqrt(temp+1)-1)/5;
                    }
                    if (cameraPosition.y < _minYdistanceCamera)
                    {
                        float temp = _minYdistanceCamera - cameraPosition.y;
                        cameraPosition.y = _minYdistanceCamera - (Mathf.Sqrt(temp+1)-1)/5;
                    }

                    if (cameraPosition.x > _maxXdistanceCamera)
                    {
                        float temp = cameraPosition.x - _maxXdistanceCamera;
                        cameraPosition.x = _maxXdistanceCamera + (Mathf.Sqrt(temp+1)-1)/5;
                    }
            
                    if (cameraPosition.x < _minXdistanceCamera)
                    {
                        float temp = _minXdistanceCamera - cameraPosition.x;
                        cameraPosition.x = _minXdistanceCamera - (Mathf.Sqrt(temp+1)-1)/5;
                    }

                    Camera.main.transform.position = cameraPosition;
                } 
                else 
                {
                    _scrolling = true;
                    _firstTouch = controls.posicion [0];
                    _firstCameraPosition = Camera.main.transform.position;
                    // Limits are recalculated at each drag start, so changes to orthographicSize
                    // or limitesScroll take effect on the next touch.
                    updateCameraLimits();
                }        
            } 
            else 
            {
                // Without a single touch, each frame removes 6 * deltaTime of the overshoot, so
                // the camera eases back exponentially, about a tenth per frame at 60 fps.
                Vector3 cameraPosition = Camera.main.transform.position;
                if (cameraPosition.y > _maxYdistanceCamera)
                {
                    float temp = cameraPosition.y - _maxYdistanceCamera;
                    cameraPosition.y -= temp*Time.deltaTime*6;
                }
                if (cameraPosition.y < _minYdistanceCamera)
                {
                    float temp = _minYdistanceCamera - cameraPosition.y;
                    cameraPosition.y += temp*Time.deltaTime*6;
                }
                if (cameraPosition.x > _maxXdistanceCamera)
                {
                    float temp = cameraPosition.x - _maxXdistanceCamera;
                    cameraPosition.x -= temp*Time.deltaTime*6;
                }
                if (cameraPosition.x < _minXdistanceCamera)
                {
                    float temp = _minXdistanceCamera - cameraPosition.x;
                    cameraPosition.x += temp*Time.deltaTime*6;
                }
                Camera.main.transform.position = cameraPosition;
                _scrolling = false;
            }
        }

        /// <summary>
        /// Camera-centre bounds: the half-height is orthographicSize and the half-width is that
        /// times the screen aspect. Example: x = 0, width = 20 and size 5 on a 16:9 screen give
        /// minX 8.89 and maxX 11.11. A rect narrower than the view makes min exceed max.
        /// </summary>
        private void updateCameraLimits() 
        {
            _maxYdistanceCamera = (limitesScroll.y + limitesScroll.height - Camera.main.orthographicSize);
            _minYdistanceCamera = (limitesScroll.y + Camera.main.orthographicSize);
            _maxXdistanceCamera = (limitesScroll.x + limitesScroll.width - Camera.main.orthographicSize * Screen.width / Screen.height);
            _minXdistanceCamera = (limitesScroll.x + Camera.main.orthographicSize * Screen.width / Screen.height);
        }

        /// <summary>
        /// Hard clamp with no easing, after refreshing the limits.
        /// </summary>
        public void checkLimits() 
        {
            updateCameraLimits();
            Vector3 cameraPosition = Camera.main.transform.position;
            if (cameraPosition.y > _maxYdistanceCamera) {
                cameraPosition.y = _maxYdistanceCamera;
            }
            if (cameraPosition.y < _minYdistanceCamera) {
                cameraPosition.y = _minYdistanceCamera;
            }
            if (cameraPosition.x > _maxXdistanceCamera) {
                cameraPosition.x = _maxXdistanceCamera;
            }
            if (cameraPosition.x < _minXdistanceCamera) {
                cameraPosition.x = _minXdistanceCamera;
            }
            Camera.main.transform.position = cameraPosition;
        }

        public void disableScroll() {
            dontAllowScroll++;
        }

        public void enableScroll() {
            dontAllowScroll--;
        }
    }
}
