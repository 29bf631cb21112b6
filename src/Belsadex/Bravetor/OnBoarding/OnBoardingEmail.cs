using UnityEngine;

namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// Email account requests of the onboarding: check that an address exists, sign up, log in and
	/// ask for a password reset. Each answer is raised on its static event with the server's
	/// result, which OnBoardingManager handles.
	/// </summary>
	public class OnBoardingEmail : MonoBehaviour
	{
		[HideInInspector]
		public OnBoardingManager onBoarding;

		public delegate void OnEmailResultDelegate( bool success, string txt, int[] errors );

		public static event OnEmailResultDelegate OnEmailSignup;
		public static event OnEmailResultDelegate OnEmailLogin;
		/// <summary>
		/// success is true when the address already has an account.
		/// </summary>
		public static event OnEmailResultDelegate OnEmailExist;
		/// <summary>
		/// success is true when the reset mail was sent.
		/// </summary>
		public static event OnEmailResultDelegate OnRecoverPassword;

		public void HaveEmail( string email )
		{
			RalrezoAPI.getInstance().EmailExist( email, new onResultRequest( onEmailExist ) );
		}

		/// <summary>
		/// Creates the account with the child built from the onboarding answers; the user's
		/// anonymous id links the new account to what was played before signing up.
		/// </summary>
		public void Register( string email, string password, Child child )
		{
			RalrezoAPI.getInstance().CreateAndLoginUserWithChildren( email, password, string.Empty, RalrezoManager.GetInstance().user.anonymousID, child, new onResultRequest( onEmailSignup ) );
		}

		/// <summary>
		/// An empty password logs in by the device ids only (the email-only step of the signup).
		/// </summary>
		public void Login( string email, string password )
		{
			RalrezoAPI.getInstance().Login( email, password, new onResultRequest( onEmailLogin ) );
		}

		public void Recover( string email )
		{
			RalrezoAPI.getInstance().rememberPassword( email, new onResultRequest( onRecoverPassword ) );
		}

		void onEmailExist( bool success, string txt, int[] errors )
		{
			if ( OnEmailExist != null )
				OnEmailExist( success, txt, errors );
		}

		void onEmailSignup( bool success, string txt, int[] errors )
		{
			if ( OnEmailSignup != null )
				OnEmailSignup( success, txt, errors );
		}

		void onEmailLogin( bool success, string txt, int[] errors )
		{
			if ( OnEmailLogin != null )
				OnEmailLogin( success, txt, errors );
		}

		void onRecoverPassword( bool success, string txt, int[] errors )
		{
			if ( OnRecoverPassword != null )
				OnRecoverPassword( success, txt, errors );
		}
	}
}
