/*
 * Fits the orthographic camera to the screen. Awake takes the aspect ratio once, and Start
 * enlarges the animal on wider screens. Update sets a base camera size from the screen
 * proportions, then switches between a kitchen framing and a pan framing depending on whether the
 * kitchen parent is active.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    /// <summary>
    ///  Ajusta la cámara según la relación de aspecto de la pantalla
    ///  para mostrar correctamente la cocina y la sartén
    /// </summary>
    public class KitchenRepositionScreen : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance shares it, and Awake resets it to true; it makes the kitchen
        /// framing apply once per return to the kitchen.
        /// </summary>
        public static bool needToBeChanged = true;
        public static float aspect;
        public MH1Controller kitchenManager;
        public PanReposition panReposition;
        public GameObject mainCamera, kitchenParent;
        bool firstTimeChanged = false;

        void Awake()
        {

            // Width over height, e.g. 1920 by 1080 gives about 1.78.
            aspect = (float)Screen.width / (float)Screen.height;
            needToBeChanged = true;
        }

        void Start()
        {

            // Above 1.38 (16:9, but not 4:3 at 1.33) the animal is scaled to 1.2 while inactive,
            // then reactivated and its Show trigger set.
            if (aspect > 1.38f)
            {
                kitchenManager.kitchenCharacterManager.animal.SetActive(false);
                kitchenManager.kitchenCharacterManager.animal.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                kitchenManager.kitchenCharacterManager.animal.SetActive(true);
                kitchenManager.kitchenCharacterManager.animator.SetTrigger("Show");
            }

        }

        void Update()
        {

            // The base size is half of 20 times height over width, minus 0.1, so 1920 by 1080
            // gives 5.525; once it is applied the check stops, but if the size already matched it
            // is checked again each frame.
            if (!firstTimeChanged && mainCamera.GetComponent<Camera>().orthographicSize != 20f * Screen.height / Screen.width * .5f - 0.1f)
            {
                mainCamera.GetComponent<Camera>().orthographicSize = 20f * Screen.height / Screen.width * .5f - 0.1f;
                firstTimeChanged = true;
            }
            if (kitchenParent.activeInHierarchy && needToBeChanged)
            {
                // Screens wider than 1.71 (e.g. 16:9) get size 5.6 and narrower ones get 7.7.
                if (aspect > 1.71f)
                {
                    mainCamera.GetComponent<Camera>().orthographicSize = 5.6f;
                }
                else
                {
                    mainCamera.GetComponent<Camera>().orthographicSize = 7.7f;
                }
                mainCamera.transform.position = new Vector3(0.06f, 1, -10);
                needToBeChanged = false;
                return;
            }
            // While the pan is shown, the pan framing and DoReposition run every frame, and the
            // flag is set again for the next visit to the kitchen.
            if (!kitchenParent.activeInHierarchy)
            {
                mainCamera.GetComponent<Camera>().orthographicSize = 7.7f;
                mainCamera.transform.position = new Vector3(0, 0, -10);
                panReposition.DoReposition();
                needToBeChanged = true;
            }
        }
    }
}
