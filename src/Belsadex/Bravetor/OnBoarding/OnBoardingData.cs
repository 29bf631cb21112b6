using System.Text.RegularExpressions;

namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// Checks on the data typed during onboarding, made before anything is sent to the server.
	/// </summary>
	public static class OnBoardingData
	{
		/// <summary>
		/// Same length the educator form asks for ("passwordTooShort").
		/// </summary>
		private const int PASSWORD_MIN_LENGTH = 4;

		// Something before the @, and a domain with at least one dot; no spaces.
		private static readonly Regex EMAIL_REGEX = new Regex( @"^[^@\s]+@[^@\s]+\.[^@\s]+$" );

		public static bool ValidateEmail( string email )
		{
			if ( string.IsNullOrEmpty( email ) )
				return false;

			return EMAIL_REGEX.IsMatch( email.Trim() );
		}

		public static bool ValidatePassword( string password )
		{
			return !string.IsNullOrEmpty( password ) && password.Length >= PASSWORD_MIN_LENGTH;
		}
	}
}
