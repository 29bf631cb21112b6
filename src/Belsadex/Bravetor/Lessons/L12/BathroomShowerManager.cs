/*
 * Runs the shower step of the bathroom scene. ShowObjects slides the shower props to their max
 * positions and raises the character. EnableParticleEmission starts the water, and while it runs
 * checkDistance times it, queues sponge bubbles for shrinking and, at 0.7 seconds of water, can
 * complete the step. Completion goes through the dryerVoice and hideShower coroutines, which hide
 * the props again and show the dryer objects. Update polls every helper each frame, and the easing
 * depends on startTime, set by ShowObjects or HideObjects, and on objectState, which checkLimit
 * returns to none.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class BathroomShowerManager : MonoBehaviour
    {
        /// <summary>
        /// Direction the props are being eased in; with none, checkObjects leaves them where they
        /// are.
        /// </summary>
        enum ObjectState
        {
            showing,
            hiding,
            none
        }

        public MH4Controller bathroomManager;
        public GameObject shower;
        /// <summary>
        /// Each entry is eased to maxLimit while showing and to minLimit while hiding; the limits
        /// are filled by the context menu tools further down.
        /// </summary>
        public ObjectsToShow[] objectsToShow;
        public bool debugShow;
        public ParticleSystem waterDrops;
        public bool adjust;
        public bool canUseSponge;
        public bool spongeFinish;
        public bool showerFinish;
        public bool spongeVoice;
        /// <summary>
        /// Level-load time at which the current show or hide began; the seconds since then serve as
        /// the Lerp fraction in checkObjects.
        /// </summary>
        float startTime;
        /// <summary>
        /// Seconds the water has run since the last Enable or DisableParticleEmission; it grows
        /// only while showering is true.
        /// </summary>
        float timeShowering;
        float randomTime;
        ObjectState objectState = ObjectState.none;
        bool showering;
        /// <summary>
        /// Latches once the sponge listener reports a soaped distance of 0.7 or more; this class
        /// never clears it.
        /// </summary>
        bool soapEarned;

        [System.Serializable]
        public class ObjectsToShow
        {
            [HideInInspector]
            public string objectName;
            public GameObject gameObject;
            public Vector2 minLimit;
            public Vector2 maxLimit;
        }

        /// <summary>
        /// Bubble transforms waiting to be shrunk and destroyed by adjustBubbles; the same
        /// transform can be queued more than once.
        /// </summary>
        List<Transform> bubblesToAdjust = new List<Transform>();


        /// <summary>
        /// checkObjects moves the props before checkLimit tests them against maxLimit, so the state
        /// drops to none in the same frame the props arrive.
        /// </summary>
        void Update()
        {
            checkObjects();
            checkLimit();
            checkDistance();
            checkWaterTime();
            adjustSponge();
            adjustBubbles();
            DebugMode();
        }

        /// <summary>
        /// Resetting startTime makes the Lerp fraction in checkObjects count from zero again for
        /// the slide-in.
        /// </summary>
        public void ShowObjects()
        {
            objectState = ObjectState.showing;
            startTime = Time.timeSinceLevelLoad;
            GAF.Core.GAFBakedAnimator characterAnimator = bathroomManager.character.GetComponent<GAF.Core.GAFBakedAnimator>();
            // Layer value 8 while showering and 2 after HideObjects; the deactivate and activate
            // pair runs OnDisable and OnEnable on the character after the change.
            characterAnimator.settings.spriteLayerValue = 8;
            bathroomManager.character.SetActive(false);
            bathroomManager.character.SetActive(true);
            canUseSponge = true;
        }

        public void HideObjects()
        {
            objectState = ObjectState.hiding;
            startTime = Time.timeSinceLevelLoad;
            GAF.Core.GAFBakedAnimator characterAnimator = bathroomManager.character.GetComponent<GAF.Core.GAFBakedAnimator>();
            characterAnimator.settings.spriteLayerValue = 2;
            bathroomManager.character.SetActive(false);
            bathroomManager.character.SetActive(true);
            bathroomManager.characterSetup.animator.SetTrigger("Wet2");
            spongeFinish = true;
            showerFinish = true;
            // The looping showerSound started by the character sound managers is stopped here for
            // Cowy and Lisa; for Billy and Elliot it is stopped earlier, when the water starts.
            if (bathroomManager.animal == Character.Cowy || bathroomManager.animal == Character.Lisa)
            {
                AudioEngine.StopSound("showerSound");
            }
        }

        /// <summary>
        /// Lerp clamps its fraction to 0..1, and the fraction is the seconds since startTime, so
        /// each frame closes that share of the remaining gap; for example, 0.25 s in, a prop 4
        /// units away moves 1 unit, and from one second on it lands exactly on its limit.
        /// </summary>
        void checkObjects()
        {
            if(objectState == ObjectState.showing)
            {
                for(int i = 0; i < objectsToShow.Length; i++)
                {
                    objectsToShow[i].gameObject.transform.localPosition = Vector3.Lerp(objectsToShow[i].gameObject.transform.localPosition, objectsToShow[i].maxLimit, Time.timeSinceLevelLoad - startTime);
                    // The character is eased inside the loop, so it is stepped once per entry in
                    // objectsToShow each frame; the two-argument Vector3 sets z to 0.
                    bathroomManager.characterSetup.transform.localPosition = Vector3.Lerp(bathroomManager.characterSetup.transform.localPosition,
                                                                                          new Vector3(bathroomManager.characterSetup.transform.localPosition.x, bathroomManager.characterSetup.offsetCharacterShower),
                                                                                          Time.timeSinceLevelLoad - startTime);
                }
            }
            // Nothing returns the hiding state to none, so these Lerps keep pulling toward
            // minLimit until the next ShowObjects.
            if(objectState == ObjectState.hiding)
            {
                for(int i = 0; i < objectsToShow.Length; i++)
                {
                    objectsToShow[i].gameObject.transform.localPosition = Vector3.Lerp(objectsToShow[i].gameObject.transform.localPosition, objectsToShow[i].minLimit, Time.timeSinceLevelLoad - startTime);
                    bathroomManager.characterSetup.transform.localPosition = Vector3.Lerp(bathroomManager.characterSetup.transform.localPosition,
                                                                                          new Vector3(bathroomManager.characterSetup.transform.localPosition.x, bathroomManager.characterSetup.offsetCharacterDry),
                                                                                          Time.timeSinceLevelLoad - startTime);
                }

            }
        }

        /// <summary>
        /// The water loop is named water so DisableParticleEmission can stop it; the shower timer
        /// restarts from zero.
        /// </summary>
        public void EnableParticleEmission()
        {
            AudioEngine.Sound("Game/09B", "water", ".wav").Loop(true).Play();
            ParticleSystem.EmissionModule em = waterDrops.emission;
            em.enabled = true;
            timeShowering = 0;
            showering = true;
            if (bathroomManager.animal == Character.Billy || bathroomManager.animal == Character.Elliot)
            {
                AudioEngine.StopSound("showerSound");
            }
        }

        public void DisableParticleEmission()
        {
            AudioEngine.StopSound("water");
            ParticleSystem.EmissionModule em = waterDrops.emission;
            em.enabled = false;
            timeShowering = 0;
            showering = false;

        }

        void checkWaterTime()
        {
            if (showering)
            {
                timeShowering += Time.deltaTime;
            }
        }

        /// <summary>
        /// From 0.1 s of water, one random bubble is queued each frame; at 0.7 s every bubble is
        /// released and the step is reported.
        /// </summary>
        void checkDistance()
        {
            if (bathroomManager.spongeListener.distanceSoaped >= 0.7f && !soapEarned)
            {
                soapEarned = true;
            }

            // Both early returns also skip the completion block below, so the step finishes only
            // while bubblesParent exists and has at least one child, which also keeps
            // bubblesParent non-null there.
            if (timeShowering >= 0.1f)
            {
                if (bathroomManager.spongeListener.bubblesParent == null)
                {
                    return;
                }
                int bubbleCount = bathroomManager.spongeListener.bubblesParent.transform.childCount;
                if (bubbleCount <= 0)
                {
                    return;
                }
                // Random.Range with int bounds excludes the upper one, so the index runs from 0 to
                // bubbleCount minus 1.
                bubblesToAdjust.Add(bathroomManager.spongeListener.bubblesParent.transform.GetChild(Random.Range(0, bubbleCount)));
            }

            if (showering && timeShowering >= 0.7f)
            {
                // Clearing isKinematic hands the bubbles to the physics engine while adjustBubbles
                // shrinks them.
                var item = bathroomManager.spongeListener.bubblesParent.GetComponentsInChildren<Rigidbody2D>();
                for (int i = 0; i < item.Length; i++)
                {
                    item[i].isKinematic = false;
                }

                // GetComponentsInChildren includes the parent's own transform, so bubblesParent
                // itself is queued and later destroyed with its children.
                bubblesToAdjust.AddRange(bathroomManager.spongeListener.bubblesParent.GetComponentsInChildren<Transform>().ToList());
                for (int i = 0; i < item.Length; i++)
                {
                    item[i].isKinematic = false;
                }

                // Clearing showering and the timer keeps this block from firing again; the sponge
                // is then frozen, drawn at sorting order 6 and its listener switched off.
                timeShowering = 0;
                showering = false;
				bathroomManager.spongeListener.distanceSoaped = 0;
				bathroomManager.spongeListener.GetComponent<Collider2D>().enabled = false;
                bathroomManager.spongeListener.GetComponent<Rigidbody2D>().isKinematic = true;
                bathroomManager.spongeListener.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 6;
                bathroomManager.spongeListener.enabled = false;
                bathroomManager.SendMessageToGameManager("Correct");
                bathroomManager.SendMessageToGameManager("FinishObjective");
                // Both coroutines run side by side: dryerVoice prompts the next objective while
                // hideShower waits three seconds before removing the shower. Setting adjust starts
                // the sponge easing in adjustSponge.
                StartCoroutine(dryerVoice());
                StartCoroutine(hideShower());
                adjust = true;
            }
        }

        /// <summary>
        /// At 60 fps each frame takes about 3.3 percent off the scale, so a bubble at scale 1
        /// reaches 0.1 after about 68 frames, roughly 1.1 seconds, and is destroyed.
        /// </summary>
        void adjustBubbles()
        {
            for (int i = 0; i < bubblesToAdjust.Count; i++)
            {
                // A destroyed object compares equal to null in Unity, as happens to later copies
                // of a transform queued twice. Returning after any removal lets at most one entry
                // leave per frame, and later entries skip scaling that frame.
                if (bubblesToAdjust[i] == null)
                {
                    bubblesToAdjust.RemoveAt(i);
                    return;
                }
                bubblesToAdjust[i].localScale = Vector2.Lerp(bubblesToAdjust[i].localScale, Vector2.zero, Time.deltaTime * 2f);
                if (bubblesToAdjust[i].localScale.x <= 0.1f)
                {
                    Destroy(bubblesToAdjust[i].gameObject);
                    bubblesToAdjust.RemoveAt(i);
                    return;
                } 
            }           
        }

        public void spongeFinished()
        {
            bathroomManager.SendMessageToGameManager("Correct");
            bathroomManager.SendMessageToGameManager("FinishObjective");
            bathroomManager.SendMessageToGameManager("StartObjective", LessonObjectiveWords.words_L12[BathroomObjects.Shower]);
        }

        /// <summary>
        /// Waits for the voice matching the gender plus the controller's gap, then starts the dryer
        /// objective; any other gender skips the wait.
        /// </summary>
        IEnumerator dryerVoice()
        {
            switch (bathroomManager.gender)
			{
				case Gender.Female:
					yield return new WaitForSeconds(AudioEngine.Voice("Other/83").Play().GetLength() + MH4Controller.TIME_BETWEEN_SOUNDS);
					break;
				case Gender.Male:
					yield return new WaitForSeconds(AudioEngine.Voice("Other/83bis").Play().GetLength() + MH4Controller.TIME_BETWEEN_SOUNDS);
					break;
			}

			bathroomManager.SendMessageToGameManager("StartObjective", LessonObjectiveWords.words_L12[BathroomObjects.Dryer]);
        }

        /// <summary>
        /// Reward marker 1 is given at once; interaction stays disabled through the one-second gap
        /// between hiding the shower and showing the dryer objects.
        /// </summary>
        IEnumerator hideShower()
        {
            bathroomManager.markerManager.RewardEarned(1, true, 1);
            yield return new WaitForSeconds(3);
            bathroomManager.bathroomInteractionManager.DisableInteraction();
            bathroomManager.bathroomShowerManager.shower.GetComponent<Collider2D>().enabled = false;
            DisableParticleEmission();
            HideObjects();
            yield return new WaitForSeconds(1f);
            bathroomManager.bathroomDryerManager.ShowObjects();
            bathroomManager.bathroomInteractionManager.EnableInteraction();
        }

        /// <summary>
        /// Unity's Vector2 equality allows a tiny tolerance; arrival comes once the Lerp fraction
        /// in checkObjects passes one, and any single prop at its maxLimit ends the state.
        /// </summary>
        void checkLimit()
        {
            for(int i = 0; i < objectsToShow.Length; i++)
            {
                if((Vector2)objectsToShow[i].gameObject.transform.localPosition == objectsToShow[i].maxLimit)
                {
                    objectState = ObjectState.none;
                }
            }
        }

        /// <summary>
        /// Copies each prop's GameObject name into its hidden objectName field.
        /// </summary>
        [ContextMenu("Name Array")]
        void nameArray()
        {
            for(int i = 0; i < objectsToShow.Length; i++)
            {
                objectsToShow[i].objectName = objectsToShow[i].gameObject.name;
            }
        }

        /// <summary>
        /// Overwrites every maxLimit with the prop's current local position, so place the props in
        /// their shown positions first; z is dropped by the Vector2 conversion.
        /// </summary>
        [ContextMenu("Warning! - Fill Max Limit")]
        void maxLimitArray()
        {
            for(int i = 0; i < objectsToShow.Length; i++)
            {
                objectsToShow[i].maxLimit = objectsToShow[i].gameObject.transform.localPosition;
            }
        }

        /// <summary>
        /// Overwrites every minLimit the same way, from the hidden positions.
        /// </summary>
        [ContextMenu("Warning! - Fill Min Limit")]
        void minLimitArray()
        {
            for (int i = 0; i < objectsToShow.Length; i++)
            {
                objectsToShow[i].minLimit = objectsToShow[i].gameObject.transform.localPosition;
            }
        }

        /// <summary>
        /// Snaps the props to their stored limits, to check them in the scene.
        /// </summary>
        [ContextMenu("Reposition Min Limit")]
        void repositionObjectsMinLimit()
        {
            for(int i = 0; i < objectsToShow.Length; i++)
            {
                objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].minLimit;
            }
        }

        [ContextMenu("Reposition Max Limit")]
        void repositionObjectsMaxLimit()
        {
            for (int i = 0; i < objectsToShow.Length; i++)
            {
                objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].maxLimit;
            }
        }

        /// <summary>
        /// Fraction deltaTime times 10 closes about a sixth of the gap per frame at 60 fps; Unity's
        /// approximate Vector3 equality then ends the easing.
        /// </summary>
        void adjustSponge()
        {
            if (adjust)
            {
                bathroomManager.spongeListener.transform.localPosition = Vector3.Lerp(bathroomManager.spongeListener.transform.localPosition,
                                                                                      new Vector3(-1.78f, 1.86f, 0f),
                                                                                      Time.deltaTime * 10);
                bathroomManager.spongeListener.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 6;

            }

            if(adjust && bathroomManager.spongeListener.transform.localPosition == new Vector3(-1.78f, 1.86f, 0f))
            {
                adjust = false;
            }
        }

        /// <summary>
        /// From showing, HideObjects sets hiding and the next check at once calls ShowObjects, so
        /// the state ends at showing; from hiding it shows, and from none nothing happens. The flag
        /// clears itself after one use.
        /// </summary>
        void DebugMode()
        {
            if (debugShow)
            {
                if(objectState == ObjectState.showing)
                {
                    HideObjects();
                }

                if (objectState == ObjectState.hiding)
                {
                    ShowObjects();
                }

                debugShow = false;
            }
        }
    }
}
