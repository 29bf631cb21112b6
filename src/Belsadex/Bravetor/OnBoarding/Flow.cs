namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// The onboarding flows; each one is a ScreenFlow built by OnBoardingFlow. None means no flow
	/// has been entered yet (and, for OnBoardingManager.ForceFlow, that no flow is forced).
	/// </summary>
	public enum Flow
	{
		None,
		Referral,
		Intro,
		ParentEducator,
		Kid,
		Signup,
		PostOnBoarding,
		Educator,
		Login,
		EmailPassword,
		ForgotPassword
	}
}
