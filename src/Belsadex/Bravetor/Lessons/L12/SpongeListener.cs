using UnityEngine;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L12
{
    /// <summary>
    /// Leaves foam bubbles where the sponge is rubbed on the character's body. Each bubble adds 0.2
    /// to distanceSoaped.
    /// </summary>
    public class SpongeListener : MonoBehaviour
    {
        public MH4Controller bathroomManager;
        public GameObject bubble, bubblesParent;
        public float distanceSoaped;

        private Vector2 bubblePosition;
        private GameObject tempBubble;
        private bool touchingBody;
        /// <summary>
        /// Holds bubbles whose child has not yet reached full size. scaleUpBubbles removes each one
        /// once it is nearly 2.5.
        /// </summary>
        private List<GameObject> bubblesToAdjust = new List<GameObject>();
        public bool triggeringBody;

        #region Initial methods
        void Start()
        {
            bubblesParent = new GameObject("Bubbles");
            Rigidbody2D rigid = bubblesParent.AddComponent<Rigidbody2D>();
            // The bubble parent gets a kinematic Rigidbody2D, so physics does not move it.
            rigid.isKinematic = true;
        }
        #endregion
        #region On collision methods
        /// <summary>
        /// triggeringBody tracks whether the sponge overlaps the body collider. Touching it also
        /// stops the idle shake hint.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (bathroomManager.characterSetup.spongeCollider == collider)
            {
                triggeringBody = true;
                GetComponent<EnhancementShake>().enabled = false;
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (bathroomManager.characterSetup.spongeCollider == collider)
            {
                triggeringBody = false;
            }
        }
        #endregion
        #region Private Methods
        void drawBubbles()
        {
            //Create a ray with the camera and the input touch point.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //Check if the player is holding the mouse button and if the sponge is above of the character body collider.
            if (Input.GetMouseButton(0))
            {
                //Raycast "catches" every physics object that is triggered and contained in the array. (Ray = Draw a line, RayCast = Check if anything is colliding with the line.)
                RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

                //If its the bubble, stop adding bubbles.
                for (int i = 0; i < hits.Length; i++)
                {
                    // A ray hitting an existing bubble stops this frame's placement, so new
                    // bubbles are not stacked on top of foam already there.
                    if (hits[i].collider.gameObject.name == "Bubble")
                    {
                        touchingBody = false;
                        return;
                    }
                    if (hits[i].collider == bathroomManager.characterSetup.spongeCollider)
                    {
                        touchingBody = true;
                        bubblePosition = hits[i].point;
                    }
                }
            }

            // Placing a bubble needs three things: the sponge overlaps the body, the pointer ray
            // hits the body, and the dragged object is the Sponge.
            if (triggeringBody && touchingBody && bathroomManager.bathroomInteractionManager.objectTouched != null)
            {
                if (bathroomManager.bathroomInteractionManager.objectTouched.name != "Sponge")
                {
                    return;
                }
                // The loop starts only when no "sponge" sound exists, so it is not restarted on
                // every frame.
                if (AudioEngine.GetSound("sponge") == null)
                {
                    AudioEngine.Sound("Game/10B", "sponge", ".wav").Loop(true).Play(false);
                }
                tempBubble = Instantiate(bubble);
                tempBubble.gameObject.name = "Bubble";
                tempBubble.transform.parent = bubblesParent.transform;
                // Each frame spent scrubbing adds one bubble and 0.2 units, so 10 frames add 2.0.
                distanceSoaped += 0.2f;

                tempBubble.transform.position = new Vector2(bubblePosition.x, bubblePosition.y);
                tempBubble.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));

                //Fix bubbles scale
                bubblesToAdjust.Add(tempBubble.transform.GetChild(0).gameObject);
            }

            //Stop the foam bubbles after the player stops pressing the mouse button.
            if (Input.GetMouseButtonUp(0))
            {
                // Releasing the button clears touchingBody and stops the loop. It must be pressed
                // and the body hit again before more bubbles appear.
                touchingBody = false;
                AudioEngine.StopSound("sponge");
            }
        }

        void scaleUpBubbles()
        {
            //Smoothly increase the bubbles when they're instantiated.
            for (int i = 0; i < bubblesToAdjust.Count; i++)
            {
                bubblesToAdjust[i].transform.localScale = Vector2.Lerp(bubblesToAdjust[i].transform.localScale, new Vector2(2.5f, 2.5f), Time.deltaTime * 4f);
                // The lerp never reaches 2.5 exactly, so 2.45 is the stop point. Example: growing
                // from 0 at 4 times deltaTime takes roughly a second at 60 fps.
                if (bubblesToAdjust[i].transform.localScale.x > 2.45f)
                {
                    // Removing while looping forward skips the next element this frame; it is
                    // picked up on the next frame.
                    bubblesToAdjust.RemoveAt(i);
                }
            }
        }
        #endregion
        #region HEL methods
        /// <summary>
        /// drawBubbles runs before scaleUpBubbles, so a new bubble starts growing in the same frame
        /// it is created.
        /// </summary>
        void Update()
        {
            drawBubbles();
            scaleUpBubbles();
        }
        #endregion
    }
}
