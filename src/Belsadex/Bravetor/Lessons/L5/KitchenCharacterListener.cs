/*
 * Makes the character react to food dropped on it. Trigger callbacks keep the overlapping object,
 * and checkFood, run on mouse release, compares it with the controller's wanted food. A match is
 * queued so adjustFood pulls it into the mouth, shrinks and destroys it, then picks Eat or
 * Disgusting from its tag and the cook type; a mismatch plays Nono. Awake registers this listener
 * with the character manager before Start hands over the parent object and calls Init, so an
 * object named Manager with an MH1Controller must exist.
 */
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    public class KitchenCharacterListener : MonoBehaviour
    {
        //ENGLISH COMMENTS
        /// <summary>
        /// Reference to the KitchenManager
        /// </summary>
        public MH1Controller kitchenManager;

        /// <summary>
        /// Animator component of the character
        /// </summary>
        public Animator animator;
        
        /// <summary>
        /// Object that is triggering with the character
        /// </summary>
        public GameObject objectTriggering;

        /// <summary>
        /// List of Objects touched
        /// </summary>
        List<GameObject> objectsToAdjust = new List<GameObject>();

        /// <summary>
        /// Tag of the food triggered
        /// </summary>
        private string tagObject;

        /// <summary>
        /// Time since level is loaded
        /// </summary>
        private float startTime;

        private void Awake()
        {
            kitchenManager =  GameObject.Find("Manager").GetComponent<MH1Controller>();
            kitchenManager.kitchenCharacterManager.characterListener = this;
        }

        private void Start()
        {
            animator = transform.GetComponentInParent<Animator>();
            kitchenManager.kitchenCharacterManager.animal = transform.parent.gameObject;
            kitchenManager.kitchenCharacterManager.Init();
        }

        private void Update()
        {
            adjustFood();
            handleAnimation();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Enter and Stay both overwrite the field, so with several overlaps the last callback
            // wins, and Exit clears it even if another collider still overlaps.
            objectTriggering = collider.gameObject;
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            objectTriggering = collider.gameObject;
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            objectTriggering = null;
        }

        /// <summary>
        /// Method that checks if the object interacting with kid is the correct or incorrect
        /// </summary>
        public void checkFood()
        {
            // Called from the interaction manager's mouse-up handling before it clears
            // objectTouched, so the equality checks below still see the dragged object.
            if (Input.GetMouseButtonUp(0) && objectTriggering != null)
            {
                if (kitchenManager.wantedFood.ToString() == objectTriggering.name && kitchenManager.kitchenInteractionManager.objectTouched == objectTriggering)
                {
                    kitchenManager.kitchenCharacterManager.foodTriggeredName = objectTriggering.gameObject.name;

                    // startTime is shared by every queued item, so queuing a new food restarts the
                    // shrink timing of all of them.
                    startTime = Time.timeSinceLevelLoad;
                    objectsToAdjust.Add(objectTriggering);
                    StartCoroutine(kitchenManager.Correct());
                }

                if (kitchenManager.wantedFood.ToString() != objectTriggering.name && kitchenManager.kitchenInteractionManager.objectTouched == objectTriggering)
                {
                    // Skipping while a Nono-tagged state plays keeps repeated drops from
                    // retriggering it and from calling Incorrect again.
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Nono"))
                    {
                        animator.SetTrigger("Nono");
                        kitchenManager.Incorrect();
                    }
                }
            }
        }

        private void handleAnimation()
        {
            // Releasing over nothing closes the mouth, except while a Disgusting-tagged state
            // plays.
            if (Input.GetMouseButtonUp(0) && objectTriggering == null)
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Disgusting"))
                {
                    kitchenManager.kitchenCharacterManager.CloseMouth();
                }
            }
        }

        /// <summary>
        /// Method that enables the next animation depending on the type of food
        /// </summary>
        private void doAnimation()
        {
            if (tagObject == "KitchenFoodCooked" || tagObject == "KitchenFoodFried" || tagObject == "KitchenFood")
            {
                if (kitchenManager.kitchenCharacterManager.markerLeft <= 1)
                {
                    animator.SetBool("Finish", true);
                }
            }
            // Cook type and tag pick the trigger: Grilled with KitchenFoodCooked or Fried with
            // KitchenFoodFried plays Eat, while the crossed pairs or raw KitchenFood play
            // Disgusting; for example Fried with KitchenFoodCooked gives Disgusting. With
            // markerLeft at 1 or less, Finish is set as well.
            if (kitchenManager.cookType == CookType.Grilled && tagObject == "KitchenFoodCooked")
            {
                animator.SetTrigger("Eat");
            }

            if (kitchenManager.cookType == CookType.Fried && tagObject == "KitchenFoodFried")
            {
                animator.SetTrigger("Eat");
            }

            if (kitchenManager.cookType == CookType.Grilled && tagObject == "KitchenFoodFried")
            {
                animator.SetTrigger("Disgusting");
            }

            if (kitchenManager.cookType == CookType.Fried && tagObject == "KitchenFoodCooked")
            {
                animator.SetTrigger("Disgusting");
            }

            if (tagObject == "KitchenFood")
            {
                animator.SetTrigger("Disgusting");
            }
        }

        /// <summary>
        /// Method that triggers the adjust to the character's mouth
        /// </summary>
        private void adjustFood()
        {
            // Each item moves and shrinks toward this transform with t = (time since startTime) /
            // 2; because Lerp starts from the current value every frame it closes in faster than
            // linearly, e.g. after one second t = 0.5 removes half the remaining gap.
            for (int i = 0; i < objectsToAdjust.Count; i++)
            {
                if (objectsToAdjust[i] == null)
                {
                    // A destroyed entry is removed and the rest of the list waits until the next
                    // frame.
                    objectsToAdjust.RemoveAt(i);
                    return;
                }

                objectsToAdjust[i].GetComponent<Rigidbody2D>().isKinematic = true;

                objectsToAdjust[i].gameObject.transform.position = Vector2.Lerp(objectsToAdjust[i].gameObject.transform.position, transform.position, (Time.timeSinceLevelLoad - startTime) / 2);
                objectsToAdjust[i].gameObject.transform.localScale = Vector3.Lerp(objectsToAdjust[i].gameObject.transform.localScale, Vector3.zero, (Time.timeSinceLevelLoad - startTime) / 2);
                if (objectsToAdjust[i].gameObject.transform.localScale.x <= 0.05f)
                {
                    // Destroy is deferred to the end of the frame, so the reference is still valid
                    // for the Remove below. After removal the next item shifts into index i and is
                    // handled next frame.
                    tagObject = objectsToAdjust[i].tag;
                    Destroy(objectsToAdjust[i]);
                    doAnimation();
                    objectsToAdjust.Remove(objectsToAdjust[i]);
                }
            }

        }
    }
}
