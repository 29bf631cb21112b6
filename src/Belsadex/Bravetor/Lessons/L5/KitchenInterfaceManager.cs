using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.Lessons.L5
{
    /// <summary>
    /// Keeps one of the three back buttons visible. Each Activate method shows one and hides the
    /// other two, so all three references must be assigned.
    /// </summary>
    public class KitchenInterfaceManager : MonoBehaviour
    {
        //ENGLISH COMMENTS
        /// <summary>
        /// Reference to the buttons
        /// </summary>
        public Button backToMenu;
        public Button backToKitchenPan;
        public Button backToKitchenMicrowave;


        /// <summary>
        /// Method that activates the menu button
        /// </summary>
        public void ActivateMenuButton()
        {
            backToMenu.gameObject.SetActive(true);
            backToKitchenPan.gameObject.SetActive(false);
            backToKitchenMicrowave.gameObject.SetActive(false);
        }


        /// <summary>
        /// Method that activates the pan button
        /// </summary>
        public void ActivatePanButton()
        {
            backToMenu.gameObject.SetActive(false);
            backToKitchenPan.gameObject.SetActive(true);
            backToKitchenMicrowave.gameObject.SetActive(false);
        }


        /// <summary>
        /// Method that activates the microwave button
        /// </summary>
        public void ActivateMicrowaveButton()
        {
            backToMenu.gameObject.SetActive(false);
            backToKitchenPan.gameObject.SetActive(false);
            backToKitchenMicrowave.gameObject.SetActive(true);
        }
    }
}
