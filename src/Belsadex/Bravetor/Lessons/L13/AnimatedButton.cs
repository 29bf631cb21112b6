using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
    /// <summary>
    /// A tappable object that pulses its scale while animationON, to draw the child to it.
    /// </summary>
    public class AnimatedButton : MonoBehaviour {
        private const float PULSE = 0.05f;

        public bool animationON = true;
        private Vector3 _scale;
        private float _time;

        void Awake() {
            _scale = transform.localScale;
        }

        void Update() {
            if (!animationON) {
                transform.localScale = _scale;
                return;
            }
            _time += Time.deltaTime;
            transform.localScale = _scale * (1 + PULSE * Mathf.Sin(_time * 2 * Mathf.PI));
        }
    }
}
