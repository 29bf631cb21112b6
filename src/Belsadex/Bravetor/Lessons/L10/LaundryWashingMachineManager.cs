/*
 * Runs the washing machine in a laundry lesson as a set of per-frame animations that public
 * methods switch on and off through flags. Update drives the door swing, soap hop, power button
 * pulse, interior pulse, an auto-start timer and the drum spin. OpenDoor and CloseDoor reset
 * startTime, which is shared by every time-based animation here, so those animations restart their
 * timing on each door move. StartWashing starts the washingAction coroutine, which ends the wash,
 * reopens the door and enables tending. SelectRandomCloth then spawns washed clothes one at a time
 * from a five-item pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Belsadex.Bravetor.Lessons.MH;

namespace Belsadex.Bravetor.Lessons.L10
{
    public class LaundryWashingMachineManager : MonoBehaviour
    {
        /// <summary>
        /// Controller that owns the sibling managers; washingAction resets its timeSinceStarted,
        /// and SelectRandomCloth reaches the basket, pin rope and interaction managers through it.
        /// </summary>
        public MH3Controller laundryManager;
        public WashingMachineListener washingMachineListener;
        /// <summary>
        /// Counts clothes still to go into the machine; PutClothesInside only reads it, so callers
        /// must change it before calling.
        /// </summary>
        public int leftClothes = 5;
        /// <summary>
        /// Counts clothes still inside to take out; SelectRandomCloth decrements it before
        /// PutClothesOutside reads it.
        /// </summary>
        public int leftClothesOutside = 5;
        public PhysicsMaterial2D physicMaterial;

        [HideInInspector] public bool soapEntered;

        public GameObject door;
        public GameObject greyDoor;
        public GameObject interiorWashingMachine;
        public GameObject wheelColors;
        public GameObject wheelSpinning;
        public GameObject soap;
        public GameObject onButton;

        public Sprite[] interiors;

        /// <summary>
        /// Defaults for the soap wobble; StartSoapBlink overwrites both, and soapBlink passes the
        /// value and its absolute value (here -2 and 2) as the range.
        /// </summary>
        float blinkingSoapValue = -2;
        float blinkingSoapTime = 10;

        bool canStartWashing;
        bool automatic;
        bool washing;
        bool canTend;
        bool onButtonBlink;
        bool soapBlinking;
        bool doorOpened;
        bool buttonSound;
        bool centrifugateSound;

        /// <summary>
        /// Starts true, so the interior pulses from the first frame until StopBlink.
        /// </summary>
        bool blinking = true;

        float alpha;
        float wheelRotation;
        float rotationTime = 1f;

        /// <summary>
        /// Shared reference time for checkDoor, soapBlink, checkButton and blink; only OpenDoor and
        /// CloseDoor set it.
        /// </summary>
        float startTime = 1f;

        /// <summary>
        /// Zero means a new upward kick is due on the next soapBlink frame.
        /// </summary>
        float soapAirTime;

        /// <summary>
        /// Pool of starter cloth indices still to come out of the machine; SelectRandomCloth
        /// removes one per call, so no index repeats.
        /// </summary>
        List<int> intsChoosed = new List<int>() {0, 1, 2, 3, 4};

        float timeToStartAutomatic;
        /// <summary>
        /// Seconds that startWashingAutomatic waits after CanWash before starting the wash itself.
        /// </summary>
        float timeOutWashingMachine = 10;

        void Update()
        {
            blink();
            soapBlink();
            checkDoor();
            checkButton();
            startWashingAutomatic();
            washingActionMethod();
        }

        public void OpenDoor()
        {
            startTime = Time.timeSinceLevelLoad;
            doorOpened = true;
            greyDoor.SetActive(true);
            UtilSound.PlaySound("Game/01L", ".wav");
        }

        public void CloseDoor()
        {
            startTime = Time.timeSinceLevelLoad;
            doorOpened = false;
            greyDoor.SetActive(false);
            UtilSound.PlaySound("Game/02L", ".wav");
        }

        public void PutClothesInside()
        {
            UtilSound.PlaySound("Game/06L", ".wav");
            // Picks interiors[leftClothes]; values outside 0 to 5 leave the sprite unchanged, so
            // interiors needs at least six entries.
            switch (leftClothes)
            {
                case 0:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[0];
                    break;
                case 1:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[1];
                    break;
                case 2:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[2];
                    break;
                case 3:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[3];
                    break;
                case 4:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[4];
                    break;
                case 5:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[5];
                    break;
            }
        }

        public void PutClothesOutside()
        {
            // Uses the reverse mapping, interiors[5 - leftClothesOutside]. For example, 4 clothes
            // left shows interiors[1]. At 0, the interior blink also stops and the door closes.
            switch (leftClothesOutside)
            {
                case 0:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[5];
                    StopBlink();
                    CloseDoor();
                    break;
                case 1:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[4];
                    break;
                case 2:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[3];
                    break;
                case 3:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[2];
                    break;
                case 4:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[1];
                    break;
                case 5:
                    interiorWashingMachine.GetComponent<SpriteRenderer>().sprite = interiors[0];
                    break;
            }
        }

        void checkDoor()
        {
            // Vector3.Lerp clamps t to 1, so the door reaches its target 0.5 s after the last door
            // call. Before that, each frame moves it a growing share of the remaining angle. For
            // example, 0.25 s in, it covers half the remaining gap.
            if (doorOpened)
                door.transform.eulerAngles = Vector3.Lerp(door.transform.eulerAngles, new Vector3(0, 180, 0),
                    (Time.timeSinceLevelLoad - startTime) / 0.5f);
            else
                door.transform.eulerAngles = Vector3.Lerp(door.transform.eulerAngles, new Vector3(0, 0, 0),
                    (Time.timeSinceLevelLoad - startTime) / 0.5f);
        }

        void soapBlink()
        {
            if (soapBlinking)
            {
                soap.transform.eulerAngles = new Vector3(0,0,ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) * blinkingSoapTime, blinkingSoapValue, Mathf.Abs(blinkingSoapValue)));

                // Makes the soap dynamic and kicks it up with a 50-unit impulse whenever the timer
                // is at zero; the body is left dynamic afterwards.
                if (soapAirTime == 0f)
                {
                    soap.GetComponent<Rigidbody2D>().isKinematic = false;
                    soap.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 50, ForceMode2D.Impulse);
                }
                
                soapAirTime += Time.deltaTime;
                
                // After 0.7 s the velocity is zeroed and the timer reset, so the next frame kicks
                // again, giving one hop about every 0.7 s.
                if(soapAirTime >= 0.7f)
                {
                    soap.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    soapAirTime = 0f;
                }

                // Pins x at -9.57 and keeps y between -2 and -1.8, so the physics hop only shows
                // as a small vertical bob. The z value comes from the world position while x and y
                // are local.
                soap.transform.localPosition = new Vector3(-9.57f, Mathf.Clamp(soap.transform.localPosition.y,-2f,-1.8f), soap.transform.position.z);
            }
        }

        void checkButton()
        {
            if (onButtonBlink)
            {
                // Elapsed time is divided by 4, so the button scale moves slowly between 0.9 and
                // 1.2.
                float value = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / 4, 0.9f, 1.2f);
                onButton.transform.localScale = new Vector3(value, value, 1);
            }
        }

        public void StartBlink()
        {
            blinking = true;
        }

        public void StopBlink()
        {
            blinking = false;
        }

        public void StartSoapBlink(float value, float time)
        {
            soapBlinking = true;
            blinkingSoapValue = value;
            blinkingSoapTime = time;
        }

        public void StopSoapBlink()
        {
            soapBlinking = false;
        }

        public void StartOnBlink()
        {
            StartCoroutine(StartOnBlinkCoroutine());
        }

        IEnumerator StartOnBlinkCoroutine()
        {
            // If the soap sound is playing, it is stopped first and the pulse waits 0.5 s.
            // Otherwise the pulse starts after the current frame ends.
            if(UtilSound.IsSoundIDPlaying("Soap"))
            {
                UtilSound.StopSoundID("Soap");
                yield return new WaitForSeconds(0.5f);
            } else
            {
                yield return new WaitForEndOfFrame();
            }
            onButtonBlink = true;
        }

        public void StopOnBlink()
        {
            onButtonBlink = false;
        }

        public void CanWash()
        {
            canStartWashing = true;
        }

        public void CannotWash()
        {
            canStartWashing = false;
        }

        public bool CanStartWashing()
        {
            return canStartWashing;
        }

        public void StartWashing()
        {
            // automatic is never cleared here, so after the first start, startWashingAutomatic
            // stops counting for good.
            automatic = true;
            washing = true;
            // buttonSound is never cleared, so only the first call plays the button sound and
            // starts washingAction.
            if (!buttonSound)
            {
                UtilSound.PlaySound("Game/03L", ".wav");
                buttonSound = true;
                StartCoroutine(washingAction());
            }
        }

        public void StopWashing()
        {
            washing = false;
        }

        public bool CanStartTending()
        {
            return canTend;
        }

        public void CanTend()
        {
            canTend = true;
        }

        public void CannotTend()
        {
            canTend = false;
        }

        void washingActionMethod()
        {
            if (washing)
            {
                wheelColors.SetActive(true);

                // wheelRotation is the angle added to the drum each frame, eased toward 30. Below
                // 2 it eases at a twentieth of the normal rate. At 60 fps it takes about 83
                // frames, roughly 1.4 s, to reach 2, and then it speeds up. At exactly 2 the
                // second branch wins.
                if (wheelRotation <= 2)
                    rotationTime = Time.deltaTime / 20;
                if (wheelRotation >= 2)
                    rotationTime = Time.deltaTime;

                alpha = Mathf.Lerp(alpha, 1, Time.deltaTime);
                wheelRotation = Mathf.Lerp(wheelRotation, 30, rotationTime);

                wheelColors.transform.eulerAngles = new Vector3(
                    wheelColors.transform.eulerAngles.x,
                    wheelColors.transform.eulerAngles.y,
                    wheelColors.transform.eulerAngles.z + wheelRotation);

                // Writes back only the alpha, so the colour tint of both renderers is kept while
                // they fade in.
                wheelSpinning.GetComponent<Renderer>().material.color = new Color(
                    wheelSpinning.GetComponent<Renderer>().material.color.r,
                    wheelSpinning.GetComponent<Renderer>().material.color.g,
                    wheelSpinning.GetComponent<Renderer>().material.color.b, alpha);
                wheelColors.GetComponent<Renderer>().material.color = new Color(
                    wheelColors.GetComponent<Renderer>().material.color.r,
                    wheelColors.GetComponent<Renderer>().material.color.g,
                    wheelColors.GetComponent<Renderer>().material.color.b, alpha);
            }

            // Also runs every frame before any wash. The ease factor of ten times deltaTime makes
            // the spin die down much faster than it built up, while alpha fades back to 0.
            if (!washing)
            {
                alpha = Mathf.Lerp(alpha, 0, Time.deltaTime);
                rotationTime = Time.deltaTime * 10;
                wheelRotation = Mathf.Lerp(wheelRotation, 0, rotationTime);

                wheelColors.transform.eulerAngles = new Vector3(
                    wheelColors.transform.eulerAngles.x,
                    wheelColors.transform.eulerAngles.y,
                    wheelColors.transform.eulerAngles.z + wheelRotation);

                wheelSpinning.GetComponent<Renderer>().material.color = new Color(
                    wheelSpinning.GetComponent<Renderer>().material.color.r,
                    wheelSpinning.GetComponent<Renderer>().material.color.g,
                    wheelSpinning.GetComponent<Renderer>().material.color.b, alpha);
                wheelColors.GetComponent<Renderer>().material.color = new Color(
                    wheelColors.GetComponent<Renderer>().material.color.r,
                    wheelColors.GetComponent<Renderer>().material.color.g,
                    wheelColors.GetComponent<Renderer>().material.color.b, alpha);
            }
        }

        /// <summary>
        /// Wash timeline of 8 s in total. At 0.5 s the spin sound plays and auto-start is disabled.
        /// At 5 s the spin stops and the hanging voice begins. At 8 s the wheel is hidden, the door
        /// opens and tending is allowed.
        /// </summary>
        IEnumerator washingAction()
        {
            yield return new WaitForSeconds(0.5f);
            if (!centrifugateSound)
            {
                UtilSound.PlaySound("Game/04L", ".wav");
                centrifugateSound = true;
            }
            CannotWash();

            yield return new WaitForSeconds(4.5f);

            StopWashing();
            StartCoroutine(hangVoice());
            yield return new WaitForSeconds(3f);
            wheelColors.SetActive(false);

            OpenDoor();
            StartBlink();

            // Zeroing the controller timer makes its CheckClothes reminder count from the moment
            // tending becomes possible.
            laundryManager.timeSinceStarted = 0f;
            canTend = true;
        }

        IEnumerator hangVoice()
        {
            // Waits the full length of the first clip, as returned by PlayVoiceLength, so the
            // second clip follows it without overlap.
            yield return new WaitForSeconds(UtilSound.PlayVoiceLength("Other/99", 122, ".wav"));
            UtilSound.PlayVoice("Other/100", 123, ".wav");
        }        

        public void SelectRandomCloth()
        {
            // Returns with no effect once all five pool indices are used.
            if (intsChoosed.Count <= 0) return;

            ((LaundryPinRopeManager) laundryManager.laundryPinRopeManager).StartBlink();

            int randomInt = intsChoosed[Random.Range(0, intsChoosed.Count)];
            intsChoosed.Remove(randomInt);

            // The new cloth appears under the pointer, using the name of the starter cloth at the
            // drawn index; starterClothes needs at least five entries.
            instantiateInteractableCloth(
                ((LaundryBasketManager) laundryManager.laundryBasketManager).starterClothes[randomInt].name,
                Camera.main.ScreenToWorldPoint(Input.mousePosition));
            leftClothesOutside--;
            PutClothesOutside();

            // Cancels any coroutine on the controller, such as delayed voice lines from G1 to G3
            // or a running ShowBubble, before the cloth voice plays.
            laundryManager.StopAllCoroutines();
            // Must come after instantiateInteractableCloth, which sets the objectEnum this voice
            // reads.
            washingMachineListener.clothesVoice(
                ((LaundryInteractionManager) laundryManager.laundryInteractionManager).objectEnum);
            // Stops the controller's CheckClothes reminder until tending is enabled again.
            canTend = false;
        }

        void blink()
        {
            if (blinking) {
                // Elapsed time is divided by 10 for a slow pulse between 0.994 and 1.1. When not
                // blinking, the scale rests at 0.944.
                float value = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / 10 , 0.994f, 1.1f);
                interiorWashingMachine.transform.localScale =
                    new Vector3(value, value, 1);
            }
            else
                interiorWashingMachine.transform.localScale = new Vector3(0.944f,0.944f,1f);
        }

        void instantiateInteractableCloth(string nameOfCloth, Vector2 instantiatePosition)
        {
            Sprite spriteCloth = null;

            // Matches the name against LaundryCloth members case-insensitively. With no match,
            // spriteCloth stays null and the spriteCloth.texture call below throws.
            foreach (LaundryCloth sprite in System.Enum.GetValues(typeof(LaundryCloth)))
            {
                if (nameOfCloth.ToLower() == sprite.ToString().ToLower())
                {
                    spriteCloth = ResourcesMgr.instance.LoadFromBundle<Sprite>(
                        "Assets/Graphics/Laundry/Clothes/Wrinkled/" + sprite + ".png", Model.Bundle.Type.other);
                    laundryManager.laundryInteractionManager.objectEnum = sprite;
                }
            }

            // The prefab path uses nameOfCloth exactly as passed, while the wrinkled sprite path
            // uses the enum's own spelling.
            var instantiatedCloth = Instantiate(ResourcesMgr.instance.LoadFromBundle<GameObject>(
                "Assets/Graphics/Laundry/" + nameOfCloth + ".prefab", Model.Bundle.Type.other));
            instantiatedCloth.name = nameOfCloth;
            instantiatedCloth.transform.position =
                new Vector3(instantiatePosition.x, instantiatePosition.y, -0.01f);
            instantiatedCloth.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            instantiatedCloth.GetComponent<SpriteRenderer>().sortingOrder = 150;
            instantiatedCloth.GetComponent<SpriteRenderer>().sprite = spriteCloth;

            instantiatedCloth.tag = "LaundryWashedCloth";
            instantiatedCloth.layer = LayerMask.NameToLayer("NoMyselfUI");

            // Continuous detection and no sleeping keep the dropped cloth simulated every frame;
            // the heavier gravity scale makes it fall faster.
            Rigidbody2D rb = instantiatedCloth.AddComponent<Rigidbody2D>();
            rb.sleepMode = RigidbodySleepMode2D.NeverSleep;
            rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            rb.angularDrag = 4f;
            rb.mass = 5;
            rb.gravityScale = 2f;

            instantiatedCloth.GetComponent<Renderer>().material = new Material(Shader.Find("RalrezoHome/BlendTexture"));
            instantiatedCloth.GetComponent<Renderer>().material.SetTexture("_MainTex", spriteCloth.texture);

            // Hands the spawned cloth to the interaction manager as its current touched object.
            laundryManager.laundryInteractionManager.objectTouched = instantiatedCloth;
        }

        void startWashingAutomatic()
        {
            // The timer only counts while washing is allowed but hasn't started. It is never
            // reset, so time from earlier allowed periods carries over.
            if (canStartWashing && !washing && !automatic)
            {
                timeToStartAutomatic += Time.deltaTime;

                if (timeToStartAutomatic >= timeOutWashingMachine)
                {
                    ((LaundryWashingMachineManager) laundryManager.laundryWashingMachineManager).StopOnBlink();
                    ((LaundryWashingMachineManager) laundryManager.laundryWashingMachineManager).StartWashing();
                }
            }
        }
    }
}
