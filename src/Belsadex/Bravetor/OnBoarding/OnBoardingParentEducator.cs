/*
 * Parent-or-educator choice sub-screen. Besides stepping forward and back through the manager, it
 * offers jumps into the Educator flow and into the Login flow; the Login jump also logs a login
 * start with source "signup_person".
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingParentEducator : OnBoardingSubScreen
    {
        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();
        }

        public override void NextScreen()
        {
            this.onBoarding.NextSubScreen(TransitionEffect.Fade);
        }

        public override void PreviousScreen()
        {
            this.onBoarding.PreviousSubScreen();
        }

        public void GoToEducator()
        {
            // Reached from OnBoardingTriggers.ON_CLICK_EDUCATOR; the educator screen's Enter then
            // logs the person choice.
            this.onBoarding.GoToFlow(Flow.Educator, TransitionEffect.Fade);
        }

        public void GoToLogin()
        {
            this.onBoarding.GoToFlow(Flow.Login, TransitionEffect.Fade);
            OnBoardingLogin.SendLoginStart("signup_person");
        }
    }
}
