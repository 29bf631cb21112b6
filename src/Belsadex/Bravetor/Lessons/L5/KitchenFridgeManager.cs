/*
 * Runs the fridge: a door sliding between local x 8.50 and 14.62, and the raw food the player
 * pulls out. Update moves the door each frame while doorAction is set and clears it at either
 * limit. Clicking a fridge item hides it, closes the door and spawns a physics-driven food object
 * at the click point that becomes the dragged object at once. If the mouse is no longer held after
 * a short delay, the food glides to a fixed dish position and then falls back under physics.
 */
using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    public class KitchenFridgeManager : MonoBehaviour
    {
        //ENGLISH COMMENTS
        /// <summary>
        /// Reference to the KitchenManager (GameObject)
        /// </summary>
        public MH1Controller kitchenManager;

        /// <summary>
        /// Reference to the fridge door (GameObject)
        /// </summary>
        public GameObject fridgeDoor;

        /// <summary>
        /// Fridge food array
        /// </summary>
        public GameObject[] food;

        /// <summary>
        /// Variables that control the door movement
        /// </summary>
        bool doorAction;
        /// <summary>
        /// doorOpened is the target state, doorAction says the door is still travelling, canOpen
        /// gates opening only, and pressing mirrors the left mouse button.
        /// </summary>
        bool doorOpened;
        bool canOpen;
        bool pressing;
        /// <summary>
        /// The door moves doorSpeed / 10 local units per frame, so the default 3 gives 0.3 per
        /// frame and the full 6.12 travel takes about 21 frames, independent of frame time.
        /// </summary>
        public float doorSpeed = 3;

        float startTime;
        /// <summary>
        /// z for the next spawned food; it drops by 0.01 per spawn so each food gets a distinct,
        /// lower z.
        /// </summary>
        float depth;
        List<GameObject> foodToAdjust = new List<GameObject>();
        Vector2 dishPosition = new Vector2(-1.75f, -4.14f);
        /// <summary>
        /// Starts true so the first opening plays the open sound; opening and closing flip it so
        /// each sound plays once per movement.
        /// </summary>
        bool playedSound = true;
        /// <summary>
        /// Sorting order for the next spawned food, incremented per spawn (150, 151, ...) so later
        /// food draws on top.
        /// </summary>
        int sortingLayer = 150;

        private void Awake()
        {
            UtilSound.instance.StopAll();
        }
        
        private void Update()
        {
            openDoor();
            closeDoor();
            // checkAction runs after both move steps, so a door just started from a limit has
            // already stepped off it before being checked.
            checkAction();
            foodToDish();
            checkTimeDown();
        }

        public void SetCanOpen(bool value)
        {
            canOpen = value;
        }


        /// <summary>
        /// Method that toggles the door between opened and closed
        /// </summary>
        public void CheckDoor()
        {
            doorOpened = !doorOpened;
            doorAction = true;
        }

        public void CloseDoor()
        {
            doorOpened = false;
            doorAction = true;
        }

        /// <summary>
        /// Method that makes the door open
        /// </summary>
        private void openDoor()
        {
            // Opening needs canOpen but closing does not, so CloseDoor and DisableFood still close
            // the door while opening is blocked.
            if (doorOpened && doorAction && canOpen)
            {
                fridgeDoor.transform.localPosition = new Vector3(Mathf.Clamp(fridgeDoor.transform.localPosition.x + 1 * (doorSpeed / 10), 8.50f, 14.62f), fridgeDoor.transform.localPosition.y, -0.01f);

                if (playedSound)
                {
                    playedSound = false;
                    UtilSound.PlaySound("Game/01K", ".aif", 1f);
                }
            }
        }

        /// <summary>
        /// Method that makes the door close
        /// </summary>
        private void closeDoor()
        {
            if (!doorOpened && doorAction)
            {
                fridgeDoor.transform.localPosition = new Vector3(Mathf.Clamp(fridgeDoor.transform.localPosition.x - 1 * (doorSpeed / 10), 8.50f, 14.62f), fridgeDoor.transform.localPosition.y, -0.01f);

                if (!playedSound)
                {
                    playedSound = true;
                    UtilSound.PlaySound("Game/02K", ".aif", 1f);
                }
            }
        }

        /// <summary>
        /// Method that sets the "doorAction" variable to false
        /// </summary>
        private void checkAction()
        {
            if (fridgeDoor.transform.localPosition.x >= 14.62f || fridgeDoor.transform.localPosition.x <= 8.50f)
            {
                if (doorAction)
                    doorAction = false;
            }
        }

        /// <summary>
        /// Method that disables the fridge food and activates the interactive food
        /// </summary>
        /// <param name="foodToDisable"></param>
        public void DisableFood(GameObject foodToDisable, Vector2 instantiatePosition)
        {
            // Names match case-insensitively; every match hides its item and starts its own spawn
            // coroutine, and no match changes nothing.
            for (int i = 0; i < food.Length; i++)
            {
                if (foodToDisable.name.ToLower() == food[i].name.ToLower())
                {
                    food[i].SetActive(false);
                    doorOpened = false;
                    doorAction = true;
                    StartCoroutine(instantiateInteractableFood(foodToDisable.name, instantiatePosition));
                }
            }
        }

        /// <summary>
        /// Corroutine that instantiates the interactable food
        /// </summary>
        /// <param name="nameOfFood"></param>
        /// <returns></returns>
        private IEnumerator instantiateInteractableFood(string nameOfFood, Vector2 instantiatePosition)
        {
            kitchenManager.ChooseFood();

            Sprite sprite = new Sprite();
            Sprite cookedSprite = new Sprite();
            GameObject instantiateFood = new GameObject(nameOfFood);
            instantiateFood.transform.position = new Vector3(instantiatePosition.x, instantiatePosition.y, 0);
            SpriteRenderer foodSpriteRenderer = instantiateFood.AddComponent<SpriteRenderer>();
            EnhacementBouncing enh = instantiateFood.AddComponent<EnhacementBouncing>();
            enh.timeUp = .66f;
            enh.timeDown = .66f;
            enh.toAdd = Vector3.up;
            foodSpriteRenderer.sortingOrder = sortingLayer;

            // Finds the KitchenFood value whose name matches case-insensitively to get the raw and
            // cooked sprites and set objectEnum; with no match the sprites made above are used.
            foreach (KitchenFood food in System.Enum.GetValues(typeof(KitchenFood)))
            {
                if (nameOfFood.ToLower() == food.ToString().ToLower())
                {
                    sprite = kitchenManager.GetFoodSprite(food);
                    cookedSprite = kitchenManager.GetCookedFoodSprite(food);
                    kitchenManager.kitchenInteractionManager.objectEnum = food;
                }
            }

            foodSpriteRenderer.sprite = sprite;
            // Tagged as raw food, so the interaction manager lets it be dragged and the character
            // plays Disgusting if it is eaten as is.
            instantiateFood.tag = "KitchenFood";
            instantiateFood.layer = LayerMask.NameToLayer("NoMyself");
            sortingLayer++;
            PolygonCollider2D collider = instantiateFood.AddComponent<PolygonCollider2D>();
            IgnoreCollision ignoreCollision = instantiateFood.AddComponent<IgnoreCollision>();
            ignoreCollision.SetIgnoreCollider(fridgeDoor.GetComponent<Collider2D>());
            ignoreCollision.objectToIgnore = fridgeDoor;
            collider.sharedMaterial = kitchenManager.kitchenInteractionManager.GetPhysicsMaterial("Normal");
            instantiateFood.AddComponent<Rigidbody2D>();
            instantiateFood.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            instantiateFood.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            instantiateFood.GetComponent<Rigidbody2D>().drag = 2f;
            instantiateFood.GetComponent<Rigidbody2D>().angularDrag = 4f;
            instantiateFood.GetComponent<Rigidbody2D>().mass = 5f;
            instantiateFood.GetComponent<Rigidbody2D>().gravityScale = 4;
            instantiateFood.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            instantiateFood.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/BlendTexture"));
            instantiateFood.GetComponent<Renderer>().material.SetTexture("_MainTex", sprite.texture);
            instantiateFood.GetComponent<Renderer>().material.SetTexture("_SecondTex", cookedSprite.texture);
            instantiateFood.transform.parent = kitchenManager.foodParent;
            // z is set from depth after parenting: 0 for the first food, then -0.01, -0.02 and so
            // on.
            instantiateFood.transform.position = new Vector3(instantiateFood.transform.position.x, instantiateFood.transform.position.y, depth);
            depth -= 0.01f;
            // The new food becomes the dragged object at once, so the press that clicked the
            // fridge item keeps dragging it, and OpenMouth opens the mouth if it is the wanted
            // food.
            kitchenManager.kitchenInteractionManager.objectTouched = instantiateFood;
            kitchenManager.kitchenCharacterManager.OpenMouth();

            yield return new WaitForSeconds(0.07f);

            // pressing is updated at the end of each Update; if the button was released within
            // 0.07 s, the food stops, turns kinematic and joins the dish glide, and startTime
            // restarts for all queued food.
            if (!pressing)
            {
                instantiateFood.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                instantiateFood.GetComponent<Rigidbody2D>().isKinematic = true;
                foodToAdjust.Add(instantiateFood);
                startTime = Time.timeSinceLevelLoad;
            }
        }

        /// <summary>
        /// Methods that checks if the mouse is pressed
        /// </summary>
        private void checkTimeDown()
        {
            // GetMouseButton is also true on the press frame, so pressing is set as soon as a
            // press begins and cleared only on the release frame.
            if (Input.GetMouseButton(0))
            {
                pressing = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                pressing = false;
            }
        }

        /// <summary>
        /// Method that drops the interactive food onto the dish
        /// </summary>
        private void foodToDish()
        {
            for (int i = 0; i < foodToAdjust.Count; i++)
            {
                // t is seconds since startTime, so the food reaches the dish after one second,
                // where Lerp clamps t to 1 and returns the target exactly, letting the equality
                // check pass; e.g. at 0.5 s it covers half the remaining gap from its current
                // spot.
                foodToAdjust[i].transform.localPosition = Vector3.Lerp(foodToAdjust[i].transform.localPosition, new Vector3(dishPosition.x, dishPosition.y, foodToAdjust[i].transform.localPosition.z), Time.timeSinceLevelLoad - startTime);
                if ((Vector2)foodToAdjust[i].transform.localPosition == dishPosition)
                {
                    // On arrival physics takes over again; after RemoveAt the next entry shifts
                    // into index i and waits until the next frame.
                    foodToAdjust[i].GetComponent<Rigidbody2D>().isKinematic = false;
                    foodToAdjust.RemoveAt(i);
                }

            }
        }
    }
}
