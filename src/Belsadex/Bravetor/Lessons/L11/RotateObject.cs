/*
 * Turns the object about its local z axis by rotationVelocity degrees per second, continuing from
 * the local angles it had at Awake.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
    public class RotateObject : MonoBehaviour
    {
        [SerializeField]
        private float rotationVelocity;

        private Vector3 rotation;

        private void Awake()
        {
            rotation = transform.localEulerAngles;
        }

        private void Update()
        {
            rotation.z += Time.deltaTime * rotationVelocity;
            transform.localEulerAngles = rotation;
        }
    }
}
