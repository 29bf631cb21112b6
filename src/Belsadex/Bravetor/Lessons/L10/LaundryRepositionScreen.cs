/*
 * Places the washing machine and furniture relative to the left screen edge, then recalculates
 * colliders for the new positions.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
    public class LaundryRepositionScreen : MonoBehaviour
    {
        public GameObject washingMachine;
        public GameObject furniture;
        public AdjustCollider adjustCollider;

        void Start()
        {
            // Screen x 0 gives the left edge at mid-height; the positions are assigned from
            // Vector2 values, so z becomes 0.
            Vector3 screenCenter = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0));
            washingMachine.transform.position = new Vector2(screenCenter.x + 2.88f, washingMachine.transform.position.y);
            furniture.transform.position = new Vector2(washingMachine.transform.position.x + 10.3f, furniture.transform.position.y);
            adjustCollider.AdjustColliders();
        }
    }
}
