/*
 * Handles dropping dragged food onto the pan. The pan mirrors MicrowaveListener: while the dragged
 * food overlaps, it shows an outline, pulses its scale and disables the microwave's collider.
 * checkEvents then destroys that food, records its sorting order and depth on KitchenController,
 * and starts frying through PanManager.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L21
{
public class PanListener : MonoBehaviour {

	public KitchenController KitchenController;
	public MicrowaveListener MicrowaveListener;
	List<GameObject> FoodTriggering = new List<GameObject>();
	public GameObject Outline;
	public bool Triggering;
    public bool Adjust;
	float StartTime = 1;
    public float SpeedScale=30;

    public void ResetStartTime() {
        StartTime = 1;
    }
    /// <summary>
    /// Unlike the microwave listener, this has no Triggering or door check: any touched object that
    /// is in the overlap list is consumed.
    /// </summary>
    public void checkEvents() {

        GameObject ObjectTouch = KitchenController.Components.InteractionManager.ObjectTouched;

        for (int i=0; i< FoodTriggering.Count; i++) {
            if (ObjectTouch == FoodTriggering[i]) {

                Outline.SetActive(false);
                KitchenController.Components.InteractionManager.MovingFood = false;
                KitchenController.Components.InteractionManager.ObjectTouched = null;
                KitchenController.FoodSortingOrder = ObjectTouch.GetComponent<SpriteRenderer>().sortingOrder;
                KitchenController.FoodDepth = ObjectTouch.transform.localPosition.z;
                FoodTriggering.Remove(ObjectTouch);
                // The dragged food itself is destroyed. The controller keeps only its sorting
                // order and depth, stored just above.
                Destroy(ObjectTouch);
                KitchenController.Components.PanManager.GetIntroPan();
                KitchenController.Components.PanManager.Frying = true;
                // Re-enabled because entering the pan trigger had switched the microwave's
                // collider off.
                MicrowaveListener.GetComponent<Collider2D>().enabled = true;
            }
        }
    }
	void OnTriggerEnter2D (Collider2D collider) {
		if(collider.tag == "KitchenFood" && collider.gameObject == KitchenController.Components.InteractionManager.ObjectTouched) {
			MicrowaveListener.GetComponent<Collider2D>().enabled = false;
			Outline.SetActive(true);
            FoodTriggering.Add(collider.gameObject);
			// The scale pulses between 1 and 1.1, driven by time since StartTime divided by
			// SpeedScale.
			float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - StartTime)/SpeedScale,1f,1.1f);
			transform.localScale = new Vector2(scale,scale);
		}
	}

	void OnTriggerStay2D (Collider2D collider) {
		if(collider.tag == "KitchenFood" && collider.gameObject == KitchenController.Components.InteractionManager.ObjectTouched) {
			MicrowaveListener.GetComponent<Collider2D>().enabled = false;
            // Stay adds food that began overlapping before it was being dragged, without
            // duplicates.
            if(!FoodTriggering.Contains(collider.gameObject))
                FoodTriggering.Add(collider.gameObject);
            Outline.SetActive(true);
			float scale = ExtendedMethods.PingPong((Time.timeSinceLevelLoad - StartTime)/SpeedScale,1f,1.1f);
			transform.localScale = new Vector2(scale,scale);
		}
	}

	void OnTriggerExit2D (Collider2D collider) {
		// Unlike Enter and Stay, this runs for any collider leaving, with no tag or drag check.
		MicrowaveListener.GetComponent<Collider2D>().enabled = true;
		FoodTriggering.Remove(collider.gameObject);
		Outline.SetActive(false);
		transform.localScale = new Vector2(1,1);
	}
}
}
