using System.Collections;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// The microwave. Once a food is locked inside (or the microwave is tapped) it is in view; the
    /// on-button starts it, and a second tap ends it: the food comes out cooked ("KitchenFoodCooked")
    /// through the opened door, and taking it closes the door again.
    /// </summary>
    public class KitchenMicrowaveManager : MonoBehaviour
    {
        public KitchenController KitchenController;

        public MicrowaveListener MicrowaveListener;

        [HideInInspector]
        public bool Cooking;

        [HideInInspector]
        public bool DoorOpened;

        [HideInInspector]
        public CameraState cameraState = CameraState.noneOut;

        /// <summary>
        /// noneIn: in view without food; full: in view with food inside; zoomOut: leaving the view;
        /// noneOut: out of view.
        /// </summary>
        public enum CameraState
        {
            noneIn,
            full,
            noneOut,
            zoomOut
        }

        public void GetIntroMicrowave()
        {
            cameraState = (MicrowaveListener.FoodToCook != null) ? CameraState.full : CameraState.noneIn;
        }

        public void PowerMicrowave()
        {
            Cooking = true;
            AudioEngine.Sound("Game/09K", "micro").Loop(true).SetFormat(AudioFormat.aif).Play();
        }

        public IEnumerator FinishCook()
        {
            StopCooking();
            GameObject food = MicrowaveListener.FoodToCook;
            food.GetComponent<SpriteRenderer>().sprite = food.GetComponent<FoodModel>().Cooked;
            food.tag = "KitchenFoodCooked";

            yield return new WaitForSeconds(1f);
            cameraState = CameraState.noneOut;
            DoorOpened = true;
            MicrowaveListener.Adjust = false;
            food.GetComponent<Collider2D>().enabled = true;
            MicrowaveListener.PanListener.GetComponent<Collider2D>().enabled = true;
        }

        public IEnumerator FinishNoFood()
        {
            StopCooking();

            yield return new WaitForSeconds(1f);
            cameraState = CameraState.noneOut;
            MicrowaveListener.PanListener.GetComponent<Collider2D>().enabled = true;
        }

        void StopCooking()
        {
            Cooking = false;
            cameraState = CameraState.zoomOut;
            AudioEngine.StopSound("micro");
            AudioEngine.Sound("Game/10K").SetFormat(AudioFormat.aif).Play();
        }

        /// <summary>
        /// The food inside is taken: it goes back to its sorting order and depth, and the door closes.
        /// </summary>
        public void EnableFoodInteraction()
        {
            GameObject food = MicrowaveListener.FoodToCook;
            if (food == null)
                return;

            food.transform.localScale = Vector3.one;
            food.transform.localPosition = new Vector3(food.transform.localPosition.x, food.transform.localPosition.y, KitchenController.FoodDepth);
            food.GetComponent<SpriteRenderer>().sortingOrder = KitchenController.FoodSortingOrder;
            food.GetComponent<Collider2D>().enabled = true;
            food.GetComponent<Rigidbody2D>().isKinematic = false;
            MicrowaveListener.Adjust = false;
            MicrowaveListener.FoodToCook = null;
            MicrowaveListener.ResetStartTime();
            DoorOpened = false;
        }
    }
}
