/*
 * Switches which of the three back buttons is visible: each method shows exactly one of them and
 * hides the other two, so only one way back (to the menu, from the pan, or from the microwave) is
 * offered at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.Lessons.L21
{
    public class KitchenInterfaceManager : MonoBehaviour
    {
        public Button backToMenu;
        public Button backToKitchenPan;
        public Button backToKitchenMicrowave;

        public void ActivateMenuButton()
        {
            backToMenu.gameObject.SetActive(true);
            backToKitchenPan.gameObject.SetActive(false);
            backToKitchenMicrowave.gameObject.SetActive(false);
        }

        public void ActivatePanButton()
        {
            backToMenu.gameObject.SetActive(false);
            backToKitchenPan.gameObject.SetActive(true);
            backToKitchenMicrowave.gameObject.SetActive(false);
        }

        public void ActivateMicrowaveButton()
        {
            backToMenu.gameObject.SetActive(false);
            backToKitchenPan.gameObject.SetActive(false);
            backToKitchenMicrowave.gameObject.SetActive(true);
        }
    }
}
