/*
 * Makes a bag draggable and lets it hang on a free holder. A press makes the body kinematic,
 * raises its sorting order and clears its rotation; Update then moves it to the pointer. On
 * release, physics and the original order are restored so the bag falls. When the bag is not held
 * and rests in a trigger named "holderN" with an unused index, it snaps to that holder, is locked
 * in place, reports PlaceBag and disables itself. Every collision plays the drop sound.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class Bag : MonoBehaviour
    {
        private MF2Controller _controller;
        private bool _grabbed;
        /// <summary>
        /// The initializer is overwritten in Awake by the child renderer's actual order.
        /// </summary>
        private int _initialSortingLayer = 6;

        public float bagVerticalOffsetWhenHanged;
        public int sortingLayerWhenGrabbed = 16;

        #region Unity Lifecycle

        void Awake()
        {
            _controller = FindObjectOfType<MF2Controller>();
            _grabbed = false;

            _initialSortingLayer = gameObject.GetComponentInChildren<Renderer>().sortingOrder;
        }

        void Update()
        {
            // This runs on any release, even when the bag is not held, so a falling bag also has
            // its velocity zeroed.
            if (Input.GetMouseButtonUp(0))
            {
                _grabbed = false;
                gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                // Clearing velocity makes the bag drop from rest instead of keeping any motion it
                // had.
                gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                gameObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = _initialSortingLayer;
            }
            else if (_grabbed)
            {
                Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                gameObject.transform.position = new Vector3(mouse.x, mouse.y, gameObject.transform.position.z);
            }
        }
        #endregion

        void buttonDown()
        {
            if (!enabled)
                return;

            _grabbed = true;
            gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            gameObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = sortingLayerWhenGrabbed;

            // The bag is made upright while it is carried.
            gameObject.transform.rotation = Quaternion.identity;
        }

        void OnTriggerStay2D(Collider2D other)
        {
            // A holder is only taken after release, so moving over a holder while dragging does
            // not hang the bag.
            if (_grabbed)
                return;

            if (other.name.Contains("holder"))
            {
                // Any collider whose name contains "holder" is parsed, e.g. "holder2" gives index
                // 2; a suffix that is not a number makes int.Parse throw.
                int holderIndex = int.Parse(other.name.Replace("holder", string.Empty));
                if (!_controller.holdersUsed[holderIndex])
                {
                    // Y comes straight from bagVerticalOffsetWhenHanged as a world value; only x
                    // and z follow the holder.
                    gameObject.transform.position = new Vector3(other.transform.position.x, bagVerticalOffsetWhenHanged, other.transform.position.z);
                    gameObject.transform.eulerAngles = Vector3.zero;

                    gameObject.GetComponent<Collider2D>().enabled = false;
                    gameObject.GetComponentInChildren<BouncingButton>().enabled = false;
                    gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
                    // The holder's parent must have a Renderer. An order of 5 there puts the bag
                    // at 6, just above it.
                    gameObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = other.transform.parent.GetComponent<Renderer>().sortingOrder + 1;
                    other.gameObject.GetComponent<BouncingButton>().enabled = false;

                    _controller.PlaceBag(holderIndex);
                    // The collider was disabled above, so no further triggers arrive. Disabling
                    // stops Update, and buttonDown returns early.
                    enabled = false;
                }
            }
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            UtilSound.PlaySoundID("Game/drop", "drop", ".aif", 0.8f);
        }
    }
}
