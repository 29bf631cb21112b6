/*
 * Runs the ironing step. StartIroning sets the cloth and makes the render camera build up a mask,
 * which ironingAction assigns to the cloth's material every frame, while MovingIron places a brush
 * sprite at the iron. When the iron is released, checkTextures counts mask and check pixels, and
 * handleEvents marks the cloth ironed once enough are covered and notifies the controller.
 * clothToMarker then moves the cloth to its marker slot, with handleEvents doing the per-frame
 * movement while adjust is set, and finish ends the lesson after the last cloth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class LaundryIronManager : MonoBehaviour {

		public MH3Controller         laundryManager;
		public Camera               renderCamera;
		public Camera               checkCamera;
		public GameObject           renderClear;
		public GameObject           iron;
		public GameObject           objectToIron;
		/// <summary>
		/// pixelThreeshold is how many object pixels may stay uncovered and still count as ironed;
		/// markersLeft counts clothes still to place, and reaching zero starts finish.
		/// </summary>
		public int                  pixelThreeshold = 50;
		public int                  markersLeft = 5;
		int                         markerClothIndex;
		RenderTexture               mask;
		RenderTexture               check;
		int                         pixelsOfObject;
		int                         pixelsColored;
		float                       startTime;
		Color[]                     maskColors;
		Color[]                     checkColors;
		GameObject                  instantiatedMaskSprite;
		bool                        ironing = false;
		bool                        ironed  = false;
		bool                        adjust  = false;
		bool                        gotObjectPixels = false;
		private static Dictionary<string, int> wt = null;

		void Update()
		{
			ironingAction();
			handleEvents();
		}

		public void StartIroning(GameObject toIron)
		{
			objectToIron = toIron;
			ironing = true;
			mask  = renderCamera.targetTexture;
			GL.Clear(false, true, Color.black);
			check = checkCamera.targetTexture;
			GL.Clear(false, true, Color.black);
			// Clearing only depth keeps the render camera's colour from frame to frame, so brush
			// strokes build up in the mask.
			renderCamera.clearFlags = CameraClearFlags.Depth;
		}

		public bool CanIron()
		{
			return ironing;
		}

		void ironingAction()
		{
			if (!ironing || objectToIron == null)
			{
				return;
			}

			// Renderer.material gives this object its own material instance, so the mask is set on
			// that copy only.
			objectToIron.GetComponent<Renderer>().material.SetTexture("_Mask", mask);
		}

		public void MovingIron()
		{
			UtilSound.PlaySoundIDLoop("Game/11L","Iron",".wav",0.8f);

			// The sprite swap and collider rebuild happen only while the iron still shows another
			// sprite; the new PolygonCollider2D fits the new sprite's outline.
			if (iron.GetComponent<SpriteRenderer>().sprite != laundryManager.laundryPinRopeManager.ironSprites[0])
			{
				iron.GetComponent<SpriteRenderer>().sortingOrder = 306;
				iron.GetComponent<SpriteRenderer>().sprite = laundryManager.laundryPinRopeManager.ironSprites[0];
				Destroy(iron.GetComponent<Collider2D>());
				iron.AddComponent<PolygonCollider2D>();
			}

			instantiateMaskSprite(transform.InverseTransformPoint(iron.transform.position));
		}

		void instantiateMaskSprite(Vector2 position)
		{
			// The brush is made once and parented to the iron, so later calls only move it.
			if (instantiatedMaskSprite == null)
			{
				instantiatedMaskSprite = new GameObject("Brush");
				instantiatedMaskSprite.layer = LayerMask.NameToLayer("TransparentFX");
				instantiatedMaskSprite.transform.localScale = new Vector3(1f,1f,1f);
				SpriteRenderer renderer = instantiatedMaskSprite.AddComponent<SpriteRenderer>();
				renderer.sprite = laundryManager.laundryPinRopeManager.ironSprites[2];
				instantiatedMaskSprite.transform.parent = iron.transform;
			}

			instantiatedMaskSprite.transform.position = position;
			renderClear.SetActive(false);
		}

		void handleEvents()
		{
			// The cloth counts as ironed when the covered count reaches the object count minus the
			// threshold, with both nonzero: 4000 object pixels and the default 50 need 3950
			// covered.
			if (pixelsColored >= pixelsOfObject-pixelThreeshold && pixelsColored != 0 && pixelsOfObject != 0)
			{
				ironed = true;
			}

			if (ironed)
			{
				// Resetting the counters and gotObjectPixels makes the next cloth measure its own
				// pixel count afresh.
				ironing = false;
				pixelsColored    = 0;
				pixelsOfObject   = 0;
				gotObjectPixels = false;
				ironed           = false;
				iron.GetComponent<Rigidbody2D>().isKinematic = true;
				iron.GetComponent<SpriteRenderer>().sprite = laundryManager.laundryPinRopeManager.ironSprites[1];
				StartCoroutine(laundryManager.laundryPinRopeManager.emitSmoke());
				Destroy(iron.GetComponent<Collider2D>());
				iron.AddComponent<PolygonCollider2D>();
				laundryManager.adjustBalloon    = false;
				laundryManager.laundryPinRopeManager.activateInteraction(false);
				laundryManager.Correct();
				laundryManager.FinishObjective();
			}

			if (adjust)
			{
				// The iron eases toward a fixed rest point, closing about a sixth of the gap per
				// frame at 60 frames per second.
				iron.transform.position    = Vector3.Lerp(iron.transform.position, new Vector3(7f,-3.04f,0f),Time.deltaTime*10);

				for (int i = 0; i < laundryManager.markerManager.elements.Count; i++)
				{
					// The marker entry is found by matching names, and its index is saved for
					// clothToMarker's MarkElement call.
					if (laundryManager.markerManager.elements[i].name == objectToIron.name)
					{
						markerClothIndex                    = i;
						Vector3 toClothPos                  = laundryManager.markerManager.GetElementPos(i);
						toClothPos.z                        = toClothPos.z-1;

						// The lerp factor is the seconds since startTime, and Vector3.Lerp clamps
						// it at 1, so position, rotation and scale reach their targets one second
						// after adjust starts.
						objectToIron.transform.position     = Vector3.Lerp(objectToIron.transform.position, toClothPos, Time.timeSinceLevelLoad-startTime);
						objectToIron.transform.eulerAngles  = Vector3.Lerp(objectToIron.transform.eulerAngles, Vector3.zero, Time.timeSinceLevelLoad-startTime);

						// Each cloth name has its own final scale; a name not listed keeps its
						// scale.
						switch(objectToIron.name)
						{
						case "Coat":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.087f,0.087f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Dress":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.088f,0.088f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Pants":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.166f,0.166f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Scarf":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.128f,0.128f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Skirt":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.148f,0.148f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Socks":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.239f,0.239f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Sweater":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.125f,0.125f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						case "Tee":
							objectToIron.transform.localScale   = Vector3.Lerp(objectToIron.transform.localScale, new Vector3(0.0982f,0.0982f,1f), Time.timeSinceLevelLoad-startTime);
							break;
						}
					}
				}
			}

			if (laundryManager.laundryInteractionManager.objectTouched != null)
			{
				// Releasing the held iron starts the coverage check, freezes the iron and stops
				// the looping iron sound.
				if (laundryManager.laundryInteractionManager.objectTouched == iron && Input.GetMouseButtonUp(0))
				{
					UtilSound.PlaySound("Game/12L",".wav");
					StartCoroutine(checkTextures());
					iron.GetComponent<Rigidbody2D>().isKinematic=true;
					UtilSound.StopSoundID("Iron");
				}
			}
		}

		IEnumerator checkTextures()
		{
			// Waiting for the end of the frame lets the cameras finish rendering before their
			// textures are read.
			yield return new WaitForEndOfFrame();
			pixelsColored     = 0;

			Texture2D maskTex   = new Texture2D(256,256);
			Texture2D checkTex  = new Texture2D(256,256);

			RenderTexture.active = mask;
			// ReadPixels copies from RenderTexture.active, so each render texture is made active
			// before it is read.
			maskTex.ReadPixels(new Rect(0,0,mask.width,mask.height),0,0);
			maskTex.Apply();

			RenderTexture.active = check;
			checkTex.ReadPixels(new Rect(0, 0, check.width, check.height),0,0);
			checkTex.Apply();

			maskColors  = maskTex.GetPixels(0,0,256,256);
			checkColors = checkTex.GetPixels(0,0,256,256);
			Destroy(maskTex);
			Destroy(checkTex);

			for (int i = 0; i < maskColors.Length; i++)
			{
				// Object pixels, those not black in the check texture, are counted only on the
				// first check after a reset; every check recounts covered pixels, pure white in
				// the mask where the check has nonzero grayscale.
				if(!gotObjectPixels)
					if (checkColors[i] != Color.black)
						pixelsOfObject++;
				
				if (maskColors[i].grayscale == 1f && checkColors[i].grayscale != 0)
				{
					pixelsColored++;
				}    
			}
			gotObjectPixels = true;
		}

		public IEnumerator clothToMarker()
		{
			// The marker shows; after 1 second the cloth starts moving, 0.5 seconds later it is
			// marked and hidden, and 0.5 seconds after that it is destroyed and the next cloth is
			// chosen.
			laundryManager.markerManager.ShowMarker();
			yield return new WaitForSeconds(1f);
			adjust                  = true;
			startTime               = Time.timeSinceLevelLoad;
			// startTime feeds the lerp factor in handleEvents, so it must be set together with
			// adjust.
			objectToIron.layer      = LayerMask.NameToLayer("UI");
			objectToIron.GetComponent<SpriteRenderer>().sortingLayerName = "Normal";
			yield return new WaitForSeconds(0.5f);
			laundryManager.markerManager.MarkElement(markerClothIndex);
			objectToIron.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			markersLeft--;
			laundryManager.laundryPinRopeManager.SelectRandomCloth();
			laundryManager.markerManager.CloseMarker(false);
			adjust                          = false;
			Destroy(objectToIron);
			objectToIron                    = null;
			renderClear.SetActive(true);
			// Only the last cloth, when markersLeft reaches 0, starts finish.
			if(markersLeft == 0){
				StartCoroutine(finish());
			}

			yield return new WaitForSeconds(3.5f);

		}

		public float correctVoice(int timesCorrect)
		{
			float length = 0f;
			// Below five correct answers, one of six clips is chosen, since Random.Range with ints
			// excludes its upper bound; from five on, one of two; the length of the clip played is
			// returned.
			if (timesCorrect < 5)
			{
				int randomRespawn = Random.Range(0,6);
				switch(randomRespawn)
				{
				case 0:
					length = UtilSound.PlayVoice("CO1/1", 130, ".mp3").length;
					break;
				case 1:
					length = UtilSound.PlayVoice("CO1/3", 130, ".mp3").length;
					break;
				case 2:
					length = UtilSound.PlayVoice("CO1/4", 130, ".wav").length;
					break;
				case 3:
					length = UtilSound.PlayVoice("CO1/5", 130, ".wav").length;
					break;
				case 4:
					length = UtilSound.PlayVoice("CO1/6", 130, ".wav").length;
					break;
				case 5:
					length = UtilSound.PlayVoice("CO1/8", 130, ".wav").length;
					break;
				}

			}
			else
			{
				int randomRespawn = Random.Range(0,2);
				if (randomRespawn == 0)
				{
					length = UtilSound.PlayVoice("CO1/9", 130, ".wav").length;
				}
				else
				{
					length = UtilSound.PlayVoice("CO1/10", 130, ".mp3").length;
				}
			}

			return length;
		}

        IEnumerator finish()
        {
            laundryManager.adjustBalloon = false;
            laundryManager.markerManager.ShowMarkerFinal();
            laundryManager.laundryCharacterManager.FinishAnimation();
            laundryManager.FinishLesson();
            yield return new WaitForSeconds(8f);
            laundryManager.GoToMenu();
        }
	}
}
