/*
 * Controls the fridge: it slides the door open and shut, and it turns a tapped fridge item into a
 * draggable physics food. That new food is handed straight to the interaction manager as the held
 * object, and the kitchen controller is told that a food was chosen. If the pointer is already
 * released 0.07 seconds later, the food is frozen and slid onto a fixed dish position each frame,
 * and then released back to physics. Update runs the door, the dish slide and the press tracking
 * every frame.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;

namespace Belsadex.Bravetor.Lessons.L21
{
    public class KitchenFridgeManager : MonoBehaviour
    {
        public KitchenController kitchenController;

        public float doorSpeed = 3f;

        public GameObject fridgeDoor;
        public List<GameObject> food;
        public float DoorDisplacement;

        bool doorAction;
        bool openDoor;
        bool canOpen;
        bool pressing;

        /// <summary>
        /// Foods currently being slid to the dish. They all share one startTime, which is reset
        /// each time a new food is queued.
        /// </summary>
        List<GameObject> foodToAdjust = new List<GameObject>();
        /// <summary>
        /// Local-space dish target used by FoodToDish.
        /// </summary>
        Vector2 dishPosition = new Vector2(-1.75f, -4.14f);
        float startTime;

        Vector3 InitDoorPosition;

        /// <summary>
        /// Starts true, so the close sound plays only after an opening, and each direction plays
        /// its sound once per change.
        /// </summary>
        bool playedSound = true;

        /// <summary>
        /// Z value for the next spawned food; it drops by 0.01 per food so each newer food sits in
        /// front.
        /// </summary>
        float depth;

        /// <summary>
        /// Sorting order for the next spawned food's renderer; it rises by one per food so newer
        /// foods draw on top.
        /// </summary>
        int sortingLayer = 150;

        private void Awake()
        {
            // Stops all audio as soon as the scene object wakes.
            AudioEngine.StopAll();
        }

        // Use this for initialization
        void Start()
        {
            // Captured once in Start as the closed position; the open position is this x plus
            // DoorDisplacement.
            InitDoorPosition = fridgeDoor.transform.localPosition;
        }

        // Update is called once per frame
        void Update()
        {
            CheckDoor();

            FoodToDish();

            CheckTimeDown();
        }

        public void OpenDoor()
        {
            openDoor = true;
            doorAction = true;
        }

        public void CloseDoor()
        {
            openDoor = false;
            doorAction = true;
        }

        public void SetCanOpen(bool value)
        {
            canOpen = value;
        }

        void CheckDoor()
        {
            float end = InitDoorPosition.x + DoorDisplacement;
            if ((fridgeDoor.transform.localPosition.x > end || fridgeDoor.transform.localPosition.x < InitDoorPosition.x) && doorAction)
            {
                doorAction = false;
            }

            if (openDoor && doorAction && canOpen)
            {
                // Each frame moves the door by doorSpeed/10 local units (0.3 at the default 3),
                // clamped between the closed and open x. The z is forced to -0.01. Opening also
                // needs canOpen, which the controller sets only after the intro.
                fridgeDoor.transform.localPosition = new Vector3(Mathf.Clamp(fridgeDoor.transform.localPosition.x + (1.0f * (doorSpeed / 10)), InitDoorPosition.x, end), fridgeDoor.transform.localPosition.y, -0.01f);
                if (playedSound)
                {
                    playedSound = false;
                    AudioEngine.Sound("Game/01K").SetFormat(AudioFormat.aif).Play();
                }
            }

            if (!openDoor && doorAction)
            {
                fridgeDoor.transform.localPosition = new Vector3(Mathf.Clamp(fridgeDoor.transform.localPosition.x - (1.0f * (doorSpeed / 10)), InitDoorPosition.x, end), fridgeDoor.transform.localPosition.y, -0.01f);
                if (!playedSound)
                {
                    playedSound = true;
                    AudioEngine.Sound("Game/02K").SetFormat(AudioFormat.aif).Play();
                }
            }
        }

        /// <summary>
        /// Matches by name regardless of case, removes only the first match from the list, closes
        /// the door, and converts that object into interactive food.
        /// </summary>
        public void DisableFood(GameObject foodToDisable, Vector2 instantiatePosition)
        {
            for (int i = 0; i < food.Count; i++)
            {
                if (foodToDisable.name.ToLower() == food[i].name.ToLower())
                {
                    food.Remove(food[i]);
                    CloseDoor();
                    StartCoroutine(InstantiateInteractableFood(foodToDisable, instantiatePosition));
                    break;
                }
            }
        }

        IEnumerator InstantiateInteractableFood(GameObject foodTouched, Vector2 instantiatePosition)
        {
            FoodModel foodModel = foodTouched.GetComponent<FoodModel>();
            // The fridge decoration is destroyed before the object turns into loose food.
            Destroy(foodModel.Decoration);

            kitchenController.FoodChosen();

            Sprite sprite = new Sprite();
            sprite = foodModel.FreshCooked;

            Sprite cookedSprite = new Sprite();
            cookedSprite = foodModel.Cooked;

            //Enhacement stuff
            EnhacementBouncing enh = foodTouched.GetComponent<EnhacementBouncing>();
            enh.timeUp = 0.66f;
            enh.timeDown = 0.66f;
            enh.toAdd = Vector3.up;

            SpriteRenderer foodSpriteRenderer = foodTouched.AddComponent<SpriteRenderer>();
            foodSpriteRenderer.sortingOrder = sortingLayer;
            foodSpriteRenderer.sprite = sprite;
            // The KitchenFood tag is what the interaction manager, the outline logic and the drop
            // checks recognise as movable food.
            foodTouched.tag = "KitchenFood";
            foodTouched.layer = LayerMask.NameToLayer("NoMyself");
            sortingLayer += 1;

            // The box collider is replaced with a polygon collider so the shape follows the
            // sprite. The new collider uses the interaction manager's "Normal" material and
            // ignores the fridge door.
            Destroy(foodTouched.GetComponent<BoxCollider2D>());

            PolygonCollider2D collider = foodTouched.AddComponent<PolygonCollider2D>();
            collider.sharedMaterial = kitchenController.Components.InteractionManager.GetPhysicsMaterial("Normal");
            Physics2D.IgnoreCollision(collider, fridgeDoor.GetComponent<Collider2D>());
            foodTouched.AddComponent<Rigidbody2D>();

            foodTouched.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            foodTouched.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

            foodTouched.GetComponent<Rigidbody2D>().drag = 2f;
            foodTouched.GetComponent<Rigidbody2D>().angularDrag = 4f;
            foodTouched.GetComponent<Rigidbody2D>().mass = 5f;
            foodTouched.GetComponent<Rigidbody2D>().gravityScale = 4f;
            foodTouched.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

            IgnoreCollision ignoreCollision = foodTouched.AddComponent<IgnoreCollision>();

            ignoreCollision.SetIgnoreCollider(kitchenController.Components.FridgeManager.fridgeDoor.GetComponent<Collider2D>());
            ignoreCollision.objectToIgnore = kitchenController.Components.FridgeManager.fridgeDoor;

            // The blend shader gets both the fresh and the cooked textures, which lets the food's
            // look move toward the cooked sprite.
            foodTouched.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/BlendTexture"));
            foodTouched.GetComponent<Renderer>().material.SetTexture("_MainTex", sprite.texture);
            foodTouched.GetComponent<Renderer>().material.SetTexture("_SecondTex", cookedSprite.texture);

            foodTouched.transform.parent = kitchenController.Components.FoodParent.transform;
            foodTouched.transform.position = new Vector3(foodTouched.transform.position.x, foodTouched.transform.position.y, depth);
            depth -= 0.01f;

            // The new food becomes the held object right away, so the drag continues from the
            // fridge tap.
            kitchenController.Components.InteractionManager.ObjectTouched = foodTouched;

            kitchenController.Components.CharacterManager.OpenMouth();
            yield return new WaitForSeconds(0.07f);
            // Only if the pointer was released during the 0.07 s wait is the food frozen as
            // kinematic and queued to slide onto the dish; otherwise the player keeps dragging it.
            if (!pressing)
            {
                foodTouched.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                foodTouched.GetComponent<Rigidbody2D>().isKinematic = true;
                foodToAdjust.Add(foodTouched);
                startTime = Time.timeSinceLevelLoad;
            }
        }

        /// <summary>
        /// Tracks whether the primary button or touch is held. InstantiateInteractableFood reads
        /// this after its short wait.
        /// </summary>
        void CheckTimeDown()
        {
            if (Input.GetMouseButton(0))
            {
                pressing = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                pressing = false;
            }
        }

        void FoodToDish()
        {
            for (int i = 0; i < foodToAdjust.Count; i++)
            {
                // The Lerp factor is the seconds since startTime, and Unity clamps it at 1. So
                // once a full second has passed, the position equals the dish exactly, the
                // equality check passes, and the body becomes dynamic again.
                foodToAdjust[i].transform.localPosition = Vector3.Lerp(foodToAdjust[i].transform.localPosition, new Vector3(dishPosition.x, dishPosition.y, foodToAdjust[i].transform.localPosition.z), Time.timeSinceLevelLoad - startTime);
                if ((Vector2)foodToAdjust[i].transform.localPosition == dishPosition)
                {
                    foodToAdjust[i].GetComponent<Rigidbody2D>().isKinematic = false;
                    foodToAdjust.RemoveAt(i);
                }
            }
        }
    }
}
