/*
 * Runs the frying-pan view of the kitchen lesson. An entry method hides the kitchen and
 * characters, shows the pan and starts the smoke, and in one variant it also builds a
 * physics-driven food object with a two-texture blend material. Update then drives the pan wobble,
 * the pulsing on button, the settling of released food and the frying countdown. While frying, a
 * 15-second timer counts down and the food and progress materials ease toward their end state.
 * When the timer runs out, or FinishInterface is called, a coroutine restores the kitchen view and
 * drops the food into it; startTime, timer, adjust and foodToFry carry this state between the
 * entry methods, Update and the coroutines.
 */
using System.Collections;

using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    /// <summary>
    /// Logica de Sartén - Se activa el estado on mediante el PullingToFryManager
    /// </summary>
    public class KitchenPanManager : MonoBehaviour
    {
        #region References Gui Elements
        // Para activar panel
        public MH1Controller kitchenManager;
        public PanListener panListener;
        // Para activar el material de físicas PanPhysicsMaterial
        public PhysicsMaterial2D physicMaterial;
        // Para activar humo
        public ParticleSystem smoke;
        // Para activar hornallas
        public GameObject kitchenPan;
        // Para activar On
        public GameObject onButton;
        // Para activar Fuego
        public GameObject vitroFire;
        // Progress
        public GameObject progress;
        /// <summary>
        /// Set directly by GetIntroPanNoFood and cleared by both finishing coroutines; while it is
        /// true, FryFood counts the timer down each frame.
        /// </summary>
        public bool frying;
        #endregion

        /// <summary>
        /// Gates ButtonScaling; the coroutines clear it and nothing in this class sets it back to
        /// true, so the on button stops pulsing after the first finish.
        /// </summary>
        bool scaling = true;
        /// <summary>
        /// Multiplier on the elapsed time used as the Lerp factor in AdjustFood; at 1, the factor
        /// reaches 1 after 0.5 seconds.
        /// </summary>
        float adjustSpeed = 1f;
        /// <summary>
        /// True only during the 0.5-second wait in a finishing coroutine after the food is
        /// released, so that AdjustFood moves the food on those frames.
        /// </summary>
        bool adjust = false;

        /// <summary>
        /// Frying countdown in seconds; the exact value 15 also means "not started yet", so FryFood
        /// starts the loop sound only before its first decrement, and both coroutines put it back
        /// to 15.
        /// </summary>
        float timer = 15;
        /// <summary>
        /// The value 1 marks startTime as unset: the entry methods and AdjustFood replace it with
        /// the current level time only while it still equals 1, and the coroutines restore 1.
        /// Elapsed times in the animations are measured from it.
        /// </summary>
        float startTime = 1f;
        /// <summary>
        /// Food being fried; it stays null after GetIntroPanNoFood and is cleared after a
        /// coroutine's wait, which is why FryFood and the coroutines check it.
        /// </summary>
        GameObject foodToFry = null;
        /// <summary>
        /// Target uniform scale for most foods in AdjustFood, and the scale given to the food when
        /// it is released.
        /// </summary>
        float scale = 0.308f;

        /// <summary>
        /// PanMovement always runs; the other three steps do nothing unless their own flag
        /// (scaling, adjust or frying) is set.
        /// </summary>
        void Update()
        {
            PanMovement();
            ButtonScaling();
            AdjustFood();
            FryFood();
        }
        void ButtonScaling()
        {
            if (!scaling)
                return;

            // The local scale hides the field of the same name; elapsed seconds since startTime,
            // slowed tenfold, go to ExtendedMethods.PingPong with bounds 1 and 1.1, and before
            // startTime is set they count from second 1 of the level.
            float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / 10f, 1f, 1.1f);
            onButton.transform.localScale = new Vector3(scale, scale, 1f);
        }

        void PanMovement()
        {
            // Rocks the pan around Z only: Mathf.PingPong(t * 3, 4) runs from 0 to 4 degrees and
            // back, e.g. t = 1 gives 3 and t = 2 gives 2 (6 folded back from 4).
            kitchenPan.transform.eulerAngles = new Vector3(kitchenPan.transform.eulerAngles.x, kitchenPan.transform.eulerAngles.y, Mathf.PingPong(Time.timeSinceLevelLoad * 3f, 4f));
        }
        /// <summary>
        /// Metodo de activacion de sartén llamado por PullingToFryingManager
        /// </summary>
        public void GetIntroPan()
        {
            UtilSound.PlaySound("Game/05K", ".aif", 1f);
            // The sound with the animal's name as its ID is stopped before the pan voice line, and
            // then the visible parents switch from kitchen and characters to the pan.
            UtilSound.StopSoundID(kitchenManager.animal.ToString());
            UtilSound.PlayVoice("Other/63", 104, ".wav");
            kitchenManager.kitchenParent.SetActive(false);
            kitchenManager.panParent.SetActive(true);
            kitchenManager.charactersParent.SetActive(false);

            // After the pan button is activated, startTime is captured only if it is still 1, so a
            // second entry before a finish keeps the first start time.
            kitchenManager.kitchenInterfaceManager.ActivatePanButton();
            // -------------
            // Vistas de salida
            if (startTime == 1f)
                startTime = Time.timeSinceLevelLoad;


            // Grafica humo
            smoke.GetComponent<Renderer>().sortingOrder = 200;
            // The smoke is drawn at sorting order 200, above the food sprite's 150, and its
            // emission is enabled before Play.
            var emission = smoke.emission;
            emission.enabled = true;
            smoke.Play();
            // ------------
            // Grafica comida si hay
            InstantiateInteractablePanFood();
        }
        /// <summary>
        /// Metodo de activacion de sartén llamado por PullingToFryingManager
        /// </summary>
        public void GetIntroPanNoFood()
        {
            // Same view switch as GetIntroPan but with no smoke and no new food; it sets frying
            // itself, so the countdown and progress bar run with foodToFry unchanged.
            UtilSound.PlaySound("Game/05K", ".aif", 1f);
            UtilSound.StopSoundID(kitchenManager.animal.ToString());
            UtilSound.PlayVoice("Other/63", 104, ".wav");
            kitchenManager.kitchenParent.SetActive(false);
            kitchenManager.panParent.SetActive(true);
            kitchenManager.charactersParent.SetActive(false);
            frying = true;

            kitchenManager.kitchenInterfaceManager.ActivatePanButton();
            // -------------
            // Vistas de salida
            if (startTime == 1f)
                startTime = Time.timeSinceLevelLoad;
        }

        /// <summary>
        /// Builds the food object from scratch at the origin for the food currently set in the
        /// interaction manager. The sprite is assigned before PolygonCollider2D is added, because
        /// Unity derives that collider's outline from the sprite present when it is added.
        /// </summary>
        void InstantiateInteractablePanFood()
        {
            KitchenFood currentFood = kitchenManager.kitchenInteractionManager.objectEnum;
            GameObject interactableFood = new GameObject(currentFood.ToString());
            SpriteRenderer sp = interactableFood.AddComponent<SpriteRenderer>();
            interactableFood.transform.position = new Vector3(0f, 0f, 0f);

            // Bobbing parameters for EnhacementBouncing: 0.66 seconds up and 0.66 seconds down
            // along Vector3.up.
            EnhacementBouncing bounc = interactableFood.AddComponent<EnhacementBouncing>();
            bounc.timeUp = 0.66f;
            bounc.timeDown = 0.66f;
            bounc.toAdd = Vector3.up;

            sp.sprite = kitchenManager.GetPanFoodSprite(currentFood);
            sp.sortingOrder = 150;
            interactableFood.tag = "KitchenFoodFried";
            interactableFood.layer = LayerMask.NameToLayer("NoMyself");

            interactableFood.AddComponent<PolygonCollider2D>();
            // The food's collider is told to ignore the fridge door's collider, so the two do not
            // collide.
            IgnoreCollision ignore = interactableFood.AddComponent<IgnoreCollision>();
            ignore.SetIgnoreCollider(kitchenManager.kitchenFridgeManager.fridgeDoor.GetComponent<Collider2D>());
            ignore.objectToIgnore = kitchenManager.kitchenFridgeManager.fridgeDoor;

            kitchenManager.kitchenInteractionManager.GetPhysicsMaterial("Frictionless");

            // A gravity scale of 0.001 keeps the food almost weightless in the pan; the coroutines
            // restore 1 so it falls in the kitchen, and they also set interpolation back to None.
            interactableFood.AddComponent<Rigidbody2D>();
            interactableFood.GetComponent<Rigidbody2D>().mass = 5f;
            interactableFood.GetComponent<Rigidbody2D>().angularDrag = 4f;
            interactableFood.GetComponent<Rigidbody2D>().gravityScale = 0.001f;
            interactableFood.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            interactableFood.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            foodToFry = null;
            // Shader.Find looks the blend shader up by name at run time; _MainTex gets the raw pan
            // sprite and _SecondTex the fried one, and FryFood moves _Blend toward 1 to fade
            // between them.
            interactableFood.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/BlendTexture"));
            interactableFood.GetComponent<Renderer>().material.SetTexture("_MainTex", kitchenManager.GetPanFoodSprite(currentFood).texture);
            interactableFood.GetComponent<Renderer>().material.SetTexture("_SecondTex", kitchenManager.GetFriedFoodSprite(currentFood).texture);
            foodToFry = interactableFood;
        }
        /// <summary>
        /// Restarts the elapsed clock, because the coroutines reset startTime to 1 just before
        /// setting adjust. Each frame it puts the food at world (0, 2) and lerps its rotation and
        /// scale toward per-food targets with factor elapsed * adjustSpeed * 2; Lerp clamps this,
        /// so at 0.25 s the factor is 0.5 and from 0.5 s on the food is on target.
        /// </summary>
        void AdjustFood()
        {
            if (!adjust)
                return;

            if (startTime == 1f)
                startTime = Time.timeSinceLevelLoad;

            // Asigna una nueva posición, escala y rotación a la comida en la sartén
            switch (kitchenManager.kitchenInteractionManager.objectEnum)
            {
                // A food value not listed here skips the switch and gets only the depth and
                // sorting order set after it.
                case KitchenFood.Broccoli:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 0f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Carrot:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 314.67f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);

                    break;
                case KitchenFood.Chicken:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 314.94f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                // Fish is the only case that targets a scale of 0.5 instead of the scale field.
                case KitchenFood.Fish:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 1.913f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(.5f, .5f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Meat:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 0f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Mushroom:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 0f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Pepper:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 342.68f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Potato:
                    // Assigning a Vector2 sets z to 0; the depth line after the switch overwrites
                    // z for every food.
                    foodToFry.transform.position = new Vector2(0f, 2f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 49.48f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Shrimp:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 0f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
                case KitchenFood.Tomato:
                    foodToFry.transform.position = new Vector3(0f, 2f, 0f);
                    foodToFry.transform.eulerAngles = Vector3.Lerp(foodToFry.transform.eulerAngles, new Vector3(0f, 0f, 86.51f), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    foodToFry.transform.localScale = Vector2.Lerp(foodToFry.transform.localScale, new Vector2(scale, scale), (Time.timeSinceLevelLoad - startTime) * adjustSpeed * 2f);
                    break;
            }
            //Depth configuration
            foodToFry.transform.localPosition = new Vector3(foodToFry.transform.localPosition.x, foodToFry.transform.localPosition.y, kitchenManager.foodConfig.depth);
            // Depth and sorting order come from kitchenManager.foodConfig; z is set in local space
            // because by this frame the food is a child of foodParent.
            foodToFry.GetComponent<SpriteRenderer>().sortingOrder = kitchenManager.foodConfig.sortingOrder;
        }
        /// <summary>
        /// While frying, the loop sound starts once, the timer drops by deltaTime, the smoke
        /// follows the food, and the food and progress materials ease their _Blend values.
        /// </summary>
        void FryFood()
        {
            if (frying)
            {
                if (timer == 15f)
                {
                    UtilSound.PlaySoundIDLoop("Game/06K", "fry", ".aif", 1f);
                }
                timer -= Time.deltaTime;
                if (foodToFry != null)
                {
                    smoke.transform.position = foodToFry.transform.position;
                    // Each frame _Blend covers a fraction (elapsed / 500) of its remaining gap to
                    // 1, e.g. 1% per frame at 5 s elapsed, so the fade speeds up over time.
                    foodToFry.GetComponent<Renderer>().material.SetFloat("_Blend", Mathf.Lerp(foodToFry.GetComponent<Renderer>().material.GetFloat("_Blend"), 1f, (Time.timeSinceLevelLoad - startTime) / 500f));
                }
                // The progress bar eases toward 10 with factor elapsed / 200, e.g. 2.5% of the
                // remaining gap per frame at 5 s elapsed.
                progress.GetComponent<Renderer>().material.SetFloat("_Blend", Mathf.Lerp(progress.GetComponent<Renderer>().material.GetFloat("_Blend"), 10f, (Time.timeSinceLevelLoad - startTime) / 200f));
                if (timer <= 0 && frying)
                {
                    // FinishFry sets frying to false and timer back to 15 before its first yield,
                    // inside this StartCoroutine call, so it is started only once per fry.
                    StartCoroutine(FinishFry());
                }
            }
        }
        /// <summary>
        /// Public way to end frying early; it runs Finish, which does the same reset as FinishFry
        /// but plays the end sound first.
        /// </summary>
        public void FinishInterface()
        {
            StartCoroutine(Finish());
        }

        /// <summary>
        /// Ends a fry when the timer expires: stops the loop sound and the smoke, resets the timer,
        /// startTime and the progress material, and switches from the pan back to the kitchen with
        /// interaction disabled.
        /// </summary>
        public IEnumerator FinishFry()
        {
            UtilSound.StopSoundID("fry");
            // The back button is disabled for the reset and enabled again before the wait.
            kitchenManager.kitchenInterfaceManager.backToKitchenPan.enabled = false;
            // Animation
            scaling = false;
            smoke.Stop();
            frying = false;

            progress.GetComponent<Renderer>().material.SetFloat("_Pulse", 1f);
            UtilSound.PlaySound("Game/07K", ".aif", 1f);
            startTime = 1f;
            progress.GetComponent<Renderer>().material.SetFloat("_Pulse", 0f);
            progress.GetComponent<Renderer>().material.SetFloat("_Blend", 0f);

            timer = 15f;


            kitchenManager.kitchenInteractionManager.enabled = false;
            kitchenManager.kitchenInteractionManager.objectTouched = null;
            kitchenManager.panParent.SetActive(false);
            kitchenManager.kitchenParent.SetActive(true);
            kitchenManager.charactersParent.SetActive(true);
            kitchenManager.kitchenCharacterManager.mouthOpened = false;

            // Released food moves under foodParent with normal gravity, zero velocity and the
            // "Normal" physics material, and adjust lets AdjustFood settle it on the following
            // frames.
            if (foodToFry != null)
            {
                foodToFry.GetComponent<Rigidbody2D>().gravityScale = 1f;
                foodToFry.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                foodToFry.transform.parent = kitchenManager.foodParent;
                foodToFry.GetComponent<Collider2D>().sharedMaterial = kitchenManager.kitchenInteractionManager.GetPhysicsMaterial("Normal");
                foodToFry.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.None;
                foodToFry.GetComponent<Rigidbody2D>().sleepMode = RigidbodySleepMode2D.StartAwake;
                adjust = true;
                foodToFry.transform.localScale = new Vector2(scale, scale);
            }
            kitchenManager.kitchenInterfaceManager.backToKitchenPan.enabled = true;
            kitchenManager.kitchenInterfaceManager.ActivateMenuButton();
            // For 0.5 s interaction stays off while AdjustFood places the food; after that the
            // reference is dropped and this class stops moving the food.
            yield return new WaitForSeconds(0.5f);
            kitchenManager.kitchenInteractionManager.enabled = true;

            adjust = false;
            foodToFry = null;
            startTime = 1f;
        }
        /// <summary>
        /// Same reset as FinishFry, except that the end sound plays at the start and adjust is set
        /// before the physics changes; both run in the same frame, so AdjustFood sees the same
        /// state.
        /// </summary>
        IEnumerator Finish()
        {

            UtilSound.StopSoundID("fry");
            UtilSound.PlaySound("Game/07K", ".aif", 1f);
            kitchenManager.kitchenInterfaceManager.backToKitchenPan.enabled = false;
            // Animation
            scaling = false;
            smoke.Stop();
            frying = false;
            progress.GetComponent<Renderer>().material.SetFloat("_Pulse", 1f);
            startTime = 1f;
            progress.GetComponent<Renderer>().material.SetFloat("_Pulse", 0f);

            progress.GetComponent<Renderer>().material.SetFloat("_Blend", 0f);

            timer = 15f;


            kitchenManager.kitchenInteractionManager.enabled = false;
            kitchenManager.kitchenInteractionManager.objectTouched = null;
            kitchenManager.panParent.SetActive(false);
            kitchenManager.kitchenParent.SetActive(true);
            kitchenManager.charactersParent.SetActive(true);
            kitchenManager.kitchenCharacterManager.mouthOpened = false;

            if (foodToFry != null)
            {
                adjust = true;
                foodToFry.GetComponent<Rigidbody2D>().gravityScale = 1f;
                foodToFry.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                foodToFry.transform.parent = kitchenManager.foodParent;
                foodToFry.GetComponent<Collider2D>().sharedMaterial = kitchenManager.kitchenInteractionManager.GetPhysicsMaterial("Normal");
                foodToFry.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.None;
                foodToFry.GetComponent<Rigidbody2D>().sleepMode = RigidbodySleepMode2D.StartAwake;
                foodToFry.transform.localScale = new Vector2(scale, scale);
            }
            kitchenManager.kitchenInterfaceManager.backToKitchenPan.enabled = true;
            kitchenManager.kitchenInterfaceManager.ActivateMenuButton();
            yield return new WaitForSeconds(0.5f);
            kitchenManager.kitchenInteractionManager.enabled = true;

            adjust = false;
            foodToFry = null;
            startTime = 1f;
        }

    }
}
