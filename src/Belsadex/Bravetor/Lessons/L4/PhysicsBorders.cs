/*
 * Places the left and right border objects just outside the visible area, at x =
 * ±(orthographicSize * Common.ASPECT_RATIO + 0.5). Both take the left border's y and z; e.g. size
 * 5 and ratio 1.5 give ±8. The component then removes itself.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L4
{
    public class PhysicsBorders : MonoBehaviour
    {
        public Transform left;
        public Transform right;
             
        void Awake()
        {
            Vector3 position = this.left.position;
            position.x = Camera.main.orthographicSize * Common.ASPECT_RATIO + 0.5f;
            this.right.position = position;

            position.x *= -1.0f;
            this.left.position = position;

            Destroy(this);
        }
    }
}
