/*
 * Post-onboarding help sub-screen. Entry marks the app as on the onboarding screen, sets
 * ShowPostOnboarding to "True", removes NotFirstAccountLogin and sets the launcher context's
 * analytics source to post-onboarding. Next logs the help event and fades on, and previous does
 * nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.OnBoarding
{
    public class PostOnBoardingHelp : OnBoardingSubScreen
    {
        public override void Enter()
        {
            AppController.GetInstance().appScreen = AppScreen.OnBoarding;

            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            PlayerPrefs.SetString("ShowPostOnboarding", "True");
            PlayerPrefs.DeleteKey("NotFirstAccountLogin");

            Belsadex.Bravetor.Analytics.Events.SetContextParam(Belsadex.Bravetor.Analytics.Events.Context.Launcher, Belsadex.Bravetor.Analytics.Events.Parameter.Source, Belsadex.Bravetor.Analytics.Events.Value.PostOnboarding);
        }

        public override void NextScreen()
        {
            Belsadex.Bravetor.Analytics.Events.OnBoardingSignup.SendSignupPostOnBoardingHelp(string.Empty);

            this.onBoarding.NextSubScreen(TransitionEffect.Fade);
        }

        public override void PreviousScreen()
        {

        }
    }
}
