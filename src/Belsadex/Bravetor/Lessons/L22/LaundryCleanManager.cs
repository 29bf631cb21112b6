/*
 * Runs the scrubbing step for one washable at a time. StartCleaning picks the object and arms
 * cleaning, after which Update feeds the mask render texture into its material each frame.
 * MovingCleaner, called from outside, loops the scrub sound and places a brush sprite. Releasing
 * the mouse starts CheckTextures, which counts pixels so that a later HandleEvents can end the
 * objective. WashableToMarker then glides the item onto its marker, and when MarkersLeft reaches
 * zero, Finish ends the lesson and returns to the menu.
 */
using UnityEngine;
using System.Collections;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L22  {

    public class LaundryCleanManager : MonoBehaviour {
        public LaundryController LaundryManager;

        public Camera RenderCamera;
        public Camera CheckCamera;
        public GameObject RenderClear;
        public GameObject Cleaner;
        public GameObject ObjectToClean;
        RenderTexture Mask;
        RenderTexture Check;
        int PixelsOfObject = 0;
        int PixelsColored = 0;
        public int PixelThreeshold = 50;
        public int MarkersLeft = 5;
        int MarkerWashableIndex;

        float StartTime = 0;

        Color[] MaskColors;
        Color[] CheckColors;
        GameObject InstantiatedMaskSprite;

        bool Cleaning;
        bool Cleaned;
        bool Adjust;


        void Update() {
            CleaningAction();
            HandleEvents();
        }

        public void StartCleaning(GameObject toClean) {
            ObjectToClean = toClean;
            Cleaning = true;
            Mask = RenderCamera.targetTexture;
            GL.Clear(false, true, Color.black);
            Check = CheckCamera.targetTexture;
            GL.Clear(false, true, Color.black);
            // Clearing only depth keeps earlier colour in the render camera's target, so brush
            // strokes build up in the mask across frames.
            RenderCamera.clearFlags = CameraClearFlags.Depth;
        }

        public bool CanClean() {
           return Cleaning;
        }

        void CleaningAction() {
            if (!Cleaning || ObjectToClean == null) {
                return;
            }

            //Render Texture
            ObjectToClean.GetComponent<Renderer>().material.SetTexture("_Mask", Mask);
        }

        public void MovingCleaner() {
            AudioEngine.Sound("Game/11L", "Clean").SetFormat(AudioFormat.wav).SetVolume(100).Loop(true).Play();
            // The sprite swap and collider rebuild happen only while the cleaner still shows
            // another sprite. The fresh PolygonCollider2D takes the outline of the new sprite.
            if (Cleaner.GetComponent<SpriteRenderer>().sprite != LaundryManager.PinRopeManager.CleanerSprites[0]) {
                Cleaner.GetComponent<SpriteRenderer>().sortingOrder = 306;
                Cleaner.GetComponent<SpriteRenderer>().sprite = LaundryManager.PinRopeManager.CleanerSprites[0];
                Destroy(Cleaner.GetComponent<Collider2D>());
                Cleaner.AddComponent<PolygonCollider2D>();
            }
            InstantiateMaskSprite(transform.InverseTransformPoint(Cleaner.transform.position));
        }

        void InstantiateMaskSprite(Vector2 position) {
            // The brush object is created on the first call and reused after that, kept as a child
            // of the cleaner.
            if (InstantiatedMaskSprite == null) {
                InstantiatedMaskSprite = new GameObject("Brush");
                InstantiatedMaskSprite.layer = LayerMask.NameToLayer("TransparentFX");
                InstantiatedMaskSprite.transform.localScale = new Vector3(1f, 1f, 1f);
                SpriteRenderer iconRenderer = InstantiatedMaskSprite.AddComponent<SpriteRenderer>();
                iconRenderer.sprite = LaundryManager.PinRopeManager.CleanerSprites[2];
                InstantiatedMaskSprite.transform.parent = Cleaner.transform;
            }
            InstantiatedMaskSprite.transform.position = position;

            RenderClear.SetActive(false);
        }

        void HandleEvents() {
            // Example: with 1000 object pixels and a threshold of 50, 950 coloured pixels count as
            // cleaned and 949 do not. The zero checks stop completion before any texture check has
            // run.
            if (PixelsColored >= PixelsOfObject - PixelThreeshold && PixelsColored != 0 && PixelsOfObject != 0) {
                Cleaned = true;
            }

            if (Cleaned) {
                Cleaning = false;
                // Zeroing the counts here stops this completion block from running again on the
                // next frame.
                PixelsColored = 0;
                PixelsOfObject = 0;
                Cleaned = false;
                Cleaner.GetComponent<Rigidbody2D>().isKinematic = true;
                Cleaner.GetComponent<SpriteRenderer>().sprite = LaundryManager.PinRopeManager.CleanerSprites[1];
                Destroy(Cleaner.GetComponent<Collider2D>());
                Cleaner.AddComponent<PolygonCollider2D>();
                LaundryManager.AdjustBalloon = false;
                LaundryManager.PinRopeManager.ActivateInteraction(false);
                LaundryManager.Correct();
                LaundryManager.FinishObjective();
			}

            if (Adjust) {
                Cleaner.transform.position = Vector3.Lerp(Cleaner.transform.position, new Vector3(7, -3.04f, 0), Time.deltaTime * 10);
				for (int i = 0; i < LaundryManager.MarkerManager.elements.Count; i++) {
                    if (LaundryManager.MarkerManager.elements[i].name == ObjectToClean.name) {
                        MarkerWashableIndex = i;
                        Vector3 newPlace = LaundryManager.MarkerManager.GetElementPos(i);
                        newPlace.z--;
                        WashableModel model = ObjectToClean.GetComponent<WashableModel>();
                        // The lerp factor is the number of seconds since StartTime, and
                        // Vector3.Lerp clamps it at 1. At half a second, each frame covers half of
                        // the remaining distance, and at one second the item lands on the target.
                        // That target sits one unit lower in z than its marker, and the matching
                        // index is stored for MarkElement.
                        ObjectToClean.transform.position = Vector3.Lerp(ObjectToClean.transform.position, newPlace, Time.timeSinceLevelLoad - StartTime);
                        ObjectToClean.transform.eulerAngles = Vector3.Lerp(ObjectToClean.transform.eulerAngles, Vector3.zero, Time.timeSinceLevelLoad - StartTime);
                        ObjectToClean.transform.localScale = Vector3.Lerp(ObjectToClean.transform.localScale, model.CleaningScale, Time.timeSinceLevelLoad - StartTime);      
                    }
				}
			}

            if (LaundryManager.InteractionManager.ObjectTouched == null) {
                return;
            }
            if (LaundryManager.InteractionManager.ObjectTouched == Cleaner) {
                // Releasing the mouse over the cleaner starts the pixel count, which finishes only
                // after the frame has rendered, so completion is detected on a later frame.
                if (Input.GetMouseButtonUp(0)) {
                    AudioEngine.Sound("Game/12L").SetFormat(AudioFormat.wav).Play();
                    StartCoroutine(CheckTextures());

                    Cleaner.GetComponent<Rigidbody2D>().isKinematic = true;

                    AudioEngine.StopSound("Clean");
                }
            }
        }

        IEnumerator CheckTextures() {
            // Waiting for the end of the frame lets both cameras finish rendering before their
            // targets are read.
            yield return new WaitForEndOfFrame();

            PixelsColored = 0;
            Texture2D maskTex = new Texture2D(256, 256);
            Texture2D checkTex = new Texture2D(256, 256);
            //Read over Mask
            RenderTexture.active = Mask;
            maskTex.ReadPixels(new Rect(0, 0, Mask.width, Mask.height), 0, 0);
            maskTex.Apply();
            //Read over Check Texture
            RenderTexture.active = Check;
            checkTex.ReadPixels(new Rect(0, 0, Check.width, Check.height), 0, 0);
            checkTex.Apply();

            MaskColors = maskTex.GetPixels(0, 0, 256, 256);
            CheckColors = checkTex.GetPixels(0, 0, 256, 256);
            Destroy(maskTex);
            Destroy(checkTex);
            // Object pixels are check pixels that are not exactly black. Coloured pixels are those
            // where the mask is fully white and the check pixel has a nonzero grayscale, counted
            // over all 65536 pixels of the 256 by 256 read.
            PixelsOfObject = 0;
            for (int length = 0; length < MaskColors.Length; length++) {
                if (CheckColors[length] != Color.black) {
                    PixelsOfObject++;
                }
                if (MaskColors[length].grayscale == 1) {
                    if (CheckColors[length].grayscale != 0) {
                        PixelsColored++;
                    }
                }
            }
        }

		/// <summary>
		/// Timeline: show the marker and wait one second. Glide the item for half a second, then
		/// mark it and hide it. Wait another half second, then decrement MarkersLeft, pick the next
		/// washable, close the marker and destroy the item. The last 3.5 second wait only delays
		/// when the coroutine ends.
		/// </summary>
		public IEnumerator WashableToMarker() {
            LaundryManager.MarkerManager.ShowMarker();
            yield return new WaitForSeconds(1);
            Adjust = true;
            StartTime = Time.timeSinceLevelLoad;
            ObjectToClean.layer = LayerMask.NameToLayer("UI");
			ObjectToClean.GetComponent<SpriteRenderer>().sortingLayerName = "Normal";
			yield return new WaitForSeconds(.5f);

			LaundryManager.MarkerManager.MarkElement(MarkerWashableIndex);
			ObjectToClean.SetActive(false);
			yield return new WaitForSeconds(.5f);

            MarkersLeft--;
			LaundryManager.PinRopeManager.SelectRandomWashable();
			LaundryManager.MarkerManager.CloseMarker(false);
			Adjust = false;
			Destroy(ObjectToClean);
			ObjectToClean = null;
			RenderClear.SetActive(true);

			if (MarkersLeft == 0) {
				StartCoroutine(Finish());
			}


            yield return new WaitForSeconds(3.5f);
		}

		public float CorrectVoice(int timesCorrect) {
            float waitTime = 0;
			// Random.Range with int bounds excludes the upper bound, so the first five corrects
			// choose evenly among six clips (0 to 5) and later ones among two. The returned clip
			// length lets callers wait for the voice to end.
			if (timesCorrect < 5) {
				int randomNumber = Random.Range(0, 6);
				switch (randomNumber) {
					case 0:
					waitTime = AudioEngine.Voice("CO1/1").SetFormat(AudioFormat.mp3).Play().GetLength();
						break;
					case 1:
					waitTime = AudioEngine.Voice("CO1/3").SetFormat(AudioFormat.mp3).Play().GetLength();
						break;
					case 2:
					waitTime = AudioEngine.Voice("CO1/4").Play().GetLength();
						break;
					case 3:
					waitTime = AudioEngine.Voice("CO1/5").Play().GetLength();
						break;
					case 4:
					waitTime = AudioEngine.Voice("CO1/6").Play().GetLength();
						break;
					case 5:
					waitTime = AudioEngine.Voice("CO1/8").Play().GetLength();
						break;
				}
			}
			else {
				int randomValue = Random.Range(0, 2);
				if (randomValue == 0) {
					waitTime = AudioEngine.Voice("CO1/9").Play().GetLength();
				}
				else {
					waitTime = AudioEngine.Voice("CO1/10").SetFormat(AudioFormat.mp3).Play().GetLength();
				}
			}

            return waitTime;
		}

        /// <summary>
        /// Goes to the menu eight seconds after the final marker, the character's finish animation
        /// and FinishLesson are triggered.
        /// </summary>
        IEnumerator Finish() {
            LaundryManager.AdjustBalloon = false;
            LaundryManager.MarkerManager.ShowMarkerFinal();
            LaundryManager.CharacterManager.FinishAnimation();
            LaundryManager.FinishLesson();
            yield return new WaitForSeconds(8);
            LaundryManager.GoToMenu();
		}
    }

}
