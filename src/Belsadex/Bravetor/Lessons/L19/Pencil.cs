/*
 * Lets the player drag a pencil with the mouse. When it is released while overlapping the pencil
 * box, the pencil snaps into the box at a fixed pose, disables its own interaction and calls
 * MF2Controller.PlacePencil once.
 */
using DG.Tweening;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class Pencil : MonoBehaviour
    {
        private MF2Controller _controller;

        /// <summary>
        /// Replaced in Awake by the child renderer's sorting order and restored on mouse release.
        /// </summary>
        private int _initialSortingLayer = 6;

        private bool _grabbed;

        public GameObject pencilBox;

        public Vector3 positionWhenInBox;

        public Vector3 rotationWhenInBox;

        /// <summary>
        /// Sorting order while dragged, so the pencil draws above the scene.
        /// </summary>
        public int sortingLayerWhenGrabbed = 16;
        // Use this for initialization
        void Awake()
        {
            _controller = FindObjectOfType<MF2Controller>();

            _grabbed = false;

            _initialSortingLayer = gameObject.GetComponentInChildren<Renderer>().sortingOrder;
        }

        // Update is called once per frame
        void Update()
        {

            // Any mouse release drops the pencil. Physics resumes with zero velocity so it falls
            // from rest.
            if (Input.GetMouseButtonUp(0))
            {

                _grabbed = false;

                gameObject.GetComponent<Rigidbody2D>().isKinematic = false;

                gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                gameObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = _initialSortingLayer;
            }
            else
            {
                if (_grabbed)
                {

                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    // Keeps the pencil's own z so dragging does not change its depth.
                    gameObject.transform.position = new Vector3(mousePos.x, mousePos.y, gameObject.transform.position.z);
                }
            }
        }

        /// <summary>
        /// Starts a grab unless the script is disabled. The pencil is held upright and kinematic so
        /// physics does not fight the drag.
        /// </summary>
        void buttonDown()
        {

            if (!enabled)
            {
                return;
            }

            _grabbed = true;

            gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

            gameObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = sortingLayerWhenGrabbed;

            gameObject.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Tilts toward the box pose while overlapping the box, and back upright on exit.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject == pencilBox)
            {

                gameObject.transform.DORotate(rotationWhenInBox, 0.2f).SetEase(Ease.Linear);
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject == pencilBox)
            {

                gameObject.transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);
            }
        }

        /// <summary>
        /// Places the pencil only once it is released inside the box trigger; while it is held, the
        /// overlap is ignored.
        /// </summary>
        void OnTriggerStay2D(Collider2D other)
        {
            if (_grabbed)
            {
                return;
            }

            if (other.gameObject == pencilBox)
            {


                gameObject.transform.SetParent(pencilBox.transform);

                gameObject.transform.localPosition = positionWhenInBox;

                gameObject.transform.eulerAngles = rotationWhenInBox;

                gameObject.GetComponent<Collider2D>().enabled = false;

                gameObject.GetComponentInChildren<BouncingButton>().enabled = false;

                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

                // One below the box's order, so the pencil draws behind the box.
                gameObject.GetComponentInChildren<Renderer>().sortingOrder = other.GetComponent<Renderer>().sortingOrder - 1;

                _controller.PlacePencil();

                // Disabling stops Update and makes buttonDown ignore later presses, so PlacePencil
                // is called only once for each pencil.
                enabled = false;
            }
        }

        /// <summary>
        /// Plays the drop sound on every physical collision, whatever the other object is.
        /// </summary>
        void OnCollisionEnter2D(Collision2D coll)
        {

            UtilSound.PlaySoundID("Game/drop", "drop", ".aif", 0.8f);
        }
    }
}
