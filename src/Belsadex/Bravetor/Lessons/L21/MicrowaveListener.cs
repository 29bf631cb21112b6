/*
 * Handles dropping dragged food into the microwave. While the dragged food overlaps this trigger
 * and the door is closed, the trigger shows an outline, pulses its scale and disables the pan's
 * collider. Leaving the trigger undoes these. checkEvents commits an overlapping food: it freezes
 * the food, records its sorting order and depth on KitchenController, and sets Adjust. From then
 * on, Update's adjustFood eases the food into the cook position every frame.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L21
{
public class MicrowaveListener : MonoBehaviour {

	public KitchenController KitchenController;
	public PanListener PanListener;
	/// <summary>
	/// Foods currently overlapping this trigger while being dragged; checkEvents takes its food
	/// from here.
	/// </summary>
	List<GameObject> FoodTriggering = new List<GameObject>();
	public GameObject Outline;
    public GameObject FoodToCook;
    public bool Triggering;
    public bool Adjust;
	float adjustSpeed = 1;
	public GameObject CookPosition;
	/// <summary>
	/// 1 serves as a not-started marker: adjustFood replaces it with the current time on the first
	/// adjusting frame, and ResetStartTime puts it back.
	/// </summary>
	float startTime=1;
    public float SpeedScale=30;

	void Update() {
		adjustFood ();
    }

    public void ResetStartTime() {
        startTime = 1;
    }

    /// <summary>
    /// Commits food only when Triggering is set, something is being touched, that object is among
    /// the overlapping foods and the door is closed.
    /// </summary>
    public void checkEvents() {
        
        if(Triggering) {
            
            GameObject ObjectTouch = KitchenController.Components.InteractionManager.ObjectTouched;

            if (ObjectTouch == null)
                return;

            for (int i = 0; i < FoodTriggering.Count; i++) {
                if (ObjectTouch == FoodTriggering[i] && !KitchenController.Components.MicrowaveManager.DoorOpened) {
                    
                    Adjust = true;
                    Triggering = false;
                    Outline.SetActive(false);
                    KitchenController.Components.InteractionManager.MovingFood = false;
                    FoodToCook = FoodTriggering[i];
                    // The food is frozen so physics and triggers leave it alone while adjustFood
                    // positions it: rotation reset, kinematic body, collider off.
                    FoodTriggering[i].transform.eulerAngles = Vector3.zero;
                    FoodTriggering[i].GetComponent<Rigidbody2D>().isKinematic = true;
                    FoodTriggering[i].GetComponent<Collider2D>().enabled = false;
                    // The food's sorting order and depth are saved before adjustFood raises the
                    // sorting order to 115.
                    KitchenController.FoodSortingOrder = FoodToCook.GetComponent<SpriteRenderer>().sortingOrder;
                    KitchenController.FoodDepth = FoodToCook.transform.localPosition.z;
                    FoodTriggering.Remove(ObjectTouch);
                    KitchenController.Components.InteractionManager.ObjectTouched = null;
                    KitchenController.Components.MicrowaveManager.GetIntroMicrowave();
                }
            }
        }
    }

	void OnTriggerEnter2D (Collider2D collider) {
		// Only the food currently being dragged counts, and only while the door is closed. The
		// pan's collider is turned off so the same food cannot also target the pan.
		if(collider.tag == "KitchenFood" && collider.gameObject == KitchenController.Components.InteractionManager.ObjectTouched && !KitchenController.Components.MicrowaveManager.DoorOpened) {
			PanListener.GetComponent<Collider2D>().enabled = false;
			Triggering = true;
			Outline.SetActive(true);
            FoodTriggering.Add(collider.gameObject);
			// The scale pulses between 0.271 and 0.28, driven by time since startTime divided by
			// SpeedScale.
			float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime)/SpeedScale,0.271f,0.28f);
			transform.localScale = new Vector3(scale,scale,1);
		}
	}

	void OnTriggerStay2D (Collider2D collider) {
		if(collider.tag == "KitchenFood" && collider.gameObject == KitchenController.Components.InteractionManager.ObjectTouched && !KitchenController.Components.MicrowaveManager.DoorOpened) {
			PanListener.GetComponent<Collider2D>().enabled = false;
			Triggering = true;
            // Stay repeats Enter's work because a food may start overlapping before it is dragged
            // or while the door is open. The Contains check stops duplicates.
            if(!FoodTriggering.Contains( collider.gameObject))
			    FoodTriggering.Add(collider.gameObject);
			Outline.SetActive(true);
			float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime)/SpeedScale,0.271f,0.28f);
			transform.localScale = new Vector3(scale,scale,1);
		}
	}

	void OnTriggerExit2D (Collider2D collider) {
		if(collider.tag == "KitchenFood") {
			// The pan collider is restored only in the noneOut or zoomOut camera states; in any
			// other state it stays disabled.
			if(KitchenController.Components.MicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.noneOut ||
			KitchenController.Components.MicrowaveManager.cameraState == KitchenMicrowaveManager.CameraState.zoomOut) {
				PanListener.GetComponent<Collider2D>().enabled = true;
			}

			Triggering = false;
			FoodTriggering.Remove(collider.gameObject);
			Outline.SetActive(false);
			// Returns to 0.271, the lower bound of the pulse.
			transform.localScale = new Vector3(0.271f,0.271f,1);
		}
	}

	void adjustFood() {
		if(Adjust && FoodToCook != null) {
			// The first adjusting frame records when adjustment began.
			if(startTime == 1 ) {
                startTime = Time.timeSinceLevelLoad;
            }
			FoodModel Food = FoodToCook.GetComponent<FoodModel>();
			FoodToCook.GetComponent<SpriteRenderer>().sortingOrder = 115;
			// Position is set directly each frame; only rotation and scale are eased.
			FoodToCook.transform.position = CookPosition.transform.position + Food.CookPosition;
			// The Lerp factor is 2 × seconds since adjusting began (adjustSpeed is 1). For
			// example, 0.25 s gives 0.5. From 0.5 s on, the factor is clamped to 1, so angle and
			// scale match CookAngle and CookScale.
			FoodToCook.transform.eulerAngles = Vector3.Lerp(FoodToCook.transform.eulerAngles,Food.CookAngle, (Time.timeSinceLevelLoad - startTime) *adjustSpeed*2);
			FoodToCook.transform.localScale = Vector2.Lerp(FoodToCook.transform.localScale,Food.CookScale, (Time.timeSinceLevelLoad - startTime) *adjustSpeed*2);
		}
	}
}
}
