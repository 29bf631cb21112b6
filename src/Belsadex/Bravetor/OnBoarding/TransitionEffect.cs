namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// How OnBoardingManager switches pages: Normal swaps them at once, Fade fades the current page
	/// out and the next one in.
	/// </summary>
	public enum TransitionEffect
	{
		Normal,
		Fade
	}
}
