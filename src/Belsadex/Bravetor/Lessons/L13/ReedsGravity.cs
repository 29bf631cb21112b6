/*
 * Pushes every listed Rigidbody2D with a constant force on each physics step, in edit mode as well
 * as play mode.
 */
namespace Belsadex.Bravetor.Lessons.L13 {
    using UnityEngine;

    [ExecuteInEditMode]
    public class ReedsGravity : MonoBehaviour {
        public Vector2 gravity;

        public Rigidbody2D[] list;

        private void FixedUpdate() {
            if (this.gravity == Vector2.zero) {
                return;
            }

            foreach (Rigidbody2D rb in this.list) {
                // Scaling by mass gives every body the same acceleration, whatever it weighs.
                rb.AddForce(this.gravity * rb.mass);
            }
        }
    }
}
