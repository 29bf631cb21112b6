/*
 * Acts as the drop target for food dragged onto the microwave. While the dragged food overlaps
 * this trigger and the door is closed, it shows an outline and pulses its own scale. When
 * checkEvents finds the touched food among the overlapping items, it takes that food over for
 * cooking. The trigger callbacks fill and empty foodTriggering and raise triggering, and
 * checkEvents, called from outside, consumes that state: it freezes the food's physics, saves its
 * sorting order and depth in kitchenManager.foodConfig, clears the touched object and calls
 * GetIntroMicrowave. From then on, Update runs adjustFood each frame to pin the food in place and
 * ease its rotation and scale, while the pan's collider stays off during hovering so only one
 * target reacts.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Belsadex.Bravetor.Lessons.L5
{
    public class MicrowaveListener : MonoBehaviour
    {
        /// <summary>
        /// Supplies the touched object, the door and camera state, and the foodConfig that receives
        /// the placed food's sorting order and depth.
        /// </summary>
        public MH1Controller kitchenManager;
        /// <summary>
        /// Its collider is disabled while food hovers here and re-enabled on exit only in the
        /// noneOut or zoomOut camera states.
        /// </summary>
        public PanListener panListener;
        public GameObject outline;
        /// <summary>
        /// Food accepted by checkEvents; adjustFood does nothing while this is null.
        /// </summary>
        public GameObject foodToCook;
        /// <summary>
        /// Raised by the enter and stay callbacks and cleared on exit or on acceptance; checkEvents
        /// does nothing while it is false.
        /// </summary>
        public bool triggering;
        /// <summary>
        /// Once checkEvents sets it, adjustFood repositions foodToCook every frame; nothing in this
        /// class clears it again.
        /// </summary>
        public bool adjust;
        /// <summary>
        /// Divides elapsed time before PingPong, so a larger value slows the pulse of this object's
        /// scale.
        /// </summary>
        public float speedScale = 30;
        /// <summary>
        /// Food objects currently overlapping this trigger while being dragged.
        /// </summary>
        List<GameObject> foodTriggering = new List<GameObject>();
        /// <summary>
        /// Multiplier on elapsed time in the Lerp factor used by adjustFood.
        /// </summary>
        float adjustSpeed = 1;
        /// <summary>
        /// The value 1 acts as a "not started" marker: adjustFood replaces it with the level time
        /// on its first active frame, and ResetStartTime writes the marker back.
        /// </summary>
        float startTime = 1;
        void Update()
        {
            adjustFood();
        }

        /// <summary>
        /// Makes the next active adjustFood frame take a new start time, so its Lerp factors
        /// restart from 0.
        /// </summary>
        public void ResetStartTime()
        {
            startTime = 1f;
        }

        /// <summary>
        /// Accepts the currently touched food if it is listed as overlapping and the door is
        /// closed; it returns at once when triggering is false or nothing is touched.
        /// </summary>
        public void checkEvents()
        {
            if (triggering)
            {
                GameObject objectTouched = kitchenManager.kitchenInteractionManager.objectTouched;

                if (objectTouched == null) {
                    return;
                }

                for (int i = 0; i < foodTriggering.Count; i++)
                {
                    // Only the dragged food counts, and only while the microwave door is closed.
                    if (objectTouched == foodTriggering[i] && kitchenManager.kitchenMicrowaveManager.doorOpened == false)
                    {
                        // Setting adjust hands the food to adjustFood; clearing triggering stops
                        // later calls from accepting again until a trigger callback raises it.
                        adjust = true;
                        triggering = false;

                        outline.SetActive(false);

                        kitchenManager.kitchenInteractionManager.movingFood = false;

                        foodToCook = foodTriggering[i];

                        // The food is set upright, taken off physics simulation and stops
                        // colliding, so only adjustFood moves it from here on.
                        foodTriggering[i].transform.eulerAngles = Vector3.zero;
                        foodTriggering[i].GetComponent<Rigidbody2D>().isKinematic = true;
                        foodTriggering[i].GetComponent<Collider2D>().enabled = false;

                        // The sorting order and depth are saved before adjustFood raises the
                        // sorting order to 115.
                        kitchenManager.foodConfig.sortingOrder = foodToCook.GetComponent<SpriteRenderer>().sortingOrder;
                        kitchenManager.foodConfig.depth = foodToCook.transform.localPosition.z;

                        foodTriggering.Remove(objectTouched);

                        // With the touched object cleared, the trigger callbacks' equality checks
                        // no longer match this food.
                        kitchenManager.kitchenInteractionManager.objectTouched = null;

                        kitchenManager.kitchenMicrowaveManager.GetIntroMicrowave();
                    }
                }
            }
        }

        /// <summary>
        /// Only a KitchenFood that is the dragged object, with the door closed, starts the hover
        /// state: the pan's collider goes off, the outline comes on and the food is listed.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.tag == "KitchenFood")
            {
                if (collider.gameObject == kitchenManager.kitchenInteractionManager.objectTouched && kitchenManager.kitchenMicrowaveManager.doorOpened == false)
                {
                    panListener.GetComponent<Collider2D>().enabled = false;
                    triggering = true;
                    outline.SetActive(true);

                    foodTriggering.Add(collider.gameObject);

                    // PingPong gets elapsed time divided by speedScale, with bounds 0.271 and
                    // 0.28; e.g. startTime 1, level time 16 and speedScale 30 give an input of
                    // 0.5.
                    float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / speedScale, 0.271f, 0.28f);

                    transform.localScale = new Vector3(scale, scale, 1);
                }
            }
        }

        /// <summary>
        /// Repeats the enter checks on every physics step, so food that was already overlapping
        /// when it became the dragged object, or when the door closed, still starts the hover; the
        /// Contains check keeps the list free of duplicates.
        /// </summary>
        void OnTriggerStay2D(Collider2D collider)
        {
            if (collider.tag == "KitchenFood")
            {
                if (collider.gameObject == kitchenManager.kitchenInteractionManager.objectTouched && kitchenManager.kitchenMicrowaveManager.doorOpened == false)
                {
                    panListener.GetComponent<Collider2D>().enabled = false;
                    triggering = true;

                    if (!foodTriggering.Contains(collider.gameObject))
                    {
                        foodTriggering.Add(collider.gameObject);
                    }

                    outline.SetActive(true);

                    float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / speedScale, 0.271f, 0.28f);

                    transform.localScale = new Vector3(scale, scale, 1);
                }
            }
        }

        /// <summary>
        /// Any KitchenFood leaving clears the hover state and resets the scale to the 0.271 lower
        /// bound, whether or not it was the dragged one.
        /// </summary>
        void OnTriggerExit2D(Collider2D collider)
        {

            if (collider.tag == "KitchenFood")
            {
                // In any other camera state, the pan's collider stays disabled.
                if (kitchenManager.kitchenMicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.noneOut || kitchenManager.kitchenMicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.zoomOut)
                {
                    panListener.GetComponent<Collider2D>().enabled = true;
                }

                triggering = false;

                foodTriggering.Remove(collider.gameObject);

                outline.SetActive(false);

                transform.localScale = new Vector3(0.271f, 0.271f, 1);
            }
        }

        /// <summary>
        /// Places foodToCook at a fixed world position for the dragged food type and eases its
        /// rotation and scale toward per-type targets. The Lerp factor is (now − startTime) ×
        /// adjustSpeed × 2, so with adjustSpeed 1 it reaches 1 half a second after the first active
        /// frame, and Lerp's clamping then holds rotation and scale on their targets.
        /// </summary>
        void adjustFood()
        {
            if (!adjust)
            {
                return;
            }

            if (foodToCook == null) {
                return;
            }

            // startTime still at 1 marks the first active frame, so the factor starts at 0.
            if (startTime == 1)
            {
                startTime = Time.timeSinceLevelLoad;
            }

            // Raises the food above other sprites; checkEvents has already saved its earlier order
            // in foodConfig.
            foodToCook.GetComponent<SpriteRenderer>().sortingOrder = 115;

            // The type comes from the interaction manager's objectEnum, not from foodToCook; a
            // type with no case only gets the sorting order change.
            switch (kitchenManager.kitchenInteractionManager.objectEnum)
            {
                case MH.KitchenFood.Broccoli:
                    // Position is set outright each frame, while rotation and scale are
                    // interpolated from their current values, so only those two ease in.
                    foodToCook.transform.position = new Vector3(-7.758f, 3.417f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 0), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.523f, 0.523f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Carrot:
                    foodToCook.transform.position = new Vector3(-7.582f, 3.164f);
                    // Because checkEvents set the angles to 0, the z angle rises from 0 toward
                    // 314.67 through the values in between, e.g. about 157 at factor 0.5.
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 314.67f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.786f, 0.786f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Chicken:
                    foodToCook.transform.position = new Vector3(-7.811f, 3.149f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 314.94f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.759f, 0.759f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Fish:
                    foodToCook.transform.position = new Vector3(-7.758f, 3.071f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 1.913f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.555f, 0.555f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Meat:
                    foodToCook.transform.position = new Vector3(-7.739f, 3.385f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 0), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.636f, 0.636f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Mushroom:
                    foodToCook.transform.position = new Vector3(-7.758f, 3.417f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 0), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(1f, 1f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Pepper:
                    foodToCook.transform.position = new Vector3(-7.798f, 3.364f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 342.68f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.553f, 0.553f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Potato:
                    // The Vector2 converts to a Vector3 with z 0, the same as the two-argument
                    // Vector3 in the other cases.
                    foodToCook.transform.position = new Vector2(-7.758f, 3.199f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 49.48f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.62f, 0.62f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Shrimp:
                    foodToCook.transform.position = new Vector3(-7.788f, 3.26f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 0), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.519f, 0.519f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;

                case MH.KitchenFood.Tomato:
                    foodToCook.transform.position = new Vector3(-7.83f, 3.323f);
                    foodToCook.transform.eulerAngles = Vector3.Lerp(foodToCook.transform.eulerAngles, new Vector3(0, 0, 1.48f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    foodToCook.transform.localScale = Vector2.Lerp(foodToCook.transform.localScale, new Vector2(0.63f, 0.63f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2);
                    break;
            }
        }
    }
}
