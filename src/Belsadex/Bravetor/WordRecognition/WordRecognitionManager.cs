using UnityEngine;
using System.Collections;


namespace Belsadex.Bravetor.WordRecognition
{
    /// <summary>
    /// The tracing area of the letter: a stroke drawn over it and released traces the letter. While
    /// tracing, every timeout seconds without a touch starts the timeout callback (the activity's
    /// reminder). Once the letter animation shows, touches go to it as "click".
    /// </summary>
    public class WordRecognitionManager : MonoBehaviour {
        public delegate IEnumerator CallbackRecognitionTimeout();

        public Camera m_cameraMain;
        public GameObject m_animation;
        public float timeout = 10f;

        [HideInInspector]
        public float brushSize;
        [HideInInspector]
        public CallbackRecognitionTimeout onTimeout;

        bool _tracing;
        bool _drawn;
        bool _traced;
        float _idle;

        public bool Traced {
            get { return _traced; }
        }

        public void StartTracing() {
            _tracing = true;
            _drawn = false;
            _traced = false;
            _idle = 0;
        }

        void Update() {
            if (!_tracing)
                return;
            _idle += Time.deltaTime;
            if (_idle >= timeout) {
                _idle = 0;
                if (onTimeout != null)
                    StartCoroutine(onTimeout());
            }
        }

        void OnMouseDown() {
            _idle = 0;
            if (!_tracing && m_animation != null && m_animation.activeInHierarchy)
                m_animation.SendMessage("click");
        }

        void OnMouseDrag() {
            _idle = 0;
            if (_tracing)
                _drawn = true;
        }

        void OnMouseUp() {
            if (_tracing && _drawn) {
                _tracing = false;
                _traced = true;
            }
        }
    }
}
