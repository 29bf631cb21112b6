/*
 * Onboarding home sub-screen: entry fetches the manager, marks the app as on the onboarding screen
 * and logs the home view, next advances with a fade, and previous does nothing.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingIntro : OnBoardingSubScreen
    {
        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            AppController.GetInstance().appScreen = AppScreen.OnBoarding;

            OnBoardingGeneral.SendOnboardingHome();
        }

        public override void NextScreen()
        {
            this.onBoarding.NextSubScreen(TransitionEffect.Fade);
        }

        public override void PreviousScreen()
        {

        }
    }
}
