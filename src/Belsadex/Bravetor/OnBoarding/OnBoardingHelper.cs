using System;
using System.Collections.Generic;

namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// Turns server error codes and app error codes into text. The localized form is shown to the
	/// user; the plain form (code and name, in English) goes to analytics.
	/// </summary>
	public static class OnBoardingHelper
	{
		// Server codes the onboarding screens tell apart; any other code gets the general text.
		private const int SERVER_EMPTY_EMAIL = 100;
		private const int SERVER_EMAIL_TAKEN = 101;
		private const int SERVER_EMAIL_NOT_VALID = 102;
		private const int SERVER_INVALID_USER = 201;

		private const string GENERAL_ERROR_KEY = "APIResponse.fail";

		public static string ServerResponseToString( int[] codes, bool localized = false )
		{
			if ( codes == null || codes.Length == 0 )
				return string.Empty;

			List<string> texts = new List<string>();
			for ( int i = 0; i < codes.Length; i++ )
			{
				string text = ServerResponseToString( codes[i], localized );
				// Different codes may share a text (any unknown code gets the general one).
				if ( !texts.Contains( text ) )
					texts.Add( text );
			}

			return string.Join( localized ? "\n" : ",", texts.ToArray() );
		}

		public static string ServerResponseToString( int code, bool localized )
		{
			string name;
			string key;

			switch ( code )
			{
				case SERVER_EMPTY_EMAIL:
					name = "EMPTY_EMAIL";
					key = "onBoarding.errors.emptyEmail";
					break;
				case SERVER_EMAIL_TAKEN:
					name = "EMAIL_TAKEN";
					key = "onBoarding.errors.emailTaken";
					break;
				case SERVER_EMAIL_NOT_VALID:
					name = "EMAIL_NOT_VALID";
					key = "onBoarding.errors.emailNotValid";
					break;
				case SERVER_INVALID_USER:
					name = "INVALID_USER";
					key = "onBoarding.errors.invalidUser";
					break;
				default:
					name = "ERROR";
					key = GENERAL_ERROR_KEY;
					break;
			}

			if ( localized )
				return Localization.GetText( key );

			return code + " " + name;
		}

		public static string AppResponseToString( AppCode code )
		{
			string key;

			switch ( code )
			{
				case AppCode.EMPTY_EMAIL:
					key = "onBoarding.errors.emptyEmail";
					break;
				case AppCode.EMAIL_NOT_VALID:
					key = "onBoarding.errors.emailNotValid";
					break;
				case AppCode.EMPTY_PASSWORD:
					key = "onBoarding.errors.emptyPassword";
					break;
				case AppCode.PASSWORD_NOT_VALID:
					key = "onBoarding.errors.passwordNotValid";
					break;
				case AppCode.FACEBOOK_CANCELED:
					key = "onBoarding.errors.facebookCanceled";
					break;
				case AppCode.FACEBOOK_EMAIL_PERMISSION:
					key = "onBoarding.errors.facebookEmailPermission";
					break;
				case AppCode.FACEBOOK_ERROR:
					key = "onBoarding.errors.facebookError";
					break;
				default:
					key = GENERAL_ERROR_KEY;
					break;
			}

			return Localization.GetText( key );
		}

		/// <summary>
		/// The method name keeps its original spelling; callers use it as is.
		/// </summary>
		public static bool ServerReponseHasCode( int[] codes, int code )
		{
			return codes != null && Array.IndexOf( codes, code ) != -1;
		}
	}
}
