namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// The onboarding sub-screens. The names are also the keys of the config and experiment
	/// "Flows" entries (OnBoardingFlow.CheckFlow parses them with Enum.Parse), so they must not be
	/// renamed.
	/// </summary>
	public enum ScreenName
	{
		None,
		Intro,
		Referral,
		ParentEducator,
		Level,
		Age,
		Gender,
		Name,
		ProfileCreation,
		ProfileCreated,
		Signup,
		SignupPassword,
		SignupLogin,
		Login,
		EmailPassword,
		ForgotPassword,
		Educator,
		EducatorFormulary,
		PostOnBoardingMethod,
		PostOnBoardingHelp,
		PostOnBoardingPaywall
	}
}
