/*
 * Forgot-password sub-screen: next jumps to the flow held in flowToGo, Signup by default, and then
 * registers the triggers' back handler with AppController, while previous steps back one
 * sub-screen.
 */
using UnityEngine;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingForgotPassword : OnBoardingSubScreen
    {
        [ReadOnly]
        public Flow flowToGo = Flow.Signup;

        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();
        }

        public override void NextScreen()
        {
            this.onBoarding.GoToFlow(flowToGo, TransitionEffect.Fade);

            AppController.AddBack(this.onBoarding.Triggers.ON_CLICK_BACK);
        }

        public override void PreviousScreen()
        {
            this.onBoarding.PreviousSubScreen();
        }
    }
}
