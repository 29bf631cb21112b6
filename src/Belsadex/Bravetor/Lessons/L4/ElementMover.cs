/*
 * Lets the player drag a 2D body with the pointer. On a press it casts against raycastLayer at the
 * pointer's world point, picks the hit whose collider's parent has the lowest z, makes that
 * parent's Rigidbody2D kinematic and moves the parent under the pointer every frame. While
 * dragging it keeps a smoothed pointer velocity in force. When the touch count stops being exactly
 * one, it restores physics, zeroes the body's motion and throws it with seven times that velocity.
 * It sends takeElement on pickup and dropElement on release to this GameObject.
 */
using Belsadex.Bravetor.Model;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L4 {

    public class ElementMover : MonoBehaviour {

        //--------------------------------------
        // CONSTS
        //--------------------------------------

        private const float RAYCAST_MAX_DISTANCE = 999f;

        private static Vector3 RAYCAST_DIRECTION = new Vector3(0f, 0f, 1f);
        //--------------------------------------
        // PUBLIC MEMBERS
        //--------------------------------------

        //solo los objetos en elementLayer son detectados
        public LayerMask raycastLayer;

        /// <summary>
        /// Parent transform of the dragged collider; null while nothing is held, which makes Update
        /// look for a pickup instead of dragging.
        /// </summary>
        public Transform elementTaken;

        public Rigidbody2D elementTakenRigidbody;

        /// <summary>
        /// Smoothed pointer velocity in world units per second, used as the throw on release.
        /// </summary>
        Vector2 force;
        Vector2 _lastPosition;
        /// <summary>
        /// Only z is set; reapplied every drag frame so the held body keeps a fixed rotation.
        /// </summary>
        Vector3 _eulerAngle;

        /// <summary>
        /// True until the first drag frame after a pickup, so that frame's velocity sample is zero
        /// instead of a jump measured from _lastPosition.
        /// </summary>
        bool firstTime;

        //--------------------------------------
        // PRIVATE METHODS
        //--------------------------------------

        // Use this for initialization
        private void Awake() {
            firstTime = true;
            _eulerAngle = Vector3.zero;
        }

        // Update is called once per frame
        private void Update() {

            // While the game is paused nothing can be picked up or moved.
            if(Time.timeScale == 0f) {
                return;
            }

            if(elementTaken == null) {
                checkTakeElements();
            } else {
                moveElement();
            }
        }

        void moveElement(){

            // Releases on zero touches (finger lifted) and also when a second finger lands.
            if(Input.touchCount != 1) {

                elementTakenRigidbody.isKinematic = false;

                //fix
                elementTakenRigidbody.velocity = Vector2.zero;
                elementTakenRigidbody.angularVelocity = 0f;
                // Example: a smoothed force of (2, 0) becomes AddForce((14, 0)).
                elementTakenRigidbody.AddForce(force * 7f);

                SendMessage("dropElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);
                // Clearing the reference hands control back to checkTakeElements on the next
                // frame; firstTime is re-armed for the next drag.
                elementTaken = null;
                firstTime = true;
                return;
            }

            Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

            // Keeps the body's own depth instead of the camera-derived z of the converted point.
            mousePos.z = elementTaken.position.z;
            elementTaken.position = mousePos;

            Vector2 newForce = (firstTime) ? Vector2.zero : (Vector2)mousePos - _lastPosition;
            newForce /= Time.deltaTime;

            // A component that is zero or has just changed sign takes the new value at once;
            // otherwise it blends with weight deltaTime*20, capped at 1. At 60 fps the weight is
            // about 0.33, so force.x = 0.33*new + 0.67*old; at 20 fps or slower the new value
            // replaces the old.
            if(force.x == 0 || force.x * newForce.x < 0) {
                force.x = newForce.x;
            } else {
                float time = Time.deltaTime * 20f;

                if( time > 1f ){
                    time = 1f;
                }

                force.x = newForce.x * time + force.x * (1f - time);
            }

            // Same smoothing rule as for x.
            if(force.y == 0 || force.y * newForce.y < 0) {
                force.y = newForce.y;
            } else {
                float time = Time.deltaTime * 20f;

                if( time > 1f ){
                    time = 1f;
                }

                force.y = newForce.y * time + force.y * (1f - time);
            }

            _lastPosition = mousePos;

            elementTaken.eulerAngles = _eulerAngle;

            firstTime = false;
        }

        void checkTakeElements(){

            //comprobamos si han cogido o tocado algo
            if(!Input.GetMouseButtonDown(0)) {
                return;
            }

            Vector3 mousePos = Camera.main.ScreenToWorldPoint ( Input.mousePosition);

           
            RaycastHit2D[] hits = Physics2D.RaycastAll(mousePos, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, raycastLayer);

            if(hits == null || hits.Length == 0) {
                return;
            }

            // With several hits, the one whose parent has the smallest z wins; on ties the earlier
            // hit stays chosen.
            RaycastHit2D elementTakenHit = hits[0];
            if(hits.Length > 1) {
                float takenZ = float.PositiveInfinity;
                foreach(RaycastHit2D hit in hits) {
                    Transform parent = hit.collider.transform.parent;
                    float parentZ = parent.position.z;

                    if(parentZ < takenZ) {
                        takenZ = parentZ;
                        elementTakenHit = hit;
                    }
                }
            }

            // A parent without a Rigidbody2D is not taken and elementTaken stays null.
            elementTakenRigidbody = elementTakenHit.collider.transform.parent.GetComponent<Rigidbody2D>();
            if(elementTakenRigidbody == null) {
                return;
            }

            elementTaken = elementTakenHit.collider.transform.parent;

            // Starts the drag at the body's current angle so it doesn't snap.
            _eulerAngle.z = elementTaken.eulerAngles.z;
            force = Vector2.zero;
            _lastPosition = elementTaken.position;

            SendMessage("takeElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);


            // Kinematic so gravity and collisions don't fight the position set by the pointer.
            elementTaken.GetComponent<Rigidbody2D>().isKinematic = true;
        }

        public void setAngle(float angle) {
            _eulerAngle.z = angle;
        }

        /// <summary>
        /// Reads elementTaken.position, so it needs a body to be held.
        /// </summary>
        public void restart() {
            _eulerAngle = Vector3.zero;

            force = Vector2.zero;
            _lastPosition = elementTaken.position;
        }
    }
}
