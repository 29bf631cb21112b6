/*
 * Animates a glass filling and emptying at the tap by driving the _Fill and _Reverse floats of
 * shared shader materials. StartStream grows the water stream; once it is nearly full it reverses
 * and the glass mask fills. StartToEmpty drains the mask, and Reset clears the flags and the mask.
 * Update runs the followers every frame, in edit mode as well, and each easing uses the seconds
 * since startTime as a growing Lerp fraction.
 */
using System.Collections;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
    [ExecuteInEditMode]
    public class BathroomTapManager : MonoBehaviour
    {

        public MH4Controller bathroomManager;
        public bool canMoveGlass;
        public GameObject waterTop;
        public GameObject waterStream;
        public GameObject waterMask;
        bool started;
        bool streaming;
        bool empty;
        float scaleTime;
        float waterLevel;
        float streamLevel;
        float startTime;
        /// <summary>
        /// At mask fill 0.91 the surface sits at 0.91 × 2.9 − 1.57 ≈ 1.07 with x scale 0.75 + 0.91
        /// / 3.5 ≈ 1.01; at fill 0 it sits at −1.57 with scale 0.75.
        /// </summary>
        public float multiplier = 2.9f;
        public float divider = 3.5f;
        public float offset = 1.57f;

        void Update()
        {
            topFollowWater();
            streamFollowWater();
            fillWater();
            emptyWater();
        }

        /// <summary>
        /// sharedMaterial edits change the material asset and outlast play mode in the editor, so
        /// the stream values are zeroed on load.
        /// </summary>
        void Awake()
        {
            waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", 0);
            waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Reverse", 0);
        }

        public void StartStream()
        {
            startTime = Time.timeSinceLevelLoad;
            waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", 0);
            waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Reverse", 0);
            streaming = true;
            started = true;
            StartCoroutine(fillSound());
        }

        IEnumerator fillSound()
        {
            yield return new WaitForSeconds(0.5f);
            AudioEngine.Sound("Game/01B").Play();
        }

        /// <summary>
        /// Stops the stream and starts the clock that emptyWater uses.
        /// </summary>
        public void StartToEmpty()
        {
            startTime = Time.timeSinceLevelLoad;
            streaming = false;
            started = false;
            empty = true;
        }

        public void Reset()
        {
            startTime = 0;
            streaming = false;
            started = false;
            empty = false;
            waterMask.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", 0);
        }

        /// <summary>
        /// Between 0 and 0.01 the first test hides the surface and the second shows it again, so it
        /// is hidden only at a fill of 0 or below.
        /// </summary>
        void topFollowWater()
        {
            waterLevel = waterMask.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill");
            if (waterLevel <= 0.01f)
            {
                 waterTop.SetActive(false);
            }

            if (waterLevel > 0)
            {
                waterTop.SetActive(true);
            }

            waterTop.transform.localPosition = new Vector2(waterTop.transform.localPosition.x, waterLevel * multiplier - offset);
            waterTop.transform.localScale = new Vector3(0.75f + waterLevel / divider, 1f, 1f);

        }

        /// <summary>
        /// Runs only after StartStream and before StartToEmpty or Reset. The glass fills only once
        /// streaming stops, toward 0.91 with fraction elapsed/50: at 5 s each frame closes 10
        /// percent of the gap, and at 50 s it is full.
        /// </summary>
        void streamFollowWater()
        {
            if (!started)
            {
                return;
            }
            streamLevel = waterStream.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill");
            if (!streaming)
            {
                waterMask.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", Mathf.Lerp(waterMask.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill"),
                                                                                               0.91f,
                                                                                               (Time.timeSinceLevelLoad - startTime) / 50));
            }

            // Once fillWater sets _Reverse, the stream is cut to 0 when it falls to 0.35, and
            // canMoveGlass lets the glass be moved.
            if(waterStream.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill") <= 0.35f &&
            waterStream.GetComponent<Renderer>().sharedMaterial.GetFloat("_Reverse") == 1)
            {
                waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", 0);
                bathroomManager.bathroomTapManager.canMoveGlass = true;
            }

            // Once the glass holds at least 0.1, the stream drains toward 0 with fraction
            // elapsed/200.
            if(waterLevel >= 0.1f)
            {
                waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", Mathf.Lerp(waterStream.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill"),
                                                                                         0f,
                                                                                         (Time.timeSinceLevelLoad - startTime) / 200));
            }
        }

        /// <summary>
        /// The fraction reaches one six seconds after the last StartToEmpty, when the glass is
        /// empty.
        /// </summary>
        void emptyWater()
        {
            if (empty)
            {
                waterMask.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", Mathf.Lerp(waterMask.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill"),
                                                                                          0f,
                                                                                          (Time.timeSinceLevelLoad - startTime) / 6));
            }
}

        /// <summary>
        /// streamLevel was read earlier this frame by streamFollowWater, so the reversal fires one
        /// frame after the stream passes 0.9.
        /// </summary>
        void fillWater()
        {
            if (streaming)
            {
                waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fill", Mathf.Lerp(waterStream.GetComponent<Renderer>().sharedMaterial.GetFloat("_Fill"),
                                                                                                 1,
                                                                                                 (Time.timeSinceLevelLoad - startTime) / 20));
                if (streamLevel >= 0.9f)
                {
                    streaming = false;
                    waterStream.GetComponent<Renderer>().sharedMaterial.SetFloat("_Reverse", 1);
                }

            }
            // Mirrors the stream every 0.2 s to make it flicker, whether or not water flows; an x
            // scale other than 1 or −1 never flips. The second check sees the scale just set, but
            // scaleTime is already 0, so it does not flip back.
            if (waterStream.transform.localScale.x == 1 && scaleTime >= 0.2f)
            {
                waterStream.transform.localScale = new Vector3(-1, 1, 1);
                scaleTime = 0;
            }

            if (waterStream.transform.localScale.x == -1 && scaleTime >= 0.2f)
            {
                waterStream.transform.localScale = new Vector3(1, 1, 1);
                scaleTime = 0;
            }

            scaleTime += Time.deltaTime;
        }
    }
}
