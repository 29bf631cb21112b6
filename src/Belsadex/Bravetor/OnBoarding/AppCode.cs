namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// Errors found by the app itself (input checks and the Facebook SDK), as opposed to the codes
	/// the server answers with. OnBoardingHelper.AppResponseToString gives their texts.
	/// </summary>
	public enum AppCode
	{
		EMPTY_EMAIL,
		EMAIL_NOT_VALID,
		EMPTY_PASSWORD,
		PASSWORD_NOT_VALID,
		FACEBOOK_CANCELED,
		FACEBOOK_ERROR,
		FACEBOOK_EMAIL_PERMISSION
	}
}
