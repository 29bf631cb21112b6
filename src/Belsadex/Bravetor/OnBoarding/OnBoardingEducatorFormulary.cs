/*
 * Educator account sub-screen: entry fetches the manager, marks the app as on the onboarding
 * screen and logs the educator create-account event, while next and previous step through the
 * manager's sub-screens.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingEducatorFormulary : OnBoardingSubScreen
    {
        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            AppController.GetInstance().appScreen = AppScreen.OnBoarding;

            OnBoardingSignup.SendEducatorCreateAccount();
        }

        public override void NextScreen()
        {
            this.onBoarding.NextSubScreen(TransitionEffect.Fade);
        }

        public override void PreviousScreen()
        {
            this.onBoarding.PreviousSubScreen();
        }
    }
}
