/*
 * Turns mouse input into kitchen interactions. Each Update casts a 2D ray under the cursor unless
 * it is over UI; a press on a tagged object is dispatched by checkCollider to the fridge, pan,
 * microwave or character, and holding on food makes it objectTouched, which FixedUpdate drags with
 * a spring force. On release the pan, microwave and character listeners check the drop while
 * objectTouched is still set, and only then is it cleared. Food switches between a frictionless
 * material while dragged and a normal one otherwise.
 */
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Belsadex.Bravetor.Lessons.L5
{
    public class KitchenInteractionManager : MonoBehaviour
    {
        //ENGLISH COMMENTS
        /// <summary>
        /// Reference to the KitchenManager (GameObject)
        /// </summary>
        public MH1Controller kitchenManager;

        /// <summary>
        /// Object that confirms if the object is moving
        /// </summary>
        public bool movingFood;

        /// <summary>
        /// Object instance (enum) for comparing in the KitchenCharacterListener
        /// </summary>
        public Belsadex.Bravetor.Lessons.MH.KitchenFood objectEnum;
        public GameObject objectTouched;
        public GameObject lastObjectTouched;

        /// <summary>
        /// RayCast instance
        /// </summary>
        private RaycastHit2D hit;

        /// <summary>
        /// Vector2 instance
        /// </summary>
        private Vector2 offset;

        /// <summary>
        /// PhysicsMaterials instance
        /// </summary>
        private PhysicsMaterial2D frictionless;
        /// <summary>
        /// Both materials are created in Start; GetPhysicsMaterial returns null for them until
        /// then.
        /// </summary>
        private PhysicsMaterial2D normal;

        /// <summary>
        /// Variables for speed and damping
        /// </summary>
        public float speed = 2;
        /// <summary>
        /// Spring and damping gains for moveFood, each multiplied by 100 there.
        /// </summary>
        public float damping = 1;

        /// <summary>
        /// Blocks only new drags in shootRaycast; moveFood itself does not check it.
        /// </summary>
        public bool canMove = true;

        private void Start()
        {
            frictionless = new PhysicsMaterial2D("Frictionless");
            frictionless.friction = 0;
            frictionless.bounciness = 0;

            normal = new PhysicsMaterial2D("Normal");
            normal.friction = .5f;
            normal.bounciness = .2f;
        }

        private void Update()
        {
            // Input is read in Update, where press and release frames are reported, while force is
            // applied in FixedUpdate with the physics step.
            shootRaycast();
            mouseUp();
        }

        private void FixedUpdate()
        {
            moveFood();
        }

        /// <summary>
        /// Method that returns a physics material depending on the passed name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PhysicsMaterial2D GetPhysicsMaterial(string name)
        {
            // Accepts only the lowercase or capitalised name; any other spelling returns null.
            if (name == "frictionless" || name == "Frictionless")
                return frictionless;
            if (name == "normal" || name == "Normal")
                return normal;
            return null;
        }

        /// <summary>
        /// Method that activates a 2dRaycast which provides interaction with all the objects of the kitchen, if the object that manages the Raycast hits with something, it redirects to the "checkCollider" method
        /// </summary>
        private void shootRaycast()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // With the pointer over a UI element the ray work ends for this frame, so presses over
            // UI never reach checkCollider or checkFood.
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            hit = Physics2D.Raycast(ray.origin, ray.direction);
          
            if (hit.collider != null)
            {
                // While something is already dragged, new hits are ignored, so a press cannot
                // switch objects mid-drag.
                if (objectTouched != null)
                    return;
                if (Input.GetMouseButtonDown(0))
                {
                    // The hit object's position minus the hit point in world space.
                    // moveFood adds it so the food keeps its grab point.
                    offset = (Vector2) hit.collider.gameObject.transform.position - hit.point;
                    checkCollider(hit.collider.gameObject);
                }

                // GetMouseButton is also true on the press frame, so a press on food both runs
                // checkCollider and starts the drag in the same frame.
                if (Input.GetMouseButton(0))
                {
                    if (!canMove)
                        return;
                    offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
                    checkFood(hit.collider.gameObject);
                }
            }
        }

        private void mouseUp()
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (objectTouched == null)
                    return;

                // Only food objects get the release handling; anything else is just dropped.
                if (objectTouched.tag == "KitchenFood" || objectTouched.tag == "KitchenFoodCooked" || objectTouched.tag == "KitchenFoodFried")
                {
                    objectTouched.GetComponent<Collider2D>().sharedMaterial = normal;

                    // Stops the sound whose ID is the controller's animal value when the wanted
                    // food is released.
                    if (objectTouched.name == kitchenManager.wantedFood.ToString())
                        UtilSound.StopSoundID(kitchenManager.animal.ToString());

                    // All three checks run before objectTouched is cleared; the character's
                    // checkFood compares against objectTouched, so clearing first would make every
                    // drop fail to match.
                    kitchenManager.kitchenPanManager.panListener.checkEvents();
                    kitchenManager.kitchenMicrowaveManager.microwaveListener.checkEvents();
                    kitchenManager.kitchenCharacterManager.characterListener.checkFood();
                    objectTouched = null;
                }
                else
                    objectTouched = null;

                movingFood = false;
            }
        }

        /// <summary>
        /// Method that checks with which collider the Raycast hits
        /// </summary>
        /// <param name="hittedGameObject"></param>
        private void checkCollider(GameObject hittedGameObject)
        {
            // Checks are independent ifs, not else-if, so one tag can trigger several: KitchenFood
            // records lastObjectTouched and, when the microwave holds food to cook, also enables
            // food interaction there.
            if (hittedGameObject.tag == "KitchenFood" || hittedGameObject.tag == "KitchenFoodCooked" || hittedGameObject.tag == "KitchenFoodFried")
            {
                lastObjectTouched = hittedGameObject;
            }

            if (hittedGameObject.tag == "KitchenFridgeDoor")
            {
                kitchenManager.kitchenFridgeManager.CheckDoor();
            }

            if (hittedGameObject.tag == "KitchenPan")
            {
                kitchenManager.kitchenPanManager.GetIntroPanNoFood();
            }

            if (hittedGameObject.tag == "KitchenMicrowave")
            {
                kitchenManager.kitchenMicrowaveManager.GetIntroMicrowaveNoFood();
            }

            if (hittedGameObject.tag == "KitchenFridgeFood")
            {
                // hit.point becomes the spawn position, and the fridge manager makes the spawned
                // food objectTouched at once.
                kitchenManager.kitchenFridgeManager.DisableFood(hittedGameObject, hit.point);
            }

            if (hittedGameObject.tag == "KitchenFood" && kitchenManager.kitchenMicrowaveManager.microwaveListener.foodToCook != null)
            {
                kitchenManager.kitchenMicrowaveManager.EnableFoodInteraction();
            }

            if (hittedGameObject.tag == "KitchenFoodCooked")
            {
                kitchenManager.kitchenMicrowaveManager.EnableFoodInteraction();
            }

            if (hittedGameObject.tag == "CharacterInteraction")
            {
                // Skipped while an Interaction-tagged state plays so a repeated click does not
                // queue another trigger.
                if (!kitchenManager.kitchenCharacterManager.animator.GetCurrentAnimatorStateInfo(0).IsTag("Interaction"))
                {
                    kitchenManager.kitchenCharacterManager.animator.SetTrigger("Interaction");
                }
            }

            if (hittedGameObject.tag == "CharacterInteraction2")
            {
                // Plays a voice clip chosen by the controller's gender; any other gender value
                // plays nothing.
                switch (kitchenManager.gender)
                {
                    case Gender.Female:
                        UtilSound.PlayVoice("15", 98, ".wav");
                        break;
                    case Gender.Male:
                        UtilSound.PlayVoice("16", 98, ".wav");
                        break;
                }
            }
            if (hittedGameObject.tag == "KitchenOnButton")
            {
                // Branches are tried in order: start the microwave if it is idle and the camera
                // state is noneIn or fromPanToMicrowave, otherwise end cooking with or without
                // food, otherwise end frying. For example an idle microwave with the camera in
                // another state while the pan is frying gives FinishFry.
                if (!kitchenManager.kitchenMicrowaveManager.cooking && (kitchenManager.kitchenMicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.noneIn || kitchenManager.kitchenMicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.fromPanToMicrowave))
                {
                    kitchenManager.kitchenMicrowaveManager.powerMicrowave();
                }
                else if (kitchenManager.kitchenMicrowaveManager.cooking && kitchenManager.kitchenMicrowaveManager.microwaveListener.foodToCook != null)
                {
                    StartCoroutine(kitchenManager.kitchenMicrowaveManager.finishCook());
                }
                else if (kitchenManager.kitchenMicrowaveManager.cooking && kitchenManager.kitchenMicrowaveManager.microwaveListener.foodToCook == null)
                {
                    StartCoroutine(kitchenManager.kitchenMicrowaveManager.finishNoFood());
                }
                else if (kitchenManager.kitchenPanManager.frying)
                {
                    StartCoroutine(kitchenManager.kitchenPanManager.FinishFry());
                }
            }
        }

        /// <summary>
        /// Method that enables the user to touch the food and move it
        /// </summary>
        public void EnableInteraction()
        {
            canMove = true;
        }

        public void DisableInteraction()
        {
            // Also drops any current drag, so moveFood stops pushing the object on the next
            // physics step.
            canMove = false;
            if (objectTouched)
                objectTouched = null;
        }

        /// <summary>
        /// Method for checking  the food type respcting the Raycast from the mouse
        /// </summary>
        /// <param name="hittedGameObject"></param>
        public void checkFood(GameObject hittedGameObject)
        {
            if (hittedGameObject.tag == "KitchenFood" || hittedGameObject.tag == "KitchenFoodCooked" || hittedGameObject.tag == "KitchenFoodFried")
            {
                // Only starts a drag when none is active; the first food held is kept until
                // release.
                if (objectTouched == null)
                {
                    objectTouched = hittedGameObject;
                    lastObjectTouched = hittedGameObject;
                    // Enum.Parse is case-sensitive here and throws ArgumentException if the name
                    // is not a KitchenFood member, so food objects must be named exactly after
                    // one.
                    objectEnum = (Belsadex.Bravetor.Lessons.MH.KitchenFood)System.Enum.Parse(typeof(Belsadex.Bravetor.Lessons.MH.KitchenFood), hittedGameObject.name);
                    kitchenManager.kitchenCharacterManager.OpenMouth();
                }
            }
        }

        /// <summary>
        /// Method for interactiong with the interactive food, depending on where the mouse has been moved, the food will move around that place
        /// </summary>
        private void moveFood()
        {
            if (objectTouched == null || Input.touchCount > 1)
                return;

            if (lastObjectTouched != objectTouched)
            {
                lastObjectTouched = objectTouched;
            }

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Spring-damper: the pull grows with distance to the target and the velocity term
            // brakes it. With speed 2 and damping 1, a body 1 unit short of the target and at rest
            // gets a force of 200 toward it, and moving at 3 units/s subtracts 300 along its
            // velocity.
            Vector2 forceDir = mousePos - objectTouched.GetComponent<Rigidbody2D>().position + offset;
            objectTouched.GetComponent<Rigidbody2D>().AddForce(forceDir * (speed * 100) - objectTouched.GetComponent<Rigidbody2D>().velocity * (damping * 100));
            // Frictionless while dragged so it slides past other food; mouseUp restores the normal
            // material.
            objectTouched.GetComponent<Collider2D>().sharedMaterial = frictionless;
        }
    }
}
