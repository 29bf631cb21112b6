/// <summary>
/// Lists the app's top-level screens, from onboarding through activities, plus a catch-all Other.
/// </summary>
public enum AppScreen
{
	OnBoarding,
	Tutorial,
	Home,
	ForParents,
	Activity,
	Other
}
