/*
 * Drives the kitchen microwave scene. Update runs the camera zoom, the pulsing power button, the
 * door slide and the cooking countdown every frame, and each of these reads shared fields rather
 * than being called directly. GetIntroMicrowave or GetIntroMicrowaveNoFood start a visit by
 * zooming in and locking character movement. powerMicrowave sets cooking, and cookFood then counts
 * the ten-second timer down until finishCook or finishNoFood zoom back out and open the door,
 * while GetOutMicrowave leaves early through finishInterface if cooking is still running. The
 * stopped flag ends each cook and stays set until ResetVariables or EnableFoodInteraction clears
 * it, and EnableFoodInteraction then closes the door for the next round.
 */
using UnityEngine;
using System.Collections;

namespace Belsadex.Bravetor.Lessons.L5
{
	public class KitchenMicrowaveManager : MonoBehaviour 
	{
		public MH1Controller kitchenManager;
		public MicrowaveListener microwaveListener;
		public CameraState cameraState = CameraState.noneOut;
		public float zoomSpeed = 1;
		/// <summary>
		/// Read every frame by checkDoor, which slides the door open or shut; while true it also
		/// holds timer at 10.
		/// </summary>
		public bool doorOpened;
		public bool cooking;
		public TextMesh counter;
		public ParticleSystem smoke;
		public GameObject door;
		public GameObject wheel;
		public GameObject onButton;
		public HintBubble balloon;

		/// <summary>
		/// Set when a cook ends. While true, powerMicrowave cannot restart cooking, the button
		/// stops pulsing and both finish coroutines do nothing. Cleared by ResetVariables and
		/// EnableFoodInteraction.
		/// </summary>
		bool stopped;
		bool scalingButton = true;

		/// <summary>
		/// Seconds left on the countdown; cookFood compares it with exactly 10 to detect the first
		/// cooking frame.
		/// </summary>
		float timer = 10;
		/// <summary>
		/// Start time of the current zoom. The value 1 marks it as unset, so doZoom stamps the
		/// clock on the zoom's first frame.
		/// </summary>
		float cameraTime = 1;
		/// <summary>
		/// Shared clock origin for the button pulse, the food blend and the door slide; resetting
		/// it restarts all three interpolations.
		/// </summary>
		float startTime = 1;

		public enum ButtonState
		{
			scalingUp,
			scalingDown,
			none
		}

		public enum CameraState
		{
			zoomIn,
			zoomOut,
			noneIn,
			noneOut,
			fromPanToMicrowave
		}

		void Update () 
		{
			doZoom ();
			buttonScaling ();
			checkDoor ();
			cookFood ();
		}

		/// <summary>
		/// Restamps both clocks with the current time, so later interpolations measure from now and
		/// not from the cameraTime marker.
		/// </summary>
		public void ResetVariables()
		{
			startTime = Time.timeSinceLevelLoad;
			cameraTime = Time.timeSinceLevelLoad;
			stopped = false;
			scalingButton = true;
		}

		public void GetIntroMicrowave() 
		{
			kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D> ().enabled = false;
			cameraState = CameraState.zoomIn;
			UtilSound.PlaySound ("Game/08K");
			UtilSound.PlayVoice ("Other/64", 104);
			kitchenManager.kitchenInterfaceManager.ActivateMicrowaveButton ();

			kitchenManager.kitchenCharacterManager.animator.SetTrigger ("StandBy");
			kitchenManager.kitchenInteractionManager.canMove = false;
			balloon.gameObject.SetActive (false);

			ResetVariables ();
		}

		public void GetIntroMicrowaveNoFood() 
		{
			// Runs only while the camera is out or on its way out and nothing is loaded, so a call
			// during a visit or with food inside is ignored.
			if((cameraState == CameraState.noneOut || cameraState == CameraState.zoomOut) && kitchenManager.kitchenMicrowaveManager.microwaveListener.foodToCook == null)
			{
				kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D> ().enabled = false;
				UtilSound.PlaySound ("Game/08K");
				UtilSound.PlayVoice ("Other/64", 104);
				cameraState = CameraState.zoomIn;
				kitchenManager.kitchenInterfaceManager.ActivateMicrowaveButton ();
				kitchenManager.kitchenCharacterManager.animator.SetTrigger ("StandBy");
				
				ResetVariables ();
				kitchenManager.kitchenInteractionManager.canMove = false;
				balloon.gameObject.SetActive (false);
			}
		}

		public void GetOutMicrowave () 
		{
			if (cooking) 
			{
				// Both the food and no-food cases go to finishInterface, and the return skips the
				// zoom-out branches below.
				if (microwaveListener.foodToCook != null || microwaveListener.foodToCook == null)
				{
					finishInterface ();
					
					return;
				}
			}

			// Not cooking with food inside: zoom out, open the door and make the food clickable
			// again so it can be taken out.
			if (cooking == false && microwaveListener.foodToCook != null) 
			{
				cameraState = CameraState.zoomOut;
				ResetVariables ();
				openDoor ();
				microwaveListener.foodToCook.GetComponent<Collider2D>().enabled = true;
				kitchenManager.kitchenInteractionManager.EnableInteraction();
			}

			if (cooking == false && microwaveListener.foodToCook == null) 
			{
				cameraState = CameraState.zoomOut;
				kitchenManager.kitchenInteractionManager.canMove = true;
				ResetVariables ();
				balloon.gameObject.SetActive (false);
			}

			// Reached by both non-cooking paths; the intro methods disable the pan collider on
			// entry.
			kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D> ().enabled = true;		
		}

		void doZoom() 
		{
			// Above this aspect the zoom uses tighter targets (size 1.74 in, 5.6 out) than
			// otherwise (2.1 in, 7.7 out).
			if (KitchenRepositionScreen.aspect > 1.71f) 
			{
				if (cameraState == CameraState.zoomIn) 
				{
					if(cameraTime == 1)
					{
						cameraTime = Time.timeSinceLevelLoad;
					}
					// The blend factor grows with elapsed time and Lerp clamps it to 1. With
					// zoomSpeed 1 it is 0.2 after 3 seconds and 1 after 15, and because each frame
					// lerps from the already moved value, the camera converges sooner than that.
					Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 1.74f, ((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(-7.03f, 3.84f, -10),((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					
					// The state settles to noneIn only once the size compares exactly equal to the
					// target, and cameraTime goes back to the marker for the next zoom.
					if (Camera.main.orthographicSize == 1.74f) 
					{
						cameraState = CameraState.noneIn;
						cameraTime = 1;
					}
				}

				if (cameraState == CameraState.zoomOut) 
				{
					if(cameraTime == 1)
					{
						cameraTime = Time.timeSinceLevelLoad;
					}
					Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5.6f, ((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(0, 1.07f, -10),((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					
					if (Camera.main.orthographicSize == 5.6f) 
					{
						cameraState = CameraState.noneOut;
						cameraTime = 1;
					}
				}
			} 
			else 
			{
				if (cameraState == CameraState.zoomIn) 
				{		
					if(cameraTime == 1)
					{
						cameraTime = Time.timeSinceLevelLoad;
					}
					Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 2.1f, ((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(-7.03f, 3.73f, -10),((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					
					if (Camera.main.orthographicSize == 2.1f) 
					{
						cameraState = CameraState.noneIn;
						cameraTime = 1;
					}
				}

				if (cameraState == CameraState.zoomOut) 
				{
					if(cameraTime == 1)
					{
						cameraTime = Time.timeSinceLevelLoad;
					}
					Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 7.7f, ((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(0, 0, -10),((Time.timeSinceLevelLoad - cameraTime) * zoomSpeed) / 15);
					
					if (Camera.main.orthographicSize == 7.7f) 
					{
						cameraState = CameraState.noneOut;
						cameraTime = 1;
					}
				}
			}
		}

		void buttonScaling() 
		{
			// Pulses only while zoomed or zooming in, before a cook ends and before cookFood
			// clears scalingButton.
			if ((cameraState == CameraState.zoomIn || cameraState == CameraState.noneIn) && (stopped != true && scalingButton)) 
			{
				onButton.transform.localScale = new Vector3(ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / 5, 1.02f, 1.2f), ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / 5, 1.02f, 1.2f), 0);
			}
		}

		public void powerMicrowave() 
		{
			// Cooking cannot start with an expired timer, or after a cook has ended until stopped
			// is cleared.
			if (timer > 0 && stopped != true) 
			{
				cooking = true;
				ParticleSystem.EmissionModule emission = smoke.emission;
				emission.enabled = true;
				smoke.Play ();
			}	
		}

		public void cookFood() 
		{
			if (cooking) 
			{
				kitchenManager.kitchenInteractionManager.movingFood = false;
				scalingButton = false;
				// Eases the button back to unit scale, closing a deltaTime*2 fraction of the gap
				// each frame.
				onButton.transform.localScale = Vector3.Lerp (new Vector3(onButton.transform.localScale.x, onButton.transform.localScale.y, 1), new Vector3(1, 1, 1), Time.deltaTime * 2);	
				// timer is exactly 10 only before the first decrement, so the loop sound starts
				// once per cook.
				if (timer == 10)
					UtilSound.PlaySoundIDLoop("Game/09K", "micro", ".aif", 0.2f);
				timer -= Time.deltaTime;		
				// Example: timer 7.4 shows as 00:07, because the colon is copied as a literal and
				// the fraction is rounded away.
				counter.text = timer.ToString ("00:0#");
				// Turns the wheel by 50 degrees per second.
				wheel.transform.eulerAngles = new Vector3(wheel.transform.eulerAngles.x, wheel.transform.eulerAngles.y, wheel.transform.eulerAngles.z + (Time.deltaTime * 50f));

				if (microwaveListener.foodToCook != null) 
				{
					// The blend moves toward 1 with a factor of seconds since startTime divided by
					// 1400, compounding each frame.
					microwaveListener.foodToCook.GetComponent<Renderer>().material.SetFloat("_Blend", Mathf.Lerp (microwaveListener.foodToCook.GetComponent<Renderer>().material.GetFloat("_Blend"), 1f, (Time.timeSinceLevelLoad - startTime) / 1400));
				}

				// A coroutine runs synchronously up to its first yield. finishCook and
				// finishNoFood therefore clear cooking within this frame, and each is started only
				// once.
				if (timer <= 0 && microwaveListener.foodToCook != null) 
				{
					StartCoroutine (finishCook ());
				} 
				else if (timer <= 0 && microwaveListener.foodToCook == null) 
				{
					StartCoroutine (finishNoFood ());
				}
			}
		}

		void openDoor() 
		{
			doorOpened = true;
			UtilSound.PlaySound ("Game/11K");
			microwaveListener.adjust = false;
		}

		void closeDoor() 
		{
			doorOpened = false;
			UtilSound.PlaySound ("Game/11K");
		}

		void checkDoor() 
		{
			if (doorOpened == true) 
			{
				// Slides the door toward its open x with a factor of elapsed/2, so it is fully
				// open two seconds after startTime.
				door.transform.localPosition = Vector3.Lerp (door.transform.localPosition, new Vector3 (-17.02f, 0.09f, 0), (Time.timeSinceLevelLoad - startTime) / 2);
				counter.text = ("00:10");
				// Held at 10 every frame while the door is open, so the next cook starts a full
				// countdown.
				timer = 10;
				if (microwaveListener.foodToCook != null) 
				{
					microwaveListener.foodToCook.transform.position = new Vector3 (microwaveListener.foodToCook.transform.position.x, microwaveListener.foodToCook.transform.position.y, -0.01f);
				}

				// Once the door is mostly open, the food is drawn at sorting order 150.
				if (door.transform.localPosition.x < -16.5f) 
				{
					microwaveListener.foodToCook.GetComponent<Renderer>().sortingOrder = 150;
				}
			} 
			else 
			{
				door.transform.localPosition = Vector3.Lerp (door.transform.localPosition, new Vector3 (-2.37f, 0.09f, 0), (Time.timeSinceLevelLoad - startTime) / 2);
			}
		}

		public IEnumerator finishCook() 
		{
			if (stopped != true) 
			{
				UtilSound.StopSoundID("micro");
				UtilSound.PlaySound ("Game/10K");
				
				smoke.Stop ();
				// The back button stays off through both pauses and is re-enabled at the end.
				kitchenManager.kitchenInterfaceManager.backToKitchenMicrowave.enabled = false;
				
				// Setting stopped and clearing cooking before the first yield keeps cookFood from
				// starting this routine again.
				stopped = true;
				cooking = false;
				microwaveListener.adjust = false;
				kitchenManager.kitchenInteractionManager.canMove = true;
				yield return new WaitForSeconds(2);
				// Resetting the marker makes doZoom stamp a fresh start time for the zoom out.
				cameraTime = 1;
				kitchenManager.kitchenCharacterManager.animator.enabled = true;			
				cameraState = CameraState.zoomOut;
				yield return new WaitForSeconds(1);

				kitchenManager.kitchenInterfaceManager.ActivateMenuButton ();
				// Restarting the clock makes checkDoor slide the door open from a zero factor.
				startTime = Time.timeSinceLevelLoad;
				
				openDoor ();
				
				// The tag marks the food as cooked for other code.
				microwaveListener.foodToCook.tag = "KitchenFoodCooked";
				microwaveListener.foodToCook.GetComponent<Collider2D>().enabled = true;

				kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D> ().enabled = true;
				kitchenManager.kitchenInterfaceManager.backToKitchenMicrowave.enabled = true;
				balloon.gameObject.SetActive (true);
			}
		}

		public IEnumerator finishNoFood() 
		{
			if (stopped != true) 
			{
				UtilSound.StopSoundID("micro");
				UtilSound.PlaySound ("Game/10K");
				
				smoke.Stop ();
				
				stopped = true;
				cooking = false;
				kitchenManager.kitchenInterfaceManager.backToKitchenMicrowave.enabled = false;
				kitchenManager.kitchenInteractionManager.canMove = true;
				timer = 10;
				yield return new WaitForSeconds(2);
				cameraTime = 1;
				kitchenManager.kitchenCharacterManager.animator.enabled = true;			
				cameraState = CameraState.zoomOut;

				// After the pause the timer is just under 10, for example 9.98, which the counter
				// shows as 00:10.
				timer -= Time.deltaTime;		
				counter.text = timer.ToString ("00:0#");
				yield return new WaitForSeconds(1);

				kitchenManager.kitchenInterfaceManager.backToKitchenMicrowave.enabled = true;
				kitchenManager.kitchenInterfaceManager.ActivateMenuButton ();
				startTime = Time.timeSinceLevelLoad;

				kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D> ().enabled = true;
				balloon.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// Runs the same end sequence as the finish coroutines but without waiting. The door opens
		/// and the food is tagged only when something is loaded.
		/// </summary>
		public void finishInterface ()
		{
			smoke.Stop ();
			UtilSound.StopSoundID("micro");
			UtilSound.PlaySound ("Game/10K");
			
			stopped = true;
			cooking = false;
			kitchenManager.kitchenInterfaceManager.backToKitchenMicrowave.enabled = false;
			kitchenManager.kitchenInteractionManager.canMove = true;
			timer = 10;
			cameraTime = 1;
			kitchenManager.kitchenCharacterManager.animator.enabled = true;			
			cameraState = CameraState.zoomOut;
			
			timer -= Time.deltaTime;		
			counter.text = timer.ToString ("00:0#");
			
			kitchenManager.kitchenInterfaceManager.backToKitchenMicrowave.enabled = true;
			kitchenManager.kitchenInterfaceManager.ActivateMenuButton ();
			
			//detectar si tiene pizza o si no tiene pizza
			if (microwaveListener.foodToCook != null) 
			{
				openDoor ();
				
				microwaveListener.foodToCook.tag = "KitchenFoodCooked";
				microwaveListener.foodToCook.GetComponent<Collider2D>().enabled = true;	
			}
			startTime = Time.timeSinceLevelLoad;

			Debug.Log (kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D>());
			kitchenManager.kitchenPanManager.panListener.GetComponent<Collider2D> ().enabled = true;
			balloon.gameObject.SetActive (true);
		}

		/// <summary>
		/// Enables the food interaction after cooking.
		/// </summary>
		public void EnableFoodInteraction()
		{
			if (microwaveListener.foodToCook == null)
				return;
			
			// Puts the food at z -0.01, restores unit scale and the configured local depth, and
			// makes its Rigidbody2D non-kinematic so physics moves it.
			microwaveListener.foodToCook.transform.position = new Vector3 (microwaveListener.foodToCook.transform.position.x, microwaveListener.foodToCook.transform.position.y, -0.01f);
			microwaveListener.foodToCook.transform.localScale = new Vector3 (1, 1, 1);
			microwaveListener.foodToCook.transform.localPosition = new Vector3 (microwaveListener.foodToCook.transform.localPosition.x, microwaveListener.foodToCook.transform.localPosition.y, kitchenManager.foodConfig.depth);
			microwaveListener.foodToCook.GetComponent<SpriteRenderer>().sortingOrder = kitchenManager.foodConfig.sortingOrder; 
			microwaveListener.foodToCook.GetComponent<Rigidbody2D> ().isKinematic = false;
			// This later assignment leaves the sorting order at 150 rather than the configured
			// value.
			microwaveListener.foodToCook.GetComponent<SpriteRenderer>().sortingOrder = 150;
			// Clearing the reference empties the microwave, and clearing stopped lets
			// powerMicrowave run again.
			microwaveListener.foodToCook = null;

			stopped = false;
			// A new startTime restarts the door slide, so the closing door animates from its
			// current position.
			startTime = Time.timeSinceLevelLoad;
			closeDoor ();
			microwaveListener.ResetStartTime ();
		}
	}
}
