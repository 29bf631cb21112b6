/*
 * Turns pointer input into kitchen actions. Each frame it raycasts under the pointer, ignoring
 * hits over UI. A press dispatches on the hit object's tag: the fridge door, the pan, the
 * microwave, its button, the character, or fridge food. Holding on a food tag grabs it as
 * ObjectTouched. In FixedUpdate the held food is pulled toward the pointer by a spring-and-damper
 * force. On release, the pan, microwave and character listeners check where it was dropped, and
 * the food is let go.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;

namespace Belsadex.Bravetor.Lessons.L21
{
    public class KitchenInteractionManager : MonoBehaviour
    {
        public KitchenController KitchenController;

        /// <summary>
        /// Spring strength for dragging; MoveFood multiplies it by 100.
        /// </summary>
        public float Speed = 2.0f;

        [HideInInspector]
        public float Damping = 1.0f;

        [HideInInspector]
        public bool CanMove = true;

        [HideInInspector]
        public FoodModel FoodTouched;

        /// <summary>
        /// The food currently being dragged, or null. While it is set, new raycast hits are
        /// ignored.
        /// </summary>
        [HideInInspector]
        public GameObject ObjectTouched;

        [HideInInspector]
        public GameObject LastObjectTouched;        

        [HideInInspector]
        public bool MovingFood;

        /// <summary>
        /// Difference between the grabbed object's position and the hit point. Adding it in
        /// MoveFood keeps the grabbed spot under the pointer instead of snapping the object's
        /// centre to it.
        /// </summary>
        Vector2 offset;

        RaycastHit2D hit;

        PhysicsMaterial2D frictionless;
        PhysicsMaterial2D normal;

        // Use this for initialization
        void Start()
        {
            // Both materials are created here, so GetPhysicsMaterial returns null before Start has
            // run.
            frictionless = new PhysicsMaterial2D("Frictionless");
            frictionless.friction = 0f;
            frictionless.bounciness = 0f;

            normal = new PhysicsMaterial2D("Normal");
            normal.friction = 0.5f;
            normal.bounciness = 0.2f;
        }

        // Update is called once per frame
        void Update()
        {
            ShootRaycast();

            MouseUp();
        }

        private void FixedUpdate()
        {
            MoveFood();
        }

        /// <summary>
        /// Accepts only the lower-case or capitalised names; any other name returns null.
        /// </summary>
        public PhysicsMaterial2D GetPhysicsMaterial(string name)
        {
            if (name == "frictionless" || name == "Frictionless")
            {
                return frictionless;
            }
            else if (name == "normal" || name == "Normal")
            {
                return normal;
            }
            return null;
        }

        void ShootRaycast()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Touches over UI elements are ignored, so buttons do not also grab food behind them.
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit.collider != null)
            {
                // Once something is held, further hits are ignored until release clears
                // ObjectTouched.
                if (ObjectTouched != null)
                {
                    return;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    // The offset is the object's world position minus the hit point, both in world
                    // space.
                    offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
                    CheckCollider(hit.collider.gameObject);
                }
                if (Input.GetMouseButton(0))
                {
                    // While interaction is disabled, a press can still trigger CheckCollider
                    // actions, but no food can be grabbed.
                    if (!CanMove)
                    {
                        return;
                    }
                    offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
                    CheckFood(hit.collider.gameObject);
                }
            }
        }

        void MouseUp()
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (ObjectTouched == null)
                {
                    return;
                }
                // Only food tags go through the drop checks. Any other held object is simply
                // cleared.
                if (ObjectTouched.tag == "KitchenFood" || ObjectTouched.tag == "KitchenFoodCooked" || ObjectTouched.tag == "KitchenFoodFried")
                {
                    // Friction comes back on release, since dragging sets the frictionless
                    // material.
                    ObjectTouched.GetComponent<Collider2D>().sharedMaterial = normal;

                    if (ObjectTouched.name == KitchenController.WantedFood.Objective)
                    {
                        // Dropping the wanted food stops the animal's sound, which is looked up by
                        // the animal's name.
                        AudioEngine.StopSound(KitchenController.Animal.ToString());
                    }

                    KitchenController.Components.PanManager.PanListener.checkEvents();
                    KitchenController.Components.MicrowaveManager.MicrowaveListener.checkEvents();

                    KitchenController.Components.CharacterManager.CharacterListener.CheckFood();

                    ObjectTouched = null;
                }
                else
                {
                    ObjectTouched = null;
                }
                MovingFood = false;
            }
        }

        /// <summary>
        /// The tag checks are independent ifs, so each tap runs every branch whose tag matches, in
        /// this order.
        /// </summary>
        void CheckCollider(GameObject hittedGameObject)
        {
            if (hittedGameObject.tag == "KitchenFood" || hittedGameObject.tag == "KitchenFoodCooked" || hittedGameObject.tag == "KitchenFoodFried")
            {
                LastObjectTouched = hittedGameObject;
            }
            if (hittedGameObject.tag == "KitchenFridgeDoor")
            {
                KitchenController.Components.FridgeManager.OpenDoor();
            }
            if (hittedGameObject.tag == "KitchenPan")
            {
                KitchenController.Components.PanManager.GetIntroPanNoFood();
            }
            if (hittedGameObject.tag == "KitchenMicrowave")
            {
                KitchenController.Components.MicrowaveManager.GetIntroMicrowave();
            }
            if (hittedGameObject.tag == "KitchenFridgeFood")
            {
                FoodTouched = hittedGameObject.GetComponent<FoodModel>();
                KitchenController.Components.FridgeManager.DisableFood(hittedGameObject, hit.point);
            }
            if (hittedGameObject.tag == "KitchenFood" && KitchenController.Components.MicrowaveManager.MicrowaveListener.FoodToCook != null)
            {
                KitchenController.Components.MicrowaveManager.EnableFoodInteraction();
            }
            if (hittedGameObject.tag == "KitchenFoodCooked")
            {
                KitchenController.Components.MicrowaveManager.EnableFoodInteraction();
            }

            if (hittedGameObject.tag == "CharacterInteraction")
            {
                if (!KitchenController.Components.CharacterManager.animator.GetCurrentAnimatorStateInfo(0).IsTag("Interaction"))
                {
                    KitchenController.Components.CharacterManager.animator.SetTrigger("Interaction");
                }
            }
            if (hittedGameObject.tag == "CharacterInteraction2")
            {
                switch (KitchenController.Gender)
                {
                    case Gender.Female:
                            AudioEngine.Voice("15").SetFormat(AudioFormat.wav).Play();
                        break;
                    case Gender.Male:
                            AudioEngine.Voice("16").SetFormat(AudioFormat.wav).Play();
                        break;
                }
            }
            // The on button powers the microwave only when it is idle and the camera state is
            // noneIn or full. Otherwise it finishes an active cook, with or without food. The pan
            // is finished only when none of those microwave branches returned first.
            if (hittedGameObject.tag == "KitchenOnButton")
            {
                if(!KitchenController.Components.MicrowaveManager.Cooking)
                {
                    if (KitchenController.Components.MicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.noneIn ||
                        KitchenController.Components.MicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.full)
                    {
                        KitchenController.Components.MicrowaveManager.PowerMicrowave();
                        return;
                    }
                }
                if (KitchenController.Components.MicrowaveManager.Cooking && KitchenController.Components.MicrowaveManager.MicrowaveListener.FoodToCook != null)
                {
                    StartCoroutine(KitchenController.Components.MicrowaveManager.FinishCook());
                    return;
                }
                if (KitchenController.Components.MicrowaveManager.Cooking && KitchenController.Components.MicrowaveManager.MicrowaveListener.FoodToCook == null)
                {
                    StartCoroutine(KitchenController.Components.MicrowaveManager.FinishNoFood() );
                    return;
                }
                if (KitchenController.Components.PanManager.Frying)
                {
                    KitchenController.Components.PanManager.FinishFry();
                }
            }
        }

        public void EnableInteraction()
        {
            CanMove = true;
        }

        public void DisableInteraction()
        {
            CanMove = false;

            // Dropping ObjectTouched also stops MoveFood from applying force on the next physics
            // step.
            if (ObjectTouched == null) return;

            ObjectTouched = null;
        }

        public void CheckFood(GameObject hittedGameObject)
        {
            if (hittedGameObject.tag == "KitchenFood" || hittedGameObject.tag == "KitchenFoodCooked" || hittedGameObject.tag == "KitchenFoodFried")
            {
                if (ObjectTouched == null)
                {
                    ObjectTouched = hittedGameObject;
                    LastObjectTouched = hittedGameObject;
                    FoodTouched = hittedGameObject.GetComponent<FoodModel>();

                    KitchenController.Components.CharacterManager.OpenMouth();
                }
            }
        }

        void MoveFood()
        {
            // With more than one touch, no force is applied, which keeps multi-finger input from
            // dragging food.
            if (ObjectTouched == null || Input.touchCount > 1)
            {
                return;
            }

            if (LastObjectTouched != ObjectTouched)
            {
                LastObjectTouched = ObjectTouched;
            }

            Vector2 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Target point minus current position, shifted by the grab offset. For example, with
            // the pointer at (3,0), the body at (1,0) and a zero offset, dir is (2,0).
            Vector2 dir = targetPos - ObjectTouched.GetComponent<Rigidbody2D>().position + offset;

            // Spring force minus damping on velocity. For example, with Speed 2, Damping 1, dir
            // (2,0) and zero velocity, the force is (400,0); as velocity rises, the damping term
            // slows the approach.
            ObjectTouched.GetComponent<Rigidbody2D>().AddForce(dir * (Speed * 100) - ObjectTouched.GetComponent<Rigidbody2D>().velocity * (Damping * 100));

            ObjectTouched.GetComponent<Collider2D>().sharedMaterial = frictionless;
        }
    }
}
