/*
 * Runs the laundry lesson stage that follows pinning: pins pulse, the ironing board grows, a
 * generated iron slides in, a randomly chosen cloth is requested, and the picked cloth is placed
 * for ironing. Update polls four steps every frame, and private flags decide which of them acts.
 * When leftClothesPin reaches 0, checkPinned grows the board, then spawns the iron and picks the
 * first wanted cloth while ironVoice plays the prompts. IsCorrect checks an object against
 * wantedCloth and spawns a wrinkled physics cloth for a match. LeaveCloth then marks that cloth,
 * and adjustClothes snaps it to transformCloth and calls StartIroning.
 */
using DG.Tweening;
using Belsadex.Bravetor.Lessons.MH;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
    public class LaundryPinRopeManager : MonoBehaviour
    {
        /// <summary>
        /// Every other laundry manager, the objective calls and the character animator are reached
        /// through this reference, so it must be assigned before leftClothesPin reaches 0 or
        /// IsCorrect is called.
        /// </summary>
        public MH3Controller laundryManager;

        public List<GameObject> pins = new List<GameObject>();
        /// <summary>
        /// Anchor for the cloth on the ironing board; adjustClothes reads it through
        /// laundryManager.laundryPinRopeManager.
        /// </summary>
        public Transform transformCloth;
        /// <summary>
        /// Set by SelectRandomCloth and read by ironVoice, IsCorrect and adjustClothes, so all
        /// three act on the same cloth.
        /// </summary>
        public LaundryCloth wantedCloth;

        public GameObject iron;
        public GameObject ironingBoard;
        public GameObject ironSmoke;

        public GameObject[] ironingBoardDeactivateObjects;

        public PhysicsMaterial2D physicMaterial;

        public Sprite[] ironSprites;

        /// <summary>
        /// Scale units per second for blink; at 1, a pin takes 0.3 s to go from 1.0 to 1.3.
        /// </summary>
        public float speed = 1;
        public int clothsToPin = 5;
        /// <summary>
        /// checkPinned starts the ironing stage only when this is exactly 0.
        /// </summary>
        public int leftClothesPin = 5;

        public bool canChooseCloth = false;

        // IRON
        private GameObject clothToAdjust;
        /// <summary>
        /// Stays true until the board's x scale reaches 3.37, so the board setup and the iron spawn
        /// happen once.
        /// </summary>
        private bool scalingBleachTable = true;
        private bool scaleTweenStarted = false;
        private bool adjust = false;

        private bool instantiatedIron = false;
        private bool slidedIron = false;

        // PINS
        private bool blinking = false;
        /// <summary>
        /// A single direction flag shared by all pins, not one per pin.
        /// </summary>
        private bool adding = false;

        /// <summary>
        /// Indices into laundryBasketManager.starterClothes that have not been asked for yet; each
        /// pick removes one, so no cloth is requested twice.
        /// </summary>
        private List<int> intsChoosed = new List<int>() { 0, 1, 2, 3, 4 };

        /// <summary>
        /// All four steps are polled every frame and return early unless their own flags are set.
        /// </summary>
        void Update()
        {
            blink();
            checkPinned();
            slideIron();
            adjustClothes();
        }

        public void StartBlink()
        {
            blinking = true;
        }

        public void StopBlink()
        {
            blinking = false;
        }

        // PINS
        private void blink()
        {
            if (!blinking)
                return;
            // Each pin can flip the shared flag: at 1.3 it switches to shrinking and at 1.0 to
            // growing. Every pin after that one then moves in the same direction. With deltaTime
            // 0.02 the scale changes by 0.02 per frame, so one sweep takes 15 frames.
            for (int i = 0; i < pins.Count; i++)
            {
                if (pins[i].transform.localScale.x >= 1.3f)
                {
                    adding = false;
                }
                if (pins[i].transform.localScale.x <= 1.0f)
                {
                    adding = true;
                }
                if (!adding)
                {
                    // Only x and y change; z keeps its value.
                    pins[i].transform.localScale -= new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0);
                }
                else
                {
                    pins[i].transform.localScale += new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0);
                }
            }
        }
        /// <summary>
        /// Runs every frame, but does nothing until every cloth is pinned. The board scale-up below
        /// starts once, and the setup waits until its x scale reaches 3.37. After that, the flag
        /// keeps the setup from running again.
        /// </summary>
        private void checkPinned()
        {
            if (leftClothesPin == 0)
            {
                // This is called on every frame while leftClothesPin is 0, not only once.
                laundryManager.laundryWashingMachineManager.CannotTend();
                if (scalingBleachTable)
                {
                    laundryManager.laundryWashingMachineManager.washingMachineListener.enabled = false;
                    for (int i = 0; i < ironingBoardDeactivateObjects.Length; i++)
                    {
                        ironingBoardDeactivateObjects[i].SetActive(false);
                    }
                    if (!scaleTweenStarted)
                    {
                        scaleTweenStarted = true;
                        // DOBlendableScaleBy adds this vector to the current scale over 1.5 s. x
                        // grows by 3.37, while y and z grow by their own current values, so they
                        // double.
                        ironingBoard.transform.DOBlendableScaleBy(new Vector3(3.37f, ironingBoard.transform.localScale.y, ironingBoard.transform.localScale.z), 1.5f);
                    }
                    // Order 304 keeps the board just under the iron and the wrinkled cloth, which
                    // both use 305.
                    ironingBoard.GetComponent<RendererSort>().setRenderOrder(304);
                    if (ironingBoard.transform.localScale.x >= 3.37f)
                    {
                        scalingBleachTable = false;
                        // ironVoice waits 0.5 s before it reads wantedCloth, so SelectRandomCloth
                        // below has already set it in this same frame.
                        StartCoroutine(ironVoice());
                        instantiateIron();
                        SelectRandomCloth();
                    }
                }
            }
        }

        IEnumerator ironVoice()
        {
            yield return new WaitForSeconds(0.5f);
            // Each wait lasts the length returned by PlayVoiceLength, so the prompts play one
            // after the other, with 0.3 s added after the second.
            yield return new WaitForSeconds(UtilSound.PlayVoiceLength("Other/109", 124, ".wav"));
            yield return new WaitForSeconds(UtilSound.PlayVoiceLength("Other/110", 125, ".wav")+0.3f);
            // On the first pick, SelectRandomCloth leaves 4 indices and skips the objective, so
            // the first objective is started here instead.
            laundryManager.StartObjective(LessonObjectiveWords.words_L10[wantedCloth]);
            activateInteraction(true);
        }

        // IRON
        void instantiateIron()
        {
            // Guards against a second iron.
            if (instantiatedIron) return;
            UtilSound.PlaySound("Game/10L");
            GameObject smoke = Instantiate(ironSmoke);
            laundryManager.laundryInteractionManager.DisableInteraction();
            laundryManager.laundryInteractionManager.EnableInteraction();
            instantiatedIron = true;
            // The iron is built at runtime off to the right at x 17.5; slideIron then moves it
            // into view.
            iron = new GameObject("Iron");
            iron.transform.position = new Vector3(17.5f, -4.2f, 0);
            smoke.transform.position = iron.transform.position;
            // emitSmoke relies on the smoke being child 0, and it is the new iron's only child.
            smoke.transform.parent = iron.transform;
            SpriteRenderer spriteRenderer = iron.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = ironSprites[0];
            spriteRenderer.sortingOrder = 305;
            iron.tag = "LaundryIron";
            iron.layer = LayerMask.NameToLayer("NoMyself");
            // The body is kinematic with zero gravity, so physics does not move it; slideIron
            // moves it through its transform.
            iron.AddComponent<Rigidbody2D>();
            iron.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            iron.GetComponent<Rigidbody2D>().mass = 5;
            iron.GetComponent<Rigidbody2D>().gravityScale = 0;
            iron.GetComponent<Rigidbody2D>().isKinematic = true;
            StartCoroutine(emitSmoke());
            laundryManager.laundryIroningBoardManager.iron = iron;
        }

        /// <summary>
        /// Emits six particles 0.2 s apart, about 1 s in all, from the smoke child attached in
        /// instantiateIron.
        /// </summary>
        public IEnumerator emitSmoke()
        {
            iron.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
            yield return new WaitForSeconds(0.2f);
            iron.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
            yield return new WaitForSeconds(0.2f);
            iron.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
            yield return new WaitForSeconds(0.2f);
            iron.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
            yield return new WaitForSeconds(0.2f);
            iron.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
            yield return new WaitForSeconds(0.2f);
            iron.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
        }

        private void slideIron()
        {
            if (instantiatedIron && !slidedIron)
            {
                // Moves left at 25 units per second. From x 17.5 to x 4 takes 0.54 s, about 7
                // units per frame at 60 fps.
                iron.transform.position -= new Vector3(25 * Time.deltaTime, 0, 0);
                // Both slidedIron and the check for the first sprite stop this from running twice.
                if (iron.transform.position.x <= 4 && iron.GetComponent<SpriteRenderer>().sprite == ironSprites[0])
                {
                    iron.GetComponent<SpriteRenderer>().sprite = ironSprites[1];
                    slidedIron = true;
                    // The iron is snapped to its resting spot at x 7, right of the x 4 trigger
                    // point, and only then gets a collider, which is shaped to the new sprite.
                    iron.transform.position = new Vector3(7, -3.04f, -0.01f);
                    iron.AddComponent<PolygonCollider2D>();
                }
            }
        }

        // OTHER
        public void SelectRandomCloth()
        {
            if (intsChoosed.Count > 0)
            {
                // The value drawn is a remaining index, not a position in the list; Range with
                // ints excludes the upper bound.
                int choose = intsChoosed[UnityEngine.Random.Range(0, intsChoosed.Count)];
                foreach (LaundryCloth whatCloth in Enum.GetValues(typeof(LaundryCloth)))
                {
                    // The starter cloth's name is matched to an enum name without regard to case;
                    // if nothing matches, wantedCloth keeps its previous value.
                    if (laundryManager.laundryBasketManager.starterClothes[choose].name.ToLower() == whatCloth.ToString().ToLower())
                    {
                        wantedCloth = whatCloth;
                    }
                }
                intsChoosed.Remove(choose);
                // This is true only from the second pick on (5 entries, then 4 after the first
                // removal), so the first objective comes from ironVoice.
                if (intsChoosed.Count < 4) 
                {
                    laundryManager.StartObjective(LessonObjectiveWords.words_L10[wantedCloth]);
                    activateInteraction(true);
                }
            }
        }

        public void IsCorrect(GameObject gameObject)
        {
            // This comparison is case-sensitive, unlike the name matching in SelectRandomCloth and
            // instantiateInteractableCloth.
            if (gameObject.name == wantedCloth.ToString())
            {
                gameObject.transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 90f), ForceMode2D.Force);
                if (!laundryManager.laundryCharacterManager.animator.GetCurrentAnimatorStateInfo(0).IsTag("StandBy"))
                {
                    laundryManager.laundryCharacterManager.animator.SetTrigger("StandBy");
                }
                // The mouse world point is turned into a Vector2, so its z is dropped; the new
                // cloth sets z to -0.01 itself.
                instantiateInteractableCloth(gameObject.name, Camera.main.ScreenToWorldPoint(Input.mousePosition));
                Destroy(gameObject);
            }
            else
            {
                gameObject.transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 70f), ForceMode2D.Force);
                laundryManager.Incorrect();
                activateInteraction(false);
                // Choosing is blocked for 0.5 s after a wrong pick and then turned back on through
                // the parameterless overload.
                StartCoroutine(Common.functionWithDelay(activateInteraction, 0.5f));
                if (!laundryManager.laundryCharacterManager.animator.GetCurrentAnimatorStateInfo(0).IsTag("Nono"))
                {
                    laundryManager.laundryCharacterManager.NonoAnimation();
                }
            }
        }

        /// <summary>
        /// A parameterless overload so it can be passed as a delayed callback.
        /// </summary>
        public void activateInteraction()
        {
            canChooseCloth = true;
        }

        public void activateInteraction(bool activate)
        {
            canChooseCloth = activate;
        }

        public float wrongVoice()
        {
            UtilSound.ChangeVoicePriority(0);
            float time = 0;
            // Range(0, 3) gives 0, 1 or 2. Options 1 and 2 each have a female and a male clip.
            int randomInt = UnityEngine.Random.Range(0, 3);
            if (randomInt == 0)
            {
                time = UtilSound.PlayVoice("FA1/1", 120, ".wav").length;
            }
            else if (randomInt == 1)
            {
                if (laundryManager.gender == Gender.Female)
                {
                    time = UtilSound.PlayVoice("FA1/2", 120, ".wav").length;
                }
                else
                {
                    time = UtilSound.PlayVoice("FA1/3", 120, ".wav").length;
                }
            } 
            else
            {
                if (laundryManager.gender == Gender.Female)
                {
                    time = UtilSound.PlayVoice("FA1/5", 120, ".wav").length;
                }
                else
                {
                    time = UtilSound.PlayVoice("FA1/4", 120, ".wav").length;
                }
            }
            // Returns the clip length so the caller can wait for the voice to finish.
            return time;
        }

        public float cheerUp()
        {
            UtilSound.ChangeVoicePriority(0);
            // Range(1, 3) gives 1 or 2, which picks one of two clips.
            int idx = UnityEngine.Random.Range(1, 3);
            return UtilSound.PlayVoice("CU1/" + idx, 120, ".wav").length;
        }

        void instantiateInteractableCloth(string nameOfCloth, Vector2 instantiatePosition)
        {
            laundryManager.adjustBalloon = false;
            UtilSound.PlaySound("Game/08L");
            // If no enum name matches nameOfCloth, these empty sprites are kept and become the
            // renderer sprite and the shader textures.
            Sprite materialF = new Sprite();
            Sprite materialF2 = new Sprite();
            GameObject go = new GameObject(nameOfCloth);
            go.transform.position = new Vector3(instantiatePosition.x, instantiatePosition.y, -0.01f);
            SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
            spriteRenderer.sortingOrder = 305;
            foreach (LaundryCloth enumObj in Enum.GetValues(typeof(LaundryCloth)))
            {
                if (nameOfCloth.ToLower() == enumObj.ToString().ToLower())
                {
                    materialF = ResourcesMgr.instance.LoadFromBundle<Sprite>("Assets/Graphics/Laundry/Clothes/Wrinkled/" + enumObj + ".png", Model.Bundle.Type.other);
                    materialF2 = ResourcesMgr.instance.LoadFromBundle<Sprite>("Assets/Graphics/Laundry/Clothes/Clean/" + enumObj + ".png", Model.Bundle.Type.other);
                    laundryManager.laundryInteractionManager.objectEnum = enumObj;
                }
            }
            spriteRenderer.sprite = materialF;

            go.tag = "LaundryWrinkledCloth";
            // The physics setup (never sleeping, continuous collision detection, gravity 2) lets
            // the new cloth fall and collide reliably until LeaveCloth turns its collider into a
            // trigger.
            go.layer = LayerMask.NameToLayer("NoMyselfUI");
            go.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            PolygonCollider2D polygonCollider2D = go.AddComponent<PolygonCollider2D>();
            polygonCollider2D.sharedMaterial = physicMaterial;
            go.AddComponent<Rigidbody2D>();
            go.GetComponent<Rigidbody2D>().sleepMode = RigidbodySleepMode2D.NeverSleep;
            go.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            go.GetComponent<Rigidbody2D>().angularDrag = 4;
            go.GetComponent<Rigidbody2D>().mass = 5;
            go.GetComponent<Rigidbody2D>().gravityScale = 2;
            // The IronBlend material gets the wrinkled and clean textures and an empty mask.
            go.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/IronBlend"));
            go.GetComponent<Renderer>().material.SetTexture("_Wrinkled", materialF.texture);
            go.GetComponent<Renderer>().material.SetTexture("_Clean", materialF2.texture);
            go.GetComponent<Renderer>().material.SetTexture("_Mask", null);
            // The interaction manager is given this new cloth and its enum value as the touched
            // object.
            laundryManager.laundryInteractionManager.objectTouched = go;
        }

        public void LeaveCloth(GameObject gameObject)
        {
            clothToAdjust = gameObject;
            // The layer change, the trigger collider and the adjust flag hand the cloth to
            // adjustClothes on the next Update.
            clothToAdjust.layer = LayerMask.NameToLayer("OnlyMyself");
            clothToAdjust.GetComponent<Collider2D>().isTrigger = true;
            adjust = true;
        }

        private void adjustClothes()
        {
            if (!adjust)
                return;
            
            // The scale is reset to 1 first. Each case below then sets its own position, scale and
            // angle, chosen by wantedCloth rather than by the cloth's name.
            clothToAdjust.tag = "LaundryIronCloth";
            clothToAdjust.transform.localScale = new Vector3(1f, 1f, 1f);
            switch (wantedCloth)
            {
                case LaundryCloth.Coat:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(0.825f, 0.825f, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 56.62f);
                    break;
                case LaundryCloth.Dress:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(1, 1, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 92f);
                    break;
                case LaundryCloth.Pants:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(1, 1, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 65f);
                    break;
                case LaundryCloth.Scarf:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(1, 1, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 92.75f);
                    break;
                case LaundryCloth.Skirt:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(1, 1, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 45f);
                    break;
                case LaundryCloth.Socks:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(1, 1, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 305f);
                    break;
                case LaundryCloth.Sweater:
                    clothToAdjust.transform.position = laundryManager.laundryPinRopeManager.transformCloth.position;
                    clothToAdjust.transform.localScale = new Vector3(1, 1, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 2.3f);
                    break;
                case LaundryCloth.Tee:
                    // Only Tee is offset, 0.43 below the anchor, and the check below allows for
                    // that offset.
                    clothToAdjust.transform.position = new Vector3(laundryManager.laundryPinRopeManager.transformCloth.position.x,
                        laundryManager.laundryPinRopeManager.transformCloth.position.y - 0.43f, laundryManager.laundryPinRopeManager.transformCloth.position.z);
                    clothToAdjust.transform.localScale = new Vector3(0.839f, 0.839f, 1f);
                    clothToAdjust.transform.eulerAngles = new Vector3(0f, 0f, 76.2f);
                    break;
            }

            laundryManager.laundryInteractionManager.DisableInteraction();
            laundryManager.laundryInteractionManager.EnableInteraction();
            // Unity's Vector3 equality is approximate, so a freshly assigned position passes in
            // the same frame. If no case matched, the cloth is not moved, and the check repeats
            // every frame until it passes.
            if (clothToAdjust.transform.position == laundryManager.laundryPinRopeManager.transformCloth.position || clothToAdjust.transform.position == 
                new Vector3(laundryManager.laundryPinRopeManager.transformCloth.position.x, laundryManager.laundryPinRopeManager.transformCloth.position.y - 0.43f, laundryManager.laundryPinRopeManager.transformCloth.position.z))
            {
                adjust = false;
                laundryManager.laundryIroningBoardManager.StartIroning(clothToAdjust);
            }
        }
    }
}
