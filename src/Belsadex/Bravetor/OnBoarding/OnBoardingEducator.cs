/*
 * Educator branch sub-screen: entry fetches the onboarding manager and logs the "educator" person
 * choice, and its next and previous methods step the manager forward with a fade or back.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingEducator : OnBoardingSubScreen
    {
        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            OnBoardingSignup.SendSignupPerson("educator");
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
