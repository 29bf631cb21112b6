/*
 * Profile-created sub-screen: entry stops the "Gears" sound started during profile creation,
 * moving on logs the program-created event after asking the manager for the next sub-screen, and
 * previous does nothing.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingProfileCreated : OnBoardingSubScreen
    {
        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            AudioEngine.StopSound("Gears");
        }

        public override void NextScreen()
        {
            this.onBoarding.NextSubScreen(TransitionEffect.Fade);
            OnBoardingSignup.SendProgramCreated();
        }

        public override void PreviousScreen()
        {

        }
    }

}
