/*
 * Acts as the drop target for food dragged onto the pan, with the same hover handling as
 * MicrowaveListener. When checkEvents matches the touched food, it destroys that food and starts
 * frying through kitchenPanManager. The trigger callbacks keep foodTriggering, the outline and a
 * pulsing scale up to date, and they disable the microwave's collider while food hovers here.
 * Acceptance and exit turn that collider back on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    public class PanListener : MonoBehaviour
    {
        public MH1Controller kitchenManager;
        public MicrowaveListener microwaveListener;
        public GameObject outline;
        public bool triggering;
        public bool adjust;
        /// <summary>
        /// Divides elapsed time for the pulse between scale 1 and 1.1.
        /// </summary>
        public float speedScale = 30;
        List<GameObject> foodTriggering = new List<GameObject>();
        /// <summary>
        /// Only ever holds 1 in this class, as both its initial value and the value ResetStartTime
        /// writes, so the pulse measures level time minus 1.
        /// </summary>
        float startTime = 1;

        public void ResetStartTime()
        {
            startTime = 1f;
        }

        /// <summary>
        /// Unlike the microwave version, it has no triggering flag, null guard or door check; a
        /// listed food equal to the touched object is accepted.
        /// </summary>
        public void checkEvents()
        {
            GameObject objectTouched = kitchenManager.kitchenInteractionManager.objectTouched;

            for (int i = 0; i < foodTriggering.Count; i++)
            {
                if (objectTouched == foodTriggering[i])
                {
                    outline.SetActive(false);

                    kitchenManager.kitchenInteractionManager.movingFood = false;

                    kitchenManager.kitchenInteractionManager.objectTouched = null;

                    // Sorting order and depth are read, and the object is unlisted, before Destroy
                    // is requested.
                    kitchenManager.foodConfig.sortingOrder = objectTouched.GetComponent<SpriteRenderer>().sortingOrder;
                    kitchenManager.foodConfig.depth = objectTouched.transform.localPosition.z;

                    foodTriggering.Remove(objectTouched);

                    Destroy(objectTouched);

                    kitchenManager.kitchenPanManager.GetIntroPan();

                    kitchenManager.kitchenPanManager.frying = true;

                    // Accepting food here gives the microwave its collider back, as the exit path
                    // does.
                    microwaveListener.GetComponent<Collider2D>().enabled = true;
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // Only the dragged KitchenFood counts; the door state is not checked here.
            if (collider.tag == "KitchenFood" && collider.gameObject == kitchenManager.kitchenInteractionManager.objectTouched)
            {
                microwaveListener.GetComponent<Collider2D>().enabled = false;
                outline.SetActive(true);

                foodTriggering.Add(collider.gameObject);

                float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / speedScale, 1, 1.1f);

                transform.localScale = new Vector2(scale, scale);
            }
        }

        void OnTriggerStay2D(Collider2D collider)
        {
            if (collider.tag == "KitchenFood" && collider.gameObject == kitchenManager.kitchenInteractionManager.objectTouched)
            {
                microwaveListener.GetComponent<Collider2D>().enabled = false;

                if (!foodTriggering.Contains(collider.gameObject))
                {
                    foodTriggering.Add(collider.gameObject);
                }

                outline.SetActive(true);

                float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / speedScale, 1, 1.1f);

                transform.localScale = new Vector2(scale, scale);
            }
        }

        /// <summary>
        /// Unlike enter and stay, this runs for any collider leaving, whatever its tag.
        /// </summary>
        void OnTriggerExit2D(Collider2D collider)
        {
            microwaveListener.GetComponent<Collider2D>().enabled = true;

            foodTriggering.Remove(collider.gameObject);

            outline.SetActive(false);

            transform.localScale = new Vector2(1, 1);
        }
    }
}
