/*
 * Makes a book draggable and lets it be shelved on the one shelf object set in bookShelve.
 * Dragging works the same way as for the bag: kinematic and raised while held, physics and
 * original order restored on release. While the book overlaps the shelf, its sprite shows
 * bookPlacedSprite, and leaving the shelf restores the stored original sprite. Once the book rests
 * on the shelf and is not held, it is parented there, locked, reports PlaceBook and disables
 * itself.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class Book : MonoBehaviour
    {
        private MF2Controller _controller;
        private bool _grabbed;
        /// <summary>
        /// Stored in Awake so OnTriggerExit2D can undo the preview sprite.
        /// </summary>
        private Sprite _bookOriginalSprite;
        private int _initialSortingLayer = 6;

        public Sprite bookPlacedSprite;
        public GameObject bookShelve;
        public Vector3 positionWhenInShelve;
        public int sortingLayerWhenGrabbed = 16;

        #region Unity Lifecycle

        void Awake()
        {
            _controller = FindObjectOfType<MF2Controller>();
            _grabbed = false;

            _initialSortingLayer = gameObject.GetComponentInChildren<Renderer>().sortingOrder;
            _bookOriginalSprite = gameObject.GetComponentInChildren<SpriteRenderer>().sprite;
        }

        void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                _grabbed = false;
                gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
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

            gameObject.transform.rotation = Quaternion.identity;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject == bookShelve)
            {
                // This preview also applies while the book is being dragged, since it does not
                // check whether the book is held.
                gameObject.GetComponentInChildren<SpriteRenderer>().sprite = bookPlacedSprite;
            }
        }
        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject == bookShelve)
            {
                gameObject.GetComponentInChildren<SpriteRenderer>().sprite = _bookOriginalSprite;
            }
        }

        void OnTriggerStay2D(Collider2D other)
        {
            // Placement only happens after release, so the sprite preview is all a held book gets.
            if (_grabbed)
                return;

            if (other.gameObject == bookShelve)
            {
                // Because the book is parented first, positionWhenInShelve is a local offset from
                // the shelf.
                gameObject.transform.SetParent(bookShelve.transform);
                gameObject.transform.localPosition = positionWhenInShelve;

                gameObject.GetComponent<Collider2D>().enabled = false;
                gameObject.GetComponentInChildren<BouncingButton>().enabled = false;
                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
                // The book takes the shelf's own order, e.g. 8 gives 8, not one above it as the
                // bag does with its holder.
                gameObject.GetComponentInChildren<Renderer>().sortingOrder = other.GetComponent<Renderer>().sortingOrder;
                // Sets the placed sprite whether or not OnTriggerEnter2D ran for this contact.
                gameObject.GetComponentInChildren<SpriteRenderer>().sprite = bookPlacedSprite;

                _controller.PlaceBook();
                enabled = false;
            }
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            // Every collision plays this sound, including drops onto the floor after release.
            UtilSound.PlaySoundID("Game/drop", "drop", ".aif", 0.8f);
        }
    }
}
