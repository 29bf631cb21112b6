/*
 * Runs a paywall step inside onboarding: Enter fetches the onboarding controller and sends Init to
 * the PlayMaker FSM. The navigation overrides delegate to that controller, so Enter must run
 * first.
 */
using Belsadex.Bravetor.OnBoarding;

namespace Belsadex.Bravetor.OnBoarding
{
	public class PostOnBoardingPaywall : OnBoardingSubScreen
	{
		public PlayMakerFSM paywallFSM;

		public override void Enter()
		{
			this.onBoarding = UIMgr.GetInstance().GetController<global::Belsadex.Bravetor.OnBoarding.OnBoardingManager>();
			this.paywallFSM.SendEvent("Init");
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
