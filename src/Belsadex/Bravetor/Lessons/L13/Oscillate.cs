using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
    /// <summary>
    /// Sways the object about z like a plant in the wind. _position is the swing, from -1 to 1
    /// at rest amplitude, and angle the degrees that 1 turns it; a push adds to the swing's speed
    /// and the swing dies down.
    /// </summary>
    public class Oscillate : MonoBehaviour {
        private const float STIFFNESS = 20f;
        private const float DAMPING = 1f;

        public float angle = 5f;
        public float _position;
        private float _speed;
        private Vector3 _eulerAngles;

        void Awake() {
            _eulerAngles = transform.localEulerAngles;
        }

        void Update() {
            _speed -= _position * STIFFNESS * Time.deltaTime;
            _speed -= _speed * DAMPING * Time.deltaTime;
            _position += _speed * Time.deltaTime;
            Vector3 eulerAngles = _eulerAngles;
            eulerAngles.z += _position * angle;
            transform.localEulerAngles = eulerAngles;
        }

        public void incrementOscillation(float speed) {
            _speed += speed;
        }
    }
}
