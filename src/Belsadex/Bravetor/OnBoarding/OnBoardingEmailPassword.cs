/*
 * Email-and-password sub-screen whose entry fetches the manager and hides the error text; the
 * input and login handlers in OnBoardingTriggers act on it by checking for
 * ScreenName.EmailPassword.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingEmailPassword : OnBoardingSubScreen
    {
        public Text errorText;

        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            errorText.gameObject.SetActive(false);
        }

        public override void NextScreen()
        {

        }

        public override void PreviousScreen()
        {

        }
    }
}
