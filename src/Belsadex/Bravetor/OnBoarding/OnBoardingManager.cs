/*
 * Runs the onboarding scene as a state machine over screen flows. flowController supplies
 * ScreenFlow objects, each an ordered list of sub screens linked through flowBefore and flowAfter,
 * and actualFlow plus subScreenIndex mark the current position. GoToFlow, NextSubScreen,
 * PreviousSubScreen and BackFlow all end in GoToSubScreen, which swaps the visible page, updates
 * actualSubScreen, runs per-screen setup in OnPage and calls Enter on registered sub screen
 * components. Email, Facebook and child-creation results arrive through static events subscribed
 * in OnEnable. Their handlers either navigate or finish at once, or set error flags and errorCodes
 * that Update polls through CheckErrors to report and show errors. FinishOnBoarding ends the
 * scene: it runs at most once and loads the home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using DG.Tweening;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Core.UI;
using InputField = Belsadex.Bravetor.Core.UI.InputField;

namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// The three required components are what GetComponents fetches in Awake, so Unity adding them
	/// guarantees those lookups find a component.
	/// </summary>
	[RequireComponent( typeof( OnBoardingUser ) )]
	[RequireComponent( typeof( OnBoardingEmail ) )]
	[RequireComponent( typeof( OnBoardingTriggers ) )]
	public class OnBoardingManager : MonoBehaviour
	{
		#region Mono Behaviour Methods

		private const string REFERRED_PLAYER_PREF_KEY = "PLAYER_COME_FROM_INVITATION";

		/// <summary>
		/// The screen now shown. StartOnBoarding seeds it with a None placeholder because
		/// GoToSubScreen and GoToPageFade read its backEnabled and name before the first real
		/// screen is set.
		/// </summary>
		[ReadOnly]
		public SubScreen actualSubScreen;
		/// <summary>
		/// The screen being left, stored by GoToFlow, NextSubScreen and PreviousSubScreen;
		/// CheckErrors reads it to label a failed email login as coming from the signup or the
		/// login view.
		/// </summary>
		[ReadOnly]
		public SubScreen previousSubScreen;
		[ReadOnly]
		public ScreenFlow actualFlow;
		/// <summary>
		/// Position inside actualFlow.subScreens. GoToFlow resets it to 0, NextSubScreen increments
		/// it, and back navigation sets it to the chosen back-enabled entry. GoToSubScreen reads
		/// actualSubScreen from this index, so it must be set before that call.
		/// </summary>
		[ReadOnly]
		public int subScreenIndex = 0;

		[Header( "Scripts" )]
		public OnBoardingFlow flowController;

	    [Header( "Sub Screens" )]
		public OnBoardingIntro intro;
		public OnBoardingParentEducator parentEducator;
		public OnBoardingLevel level;
		public OnBoardingAge age;
		public OnBoardingName nameOB;
		public OnBoardingForgotPassword forgotPassword;
		public OnBoardingGender gender;
		public OnBoardingProfileCreation profileCreation;
		public OnBoardingProfileCreated profileCreated;
		public OnBoardingEmailPassword emailPassword;
		public PostOnBoardingMethod postOnBoardingMethod;
		public PostOnBoardingHelp postOnBoardingHelp;
		public PostOnBoardingPaywall postOnBoardingPaywall;

		public OnBoardingEducator educator;
		public OnBoardingEducatorFormulary educatorFormulary;

		[Header( "Objects" )]
		public OnBoardingPage[] pages;

		[Header( "Sign Up" )]
		public Button signUpEmailButton;
		public Button signUpPasswordButton;
		public Button signUpLoginButton;
		public Button signUpFacebookButton;
		public InputField emailInputSignUp;
		public InputField passwordInputSignUp;
		public Text signUpInfo;
		public Text signUpPasswordInfo;
		public Text signUpLoginInfo;
		public GameObject facebookBlockSignup;

		[Header( "Log In" )]
		public Button logInButton;
		public Button logInFacebookButton;
		public GameObject facebookBlockLogin;
		public InputField emailInputLogin;
		public InputField passwordInputLogin;
		public Text logInInfo;
		public Text loginPasswordInfo;
		public Button loginPasswordButton;

		[Header( "Sign Up - Log In")]
		public InputField passwordInputSignupLogin;

		[Header( "Forgot password" )]
		public Button forgotPasswordLoginButton;
		public Button forgotPasswordSignupLoginButton;
		public Text forgotPasswordTitle;

		[HideInInspector]
		public OnBoardingEmail Email;
		[HideInInspector]
		public OnBoardingUser user;
		[HideInInspector]
		public OnBoardingTriggers Triggers;

		/// <summary>
		/// Holds "fb" or "email" once an auth path has chosen it; OnCreateChild reads it to decide
		/// between finishing through FinishFacebookAuth and reporting an email login.
		/// </summary>
		[HideInInspector]
		public string provider;

		/// <summary>
		/// Last error codes handed over by a server callback. CheckErrors does nothing while this
		/// is null, so a flag raised without codes waits until codes arrive.
		/// </summary>
		private int[] errorCodes;

		/// <summary>
		/// One-shot flags set by the callbacks and cleared by CheckErrors on the next Update, which
		/// sends the failure analytics and shows the message.
		/// </summary>
		private bool emailSignupError;
		private bool emailLoginError;
		private bool facebookSignupError;
		private bool facebookLoginError;
		private bool childError;
		private bool threadTriggerFacebook;

		/// <summary>
		/// True while GoToPageFade has a transition running; any fade requested meanwhile is
		/// dropped.
		/// </summary>
		private bool busy = false;

		/// <summary>
		/// Colour applied to info texts by ShowErrorInfoCoroutine; ShowNormalInfo sets them back to
		/// grey.
		/// </summary>
		private Color32 errorColor = new Color32( 255, 117, 129, 255 );
		/// <summary>
		/// Guard that makes FinishOnBoarding run once, although the subscription callbacks and
		/// several auth handlers can each call it.
		/// </summary>
		private bool finished = false;

		/// <summary>
		/// Maps screen names to components whose Enter runs on arrival. Filled once by
		/// FillSubScreens; screens missing here, such as Signup or Login, get their setup only from
		/// OnPage.
		/// </summary>
		private Dictionary<ScreenName, OnBoardingSubScreen> subScreens = new Dictionary<ScreenName, OnBoardingSubScreen>();

		private TouchScreenKeyboard keyboard;
		/// <summary>
		/// Set when an email login fails with code 201 from Signup or Login; CheckErrors turns it
		/// into the "idfa" error label and then clears it.
		/// </summary>
		private bool idfa_failed = false;

		/// <summary>
		/// Being static, a value set before Start is read by GoInitialScreen, which starts on this
		/// flow instead of Intro unless it is None.
		/// </summary>
		static public Flow ForceFlow = Flow.None; 

		/// <summary>
		/// Editor helper that copies each page's ScreenName as text into _elementName.
		/// </summary>
		[ContextMenu( "Name Page Array" )]
		public void NameArrayElements()
		{
			for ( int i = 0; i < this.pages.Length; i++ )
			{
				this.pages[i]._elementName = this.pages[i].name.ToString();
			}
		}

		/// <summary>
		/// The events are static, so the handlers stay attached to this instance until OnDisable
		/// removes them; the pair keeps a disabled or destroyed manager from receiving auth
		/// results.
		/// </summary>
		void OnEnable()
		{
			SubscribeCallbacks();
		}

		void OnDisable()
		{
			UnsubscribeCallbacks();
		}

		/// <summary>
		/// Undoes the AddController registration made in Start.
		/// </summary>
		void OnDestroy()
		{
			UIMgr.GetInstance().RemoveController<OnBoardingManager>();
		}

		/// <summary>
		/// Runs before Start, so the back references on the helper components exist before any flow
		/// or callback needs them.
		/// </summary>
		private void Awake()
		{
			GetComponents();
		}

		/// <summary>
		/// Order matters: flowController.Setup and FillSubScreens run before StartOnBoarding, whose
		/// GoToFlow searches flowController.flows and whose GoToSubScreen looks up subScreens.
		/// </summary>
		void Start()
		{
			UIMgr.GetInstance().AddController<OnBoardingManager>( this );

			FBManager.Init();
			flowController.Setup();
			FillSubScreens();

			StartOnBoarding();
			InitializeMusic();
			LocalizeTexts();

			// Disable multitouch
			Input.multiTouchEnabled = false;

			// Both delegates are declared null first so each lambda can name the other and remove
			// both when either fires. Success or cancel of the subscription screen therefore
			// finishes onboarding exactly once from this hookup.
			System.Action subscriptionFinishSuccessful = null;
			System.Action subscriptionFinishCancel = null;
			subscriptionFinishSuccessful = () =>
			{
				SubscriptionInterfaceMgr.OnFinishSuccessful -= subscriptionFinishSuccessful;
				SubscriptionInterfaceMgr.OnFinishCancel -= subscriptionFinishCancel;
				FinishOnBoarding();
			};

			subscriptionFinishCancel = () =>
			{
				SubscriptionInterfaceMgr.OnFinishSuccessful -= subscriptionFinishSuccessful;
				SubscriptionInterfaceMgr.OnFinishCancel -= subscriptionFinishCancel;
				FinishOnBoarding();
			};
			
			SubscriptionInterfaceMgr.OnFinishSuccessful += subscriptionFinishSuccessful;
			SubscriptionInterfaceMgr.OnFinishCancel += subscriptionFinishCancel;
		}

		/// <summary>
		/// Polling each frame is how results stored by the auth callbacks turn into analytics and
		/// visible errors.
		/// </summary>
		void Update()
		{
			CheckErrors();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Hands each helper component a reference back to this manager.
		/// </summary>
		private void GetComponents()
		{
			Email = GetComponent<OnBoardingEmail>();
			user = GetComponent<OnBoardingUser>();
			Triggers = GetComponent<OnBoardingTriggers>();

			Email.onBoarding = this;
			user.onBoarding = this;
			Triggers.onBoarding = this;
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so a second call to this public method throws
		/// ArgumentException.
		/// </summary>
		public void FillSubScreens()
		{
            subScreens.Add(ScreenName.Intro, intro);
            subScreens.Add(ScreenName.ParentEducator, parentEducator);
			subScreens.Add( ScreenName.Age, age );
			subScreens.Add( ScreenName.Educator, educator );
			subScreens.Add( ScreenName.Gender, gender );
			subScreens.Add( ScreenName.Level, level );
			subScreens.Add( ScreenName.Name, nameOB );
			subScreens.Add( ScreenName.ProfileCreation, profileCreation );
			subScreens.Add( ScreenName.ProfileCreated, profileCreated );
			subScreens.Add( ScreenName.EmailPassword, emailPassword );
			subScreens.Add( ScreenName.ForgotPassword, forgotPassword );
			subScreens.Add( ScreenName.EducatorFormulary, educatorFormulary );
			subScreens.Add( ScreenName.PostOnBoardingHelp, postOnBoardingHelp );
			subScreens.Add( ScreenName.PostOnBoardingMethod, postOnBoardingMethod );
			subScreens.Add( ScreenName.PostOnBoardingPaywall, postOnBoardingPaywall );
		}

		private void SubscribeCallbacks()
		{
			OnBoardingUser.OnCreateChild += OnCreateChild;
			OnBoardingEmail.OnEmailSignup += OnEmailSignup;
			OnBoardingEmail.OnEmailLogin += OnEmailLogin;
			OnBoardingEmail.OnEmailExist += OnEmailExist;
			OnBoardingEmail.OnRecoverPassword += OnRecoverPassword;
			FBManager.OnFacebookConnect += this.OnFacebookConnect;
			FBManager.OnPlatformConnect += this.OnPlatformConnect;
		}

		private void UnsubscribeCallbacks()
		{
			OnBoardingUser.OnCreateChild -= OnCreateChild;
			OnBoardingEmail.OnEmailSignup -= OnEmailSignup;
			OnBoardingEmail.OnEmailLogin -= OnEmailLogin;
			OnBoardingEmail.OnEmailExist -= OnEmailExist;
			OnBoardingEmail.OnRecoverPassword -= OnRecoverPassword;
			FBManager.OnFacebookConnect -= this.OnFacebookConnect;
			FBManager.OnPlatformConnect -= this.OnPlatformConnect;
		}

		/// <summary>
		/// The music is set to loop and keeps playing until other code stops it.
		/// </summary>
		private void InitializeMusic()
		{
			AudioEngine.Sound( "OnBoarding/Music", "Music" )
				.SetFormat( AudioFormat.aif )
				.Loop( true )
				.Play( true );
		}

		/// <summary>
		/// A user arriving from an unredeemed invitation gets the Referral flow once;
		/// RedeemInvitation makes later starts take the normal path. Only the normal path seeds
		/// actualSubScreen with the placeholder.
		/// </summary>
		public void StartOnBoarding()
		{
			ReferralMgr referralMgr = ReferralMgr.GetInstance();
			// check referral first
			if ( referralMgr.IsUserFromInvitation() && !referralMgr.IsInvitationRedeemed() )
			{
				Referral.SendReferredUserEnter();
				referralMgr.RedeemInvitation();
				this.GoToFlow( Flow.Referral );
			}
			else
			{
				this.actualSubScreen = new SubScreen( ScreenName.None, false, string.Empty, TransitionEffect.Fade );
				GoInitialScreen();
			}
		}

		public void GoInitialScreen()
		{
            if ( ForceFlow != Flow.None )
                GoToFlow( ForceFlow );
			else
				GoToFlow( Flow.Intro );
		}

		/// <summary>
		/// The login fields reuse the signup placeholder keys, so both forms show the same keyboard
		/// hints.
		/// </summary>
		private void LocalizeTexts()
		{
			emailInputSignUp.keyboardPlaceholder = Localization.GetText( "onBoarding.keyboardPlaceholder.emailSignup" );
			passwordInputSignUp.keyboardPlaceholder = Localization.GetText( "onBoarding.keyboardPlaceholder.passwordSignup" );

			emailInputLogin.keyboardPlaceholder = Localization.GetText( "onBoarding.keyboardPlaceholder.emailSignup" );
			passwordInputLogin.keyboardPlaceholder = Localization.GetText( "onBoarding.keyboardPlaceholder.passwordSignup" );

			passwordInputSignupLogin.keyboardPlaceholder = Localization.GetText( "onBoarding.keyboardPlaceholder.passwordSignup" );
		}
		#endregion

		#region Screens

		/// <summary>
		/// From the last entry it leaves the flow: to flowAfter if set, else FinishOnBoarding.
		/// Example: a flow of three screens at index 2 goes to flowAfter; at index 1 it moves to
		/// index 2. The effect argument is not passed on, so forward moves use GoToSubScreen's
		/// default Fade.
		/// </summary>
		public void NextSubScreen( TransitionEffect effect = TransitionEffect.Fade )
		{
			previousSubScreen = actualFlow.subScreens[subScreenIndex];

			if ( actualFlow.subScreens.Count == 0 || subScreenIndex == actualFlow.subScreens.Count - 1 )
			{
				if ( actualFlow.flowAfter != null )
					GoToFlow( actualFlow.flowAfter.flow );
				else
					FinishOnBoarding();
			}
			else
			{
				this.subScreenIndex++;
				GoToSubScreen( actualFlow.subScreens[subScreenIndex].name );
			}
		}

		/// <summary>
		/// At index 0 control passes to BackFlow on the previous flow. Otherwise the loop picks the
		/// highest index below the current one whose screen is back-enabled and differs from
		/// actualSubScreen. Example: at index 3 with screens 1 not back-enabled and 2 back-enabled,
		/// it goes to 2. If none qualifies, the position stays unchanged.
		/// </summary>
		public void PreviousSubScreen()
		{
			previousSubScreen = actualFlow.subScreens[subScreenIndex];

            if (subScreenIndex == 0)
            {
                BackFlow(actualFlow.flowBefore);
            }
            else
            {
                for (int i = actualFlow.subScreens.Count - 1; i >= 0; i--)
                {
                    if (actualFlow.subScreens[i].backEnabled && actualFlow.subScreens[i] != actualSubScreen && i < subScreenIndex)
                    {
                        this.subScreenIndex = i;
                        GoToSubScreen(actualFlow.subScreens[subScreenIndex].name, TransitionEffect.Fade, true);
                        break;
                    }
                }
            }

            // Sent after navigation, so actualSubScreen already names the destination screen.
            OnBoardingGeneral.SendOnBoardingBack(previousSubScreen.screenNameEvent, actualSubScreen.screenNameEvent);
			// Removes the back handler that GoToSubScreen added when moving forward from a
			// back-enabled screen.
			AppController.RemoveBack( Triggers.ON_CLICK_BACK );
		}

		/// <summary>
		/// Jumps to flowAfter only if that object is one of flowController.flows; GoToFlow runs
		/// once per matching entry.
		/// </summary>
		private void NextFlow()
		{
			for ( int i = 0; i < flowController.flows.Count; i++ )
			{
				if ( actualFlow.flowAfter == flowController.flows[i] )
					GoToFlow( actualFlow.flowAfter.flow );
			}
		}

		/// <summary>
		/// Walks backward through flowBefore links. An empty flow, or one without any back-enabled
		/// screen, is skipped by recursing to its own flowBefore. Otherwise the last back-enabled
		/// screen becomes current. A null link ends the walk with nothing changed.
		/// </summary>
		private void BackFlow( ScreenFlow screenFlow )
		{
			if ( screenFlow == null )
				return;

			if ( screenFlow.subScreens.Count == 0 )
			{
				BackFlow( screenFlow.flowBefore );
				return;
			}
                    
			for ( int i = screenFlow.subScreens.Count - 1; i >= 0; i-- )
			{
				if ( screenFlow.subScreens[i].backEnabled )
				{
					subScreenIndex = i;
					actualFlow = screenFlow;
					GoToSubScreen( screenFlow.subScreens[subScreenIndex].name, TransitionEffect.Fade, true );
					break;
				}
				else if ( i == 0 )
				{
					BackFlow( screenFlow.flowBefore );
					break;
				}
			}
		}

		/// <summary>
		/// Picks the first flow in flowController.flows whose Flow value matches and opens its
		/// first screen. If none matches, only subScreenIndex is reset and the current flow stays.
		/// </summary>
		public void GoToFlow( Flow flow, TransitionEffect transition = TransitionEffect.Fade )
		{
			// A None flow has no real screen at subScreenIndex to record.
			if ( actualFlow.flow != Flow.None )
				previousSubScreen = actualFlow.subScreens[subScreenIndex];

			subScreenIndex = 0;

			for ( int i = 0; i < flowController.flows.Count; i++ )
			{
				if ( flow == flowController.flows[i].flow )
				{

					// An empty flow is passed through to its flowAfter, or ignored if it has none.
					if ( flowController.flows[i].subScreens.Count == 0 )
					{
						if ( flowController.flows[i].flowAfter != null )
							GoToFlow( flowController.flows[i].flowAfter.flow );

						break;
					}

					// Flows are shared objects, so flowBefore is filled only once. Example: if
					// Intro first leads into EmailPassword, later back navigation from
					// EmailPassword returns to Intro even when it was entered from elsewhere.
					if ( flowController.flows[i].flowBefore == null )
						flowController.flows[i].flowBefore = actualFlow;

					actualFlow = flowController.flows[i];

					GoToSubScreen( actualFlow.subScreens[subScreenIndex].name, transition );
					break;
				}
			}
		}

		/// <summary>
		/// The page swap uses screenName, while actualSubScreen comes from
		/// actualFlow.subScreens[subScreenIndex]. Callers keep the two matching by passing that
		/// entry's name.
		/// </summary>
		public void GoToSubScreen( ScreenName screenName, TransitionEffect effect = TransitionEffect.Fade, bool isGoingBack = false )
		{
			// Leaving a back-enabled screen forward registers the back trigger with AppController;
			// PreviousSubScreen removes one registration on each step back.
			if ( actualSubScreen.backEnabled && !isGoingBack )
				AppController.AddBack( Triggers.ON_CLICK_BACK );

			switch ( effect )
			{
				case TransitionEffect.Normal:
					GoToPageNormal( screenName );
					break;
				case TransitionEffect.Fade:
					GoToPageFade( screenName );
					break;
			}

			actualSubScreen = actualFlow.subScreens[subScreenIndex];
			OnPage();

			OnBoardingSubScreen foundScreen;
			if ( subScreens.TryGetValue( screenName, out foundScreen ) )
			{
				foundScreen.Enter();
			}
		}

		/// <summary>
		/// Shows only the page whose name matches, with no animation and without touching busy.
		/// </summary>
		private void GoToPageNormal( ScreenName screenName )
		{
			for ( int i = 0; i < pages.Length; i++ )
			{
				if ( screenName != pages[i].name )
				{
					pages[i].gameObject.SetActive( false );
				}
				else
				{
					pages[i].gameObject.SetActive( true );
				}
			}
		}

		/// <summary>
		/// Cross-fades from the page of actualSubScreen to the requested page. Pages that are
		/// neither are deactivated at once.
		/// </summary>
		private void GoToPageFade( ScreenName screenName )
		{
			if ( busy )
				return;

			GameObject actualScreenGO = null;
			GameObject nextScreenGO = null;
			CanvasGroup actualScreenCG = null;
			CanvasGroup nextScreenCG = null;

			// Set before the page scan and cleared in the last tween callback, or at once when no
			// tween runs; a transition requested while one is running is dropped entirely, and
			// GoToSubScreen still updates actualSubScreen afterwards.
			busy = true;

			for ( int i = 0; i < pages.Length; i++ )
			{
				if ( pages[i] == null )
					continue;

				// The current page is matched before the target, so when the target equals the
				// current screen it becomes actualScreenGO, nextScreenGO stays null, and no fade
				// branch below runs.
				if ( pages[i].name == actualSubScreen.name )
				{
					actualScreenGO = pages[i].gameObject;
				}
				else if ( pages[i].name == screenName )
				{
					nextScreenGO = pages[i].gameObject;
				}
				else
				{
					pages[i].gameObject.SetActive( false );
				}
			}

			if ( actualScreenGO != null )
				actualScreenCG = actualScreenGO.GetComponent<CanvasGroup>();
			
			if ( nextScreenGO != null )
				nextScreenCG = nextScreenGO.GetComponent<CanvasGroup>();

			// With both CanvasGroups, the old page fades out over 0.3 s, then the new one fades in
			// over 0.3 s, 0.6 s in all. Raycasts stay blocked on both pages until the new page is
			// fully visible.
			if ( actualScreenCG != null && nextScreenCG != null )
			{
				nextScreenCG.alpha = 0;

				actualScreenGO.SetActive( true );
				actualScreenCG.blocksRaycasts = false;

				nextScreenGO.SetActive( true );
				nextScreenCG.blocksRaycasts = false;

				actualScreenCG.DOFade( 0, 0.3f ).OnComplete( () =>
				{
					actualScreenGO.SetActive( false );
					actualScreenCG.blocksRaycasts = true;
					// The hidden page is restored to full alpha and input, so its next appearance
					// starts from a known state.
					actualScreenCG.alpha = 1;

					nextScreenCG.DOFade( 1, 0.3f ).OnComplete( () =>
					{
						nextScreenCG.blocksRaycasts = true;
						busy = false;
					} );
				} );
			}
			else if ( nextScreenCG != null )
			{
				// Reached when the current page has no CanvasGroup, such as the first screen after
				// the None placeholder: the target fades in alone over 0.5 s.
				nextScreenGO.SetActive( true );
				nextScreenCG.alpha = 0;

				nextScreenCG.DOFade( 1, 0.5f ).OnComplete( () =>
				{
					busy = false;
					nextScreenCG.blocksRaycasts = true;
				} );

				if(actualScreenCG != null)
				{
					actualScreenCG.alpha = 1;
					actualScreenGO.SetActive( false );
					actualScreenCG.blocksRaycasts = true;
				}
			}
			else
				busy = false;
		}

		/// <summary>
		/// Per-screen setup that runs on every arrival, after actualSubScreen is updated.
		/// </summary>
		private void OnPage()
		{
			switch ( actualSubScreen.name )
			{
				case ScreenName.Signup:
					ShowNormalInfo( signUpInfo );

					// With account permission, an empty email field is filled from the device
					// account and submitted at once.
					if ( UniAndroidPermission.IsPermitted(AndroidPermission.GET_ACCOUNTS) )
					{
						string email = NativeAccountManager.GetCurrentEmail();
						if ( string.IsNullOrEmpty( emailInputSignUp.text ) && email != null )
						{
							WaitScreen.Show();
							emailInputSignUp.text = email;
							signUpEmailButton.interactable = true;
							Triggers.ON_CLICK_SEND_EMAIL();
							// Clearing busy lets the next GoToPageFade run even if the fade into
							// this page has not finished.
							busy = false;
						}
					}
					else
					{
						// Without permission, the popup's callback takes the same auto-fill path
						// with the email it returns.
						PermissionPopUpController.Show( delegate ( string currentEmail )
						{
							if ( string.IsNullOrEmpty( emailInputSignUp.text ) && currentEmail != null )
							{
								WaitScreen.Show();
								emailInputSignUp.text = currentEmail;
								signUpEmailButton.interactable = true;
								Triggers.ON_CLICK_SEND_EMAIL();
								busy = false;
							}

						} );
					}

					// Facebook
					if ( !ConfigJSONReader.getInstance().facebookAllowed || RalrezoManager.GetInstance().experimentController.inExperiment( "FacebookSignupDisabled" ) )
					{
						// Hidden when config disallows Facebook or the user is in the
						// "FacebookSignupDisabled" experiment; nothing here shows it again.
						facebookBlockSignup.SetActive( false );
					}
					break;

				case ScreenName.SignupPassword:
					ShowNormalInfo( signUpPasswordInfo );
					ResetInputField( passwordInputSignUp );

					break;

				case ScreenName.SignupLogin:
					ShowNormalInfo( signUpLoginInfo );
					ResetInputField( passwordInputSignupLogin );
					break;

				case ScreenName.Login:
					ShowNormalInfo( logInInfo );
					ResetInputField( emailInputLogin );
					ResetInputField( passwordInputLogin );

					//	Facebook;
					if ( !ConfigJSONReader.getInstance().facebookAllowed )
						facebookBlockLogin.SetActive( false );
					break;

				case ScreenName.EmailPassword:
					ShowNormalInfo( loginPasswordInfo );
					ResetInputField( passwordInputSignUp );

					break;
			}
		}

		/// <summary>
		/// Restores multitouch, saves the onboarding-done preferences, drops event handlers and
		/// back registrations, and loads the home scene behind a wait screen.
		/// </summary>
		public void FinishOnBoarding()
		{
			if(finished)
				return;

			// Set MultiTouch enabled
			Input.multiTouchEnabled = true;

			AppController.GetInstance().appScreen = AppScreen.Other;
            PlayerPrefs.SetString("ShowPostOnboarding", "False");
            PushNotificationsMgr.GetInstance().IdentifyInPushNotificationSystem();

			// State save
			PlayerPrefs.SetString( "ShowPreOnboarding", "False" );
			
			// Detaching here keeps late auth callbacks from acting while the home scene loads.
			UnsubscribeCallbacks();
			AppController.RemoveAllBacks();

			Resources.UnloadUnusedAssets();
            WaitScreen.Show();
			AppController.GetInstance().LoadHomeScene();
			finished = true;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each flag is cleared before it is reported, so one failure produces one analytics event
		/// and one message.
		/// </summary>
		private void CheckErrors()
		{
			if ( errorCodes == null )
				return;

			if ( emailSignupError )
			{
				emailSignupError = false;
				OnBoardingSignup.SendSignupResult( "email", "false", "signup", OnBoardingHelper.ServerResponseToString( errorCodes ) );
				StartCoroutine( EmailSignupError() );
			}
			if ( emailLoginError )
			{
				emailLoginError = false;

				// On Signup the failure is always labelled "password". Elsewhere it is "idfa" when
				// idfa_failed was set by a 201 failure, else "password".
				string error = string.Empty;
				if ( actualSubScreen.name == ScreenName.Signup )
				{
					error = "password";
				}
				else
				{
					error = idfa_failed ? "idfa" : "password";
				}
				idfa_failed = false;

				// The view follows the screen left, not the current one: after a 201 failure from
				// Signup, GoToFlow stored Signup as previousSubScreen, so the report says
				// "signup".
				string view = "login";
				if ( previousSubScreen.name == ScreenName.Signup || previousSubScreen.name == ScreenName.SignupLogin )
					view = "signup";

				OnBoardingLogin.SendLoginResult( "email", "false", error , OnBoardingHelper.ServerResponseToString( errorCodes ), view );
				StartCoroutine( EmailLoginError() );
			}
			if ( facebookSignupError )
			{
				facebookSignupError = false;
				OnBoardingSignup.SendSignupResult( "fb", "false", "signup", OnBoardingHelper.ServerResponseToString( errorCodes ) );
				ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errorCodes, true ), signUpInfo );
			}
			if ( facebookLoginError )
			{
				facebookLoginError = false;
				OnBoardingLogin.SendLoginResult( "fb", "false", "fb", OnBoardingHelper.ServerResponseToString( errorCodes ), "login" );
				ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errorCodes, true ), logInInfo );
			}
		}

		/// <summary>
		/// Validates user.email and, if checkPassword is set, user.password, showing each message
		/// on the info text of the current screen. Example: empty email and empty password on
		/// Signup show the email message on signUpInfo and the password message on
		/// signUpPasswordInfo. They send both keys joined by a comma as one validation-fail event
		/// and return false.
		/// </summary>
		public bool CheckEmailAndPassword( bool checkPassword = true )
		{
			bool ok = true;
			string infoKey;

			List<string> tracks = new List<string>();

			if ( string.IsNullOrEmpty( user.email ) )
			{
				infoKey = OnBoardingHelper.AppResponseToString( AppCode.EMPTY_EMAIL );
				tracks.Add( infoKey );
				if ( actualSubScreen.name == ScreenName.Signup )
					ShowErrorInfo( infoKey, signUpInfo );
				else if ( actualSubScreen.name == ScreenName.Login )
					ShowErrorInfo( infoKey, logInInfo );

				ok = false;
			}

			else if ( !OnBoardingData.ValidateEmail( user.email ) )
			{
				infoKey = OnBoardingHelper.AppResponseToString( AppCode.EMAIL_NOT_VALID );
				tracks.Add( infoKey );
				if ( actualSubScreen.name == ScreenName.Signup )
					ShowErrorInfo( infoKey, signUpInfo );
				else if ( actualSubScreen.name == ScreenName.Login )
					ShowErrorInfo( infoKey, logInInfo );

				ok = false;
			}
			// Email and password are checked independently, so both messages can appear at once.
			if ( checkPassword )
			{
				if ( string.IsNullOrEmpty( user.password ) )
				{
					infoKey = OnBoardingHelper.AppResponseToString( AppCode.EMPTY_PASSWORD );
					tracks.Add( infoKey );
					if ( actualSubScreen.name == ScreenName.Signup )
						ShowErrorInfo( infoKey, signUpPasswordInfo );
					else if ( actualSubScreen.name == ScreenName.Login )
						ShowErrorInfo( infoKey, logInInfo );
					else if ( actualSubScreen.name == ScreenName.SignupLogin )
						ShowErrorInfo( infoKey, signUpLoginInfo );

					ok = false;
				}
				else if ( !OnBoardingData.ValidatePassword( user.password ) )
				{
					infoKey = OnBoardingHelper.AppResponseToString( AppCode.PASSWORD_NOT_VALID );
					tracks.Add( infoKey );
					if ( actualSubScreen.name == ScreenName.Signup )
						ShowErrorInfo( infoKey, signUpPasswordInfo );
					else if ( actualSubScreen.name == ScreenName.Login )
						ShowErrorInfo( infoKey, logInInfo );
					else if ( actualSubScreen.name == ScreenName.SignupLogin )
						ShowErrorInfo( infoKey, signUpLoginInfo );

					ok = false;
				}
			}

			// Validation-fail analytics are sent only from Signup and Login; SignupLogin shows
			// messages but sends no event.
			if ( !ok )
			{
				if ( actualSubScreen.name == ScreenName.Signup)
				{
					OnBoardingSignup.SendSignupValidationFail( "email", string.Join( ",", tracks.ToArray() ));
				}
				else if ( actualSubScreen.name == ScreenName.Login)
				{
					OnBoardingLogin.SendLoginValidationFail( "email", string.Join( ",", tracks.ToArray( ) ) );
				}
			}

			return ok;
		}

		private void SelectPasswordField()
		{
			StartCoroutine( SelectPasswordFieldEnumerator() );
		}

		/// <summary>
		/// Waits one frame at a time while the signup email keyboard stays open, then clears the
		/// EventSystem selection.
		/// </summary>
		private IEnumerator SelectPasswordFieldEnumerator()
		{
			if ( emailInputSignUp.keyboard != null )
			{
				while ( emailInputSignUp.keyboard.active )
					yield return null;

				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject( null );
			}
			else
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject( null );
			}
		}

		/// <summary>
		/// A null or empty errors array counts as success: the forgot-password title gets the
		/// user's email appended and the ForgotPassword flow opens. Otherwise each code is shown on
		/// the current screen's info text and the title is hidden.
		/// </summary>
		private void OnRecoverPassword( bool response, string txt, int[] errors )
		{
			if ( errors == null || errors.Length == 0 )
			{
				switch ( actualSubScreen.name )
				{
					case ScreenName.SignupLogin:
						OnBoardingSignup.SendSignupRecoverSent( user.email );
						ShowNormalInfo( signUpLoginInfo );
						break;
					case ScreenName.EmailPassword:
						OnBoardingSignup.SendSignupRecoverSent( user.email );
						ShowNormalInfo( loginPasswordInfo );
						break;
				}

				forgotPasswordTitle.text = Localization.GetText( "onBoardingV1.forgotPasswordTitle" );
				forgotPasswordTitle.text = forgotPasswordTitle.text + " " + user.email;
				GoToFlow( Flow.ForgotPassword, TransitionEffect.Fade );
			}
			else
			{
				// Each ShowErrorInfo sets the text at once, so with several codes the last one is
				// what stays visible.
				for ( int i = 0; i < errors.Length; i++ )
				{
					switch ( actualSubScreen.name )
					{
						case ScreenName.SignupLogin:
							ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors[i], true ), signUpLoginInfo );
							OnBoardingSignup.SendSignupRecoverSent( user.email );

							forgotPasswordLoginButton.interactable = true;
							forgotPasswordSignupLoginButton.interactable = true;
							break;
						case ScreenName.EmailPassword:
							ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors[i], true ), loginPasswordInfo );
							OnBoardingLogin.SendLoginRecoverSent( user.email );
							break;
					}
					forgotPasswordTitle.gameObject.SetActive( false );
				}
			}

			// Both forgot-password buttons are re-enabled on every outcome.
			forgotPasswordLoginButton.interactable = true;
			forgotPasswordSignupLoginButton.interactable = true;
		}

		#endregion

		#region Show Info

		/// <summary>
		/// A showTime of -1, the default, leaves the message up until ShowNormalInfo is called; any
		/// other value hides it after that many seconds.
		/// </summary>
		public void ShowCorrectInfo( string infoKey, Text infoText, float showTime = -1 )
		{
			StartCoroutine( ShowCorrectInfoCoroutine( infoKey, infoText, showTime ) );
		}

		public void ShowErrorInfo( string infoKey, Text infoText, float showTime = -1 )
		{
			StartCoroutine( ShowErrorInfoCoroutine( infoKey, infoText, showTime ) );
		}

		/// <summary>
		/// Resets an info text to its idle state: hidden and grey, with its text cleared only when
		/// eraseData is set.
		/// </summary>
		public void ShowNormalInfo( Text text, bool eraseData = false )
		{
			text.gameObject.SetActive( false );
			text.color = Color.grey;

			if ( eraseData )
				text.text = string.Empty;
		}

		#endregion

		#region Utils

		public void ResetInputField( InputField input )
		{
			input.text = string.Empty;
		}

		/// <summary>
		/// Slides the element left by the full screen resolution width over 2 s with a bouncing
		/// ease, snapping to whole pixels.
		/// </summary>
		private void MoveElement( RectTransform element )
		{
			element.DOAnchorPos( new Vector2( -Screen.currentResolution.width, 0 ), 2, true ).SetEase( Ease.OutBounce );
		}

		private void ResetElement( RectTransform element )
		{
			element.anchoredPosition = Vector2.zero;
		}
        #endregion

        #region Facebook

		/// <summary>
		/// Handles the Facebook login result in three cases: cancelled, error, or success. Failures
		/// are reported for Signup or Login and show a message there. Success continues only if the
		/// token includes the email permission.
		/// </summary>
		private void OnFacebookConnect( IResult result )
		{
			if ( result.Cancelled )
			{
				WaitScreen.Hide();

				if ( actualSubScreen.name == ScreenName.Signup )
				{
					OnBoardingSignup.SendSignupResult( "fb", "false", "signup", "FACEBOOK SIGNUP CANCELED" );
					ShowErrorInfo( OnBoardingHelper.AppResponseToString( AppCode.FACEBOOK_CANCELED ), signUpInfo );
				}
				else if ( actualSubScreen.name == ScreenName.Login )
				{
					OnBoardingLogin.SendLoginResult( "fb", "false", "fb", "FACEBOOK LOGIN CANCELED", "login" );
					ShowErrorInfo( OnBoardingHelper.AppResponseToString( AppCode.FACEBOOK_CANCELED ), logInInfo );
				}

				logInFacebookButton.interactable = true;
				signUpFacebookButton.interactable = true;
			}
			else if ( !string.IsNullOrEmpty( result.Error ) )
			{
				WaitScreen.Hide();

				if ( actualSubScreen.name == ScreenName.Signup )
				{
					OnBoardingSignup.SendSignupResult( "fb", "false", "signup", "Facebook Error: " + result.Error );
					ShowErrorInfo( OnBoardingHelper.AppResponseToString( AppCode.FACEBOOK_ERROR ), signUpInfo );
				}
				else if ( actualSubScreen.name == ScreenName.Login )
				{
					OnBoardingLogin.SendLoginResult( "fb", "false", "fb", "Facebook Error: " + result.Error, "login" );
					ShowErrorInfo( OnBoardingHelper.AppResponseToString( AppCode.FACEBOOK_ERROR ), logInInfo );
				}

				logInFacebookButton.interactable = true;
				signUpFacebookButton.interactable = true;
			}
			else
			{
				bool hasEmailPermission = false;
				foreach ( var permission in AccessToken.CurrentAccessToken.Permissions )
				{
					if ( permission == "email" )
					{
						hasEmailPermission = true;
					}
				}

				if ( !hasEmailPermission )
				{
					WaitScreen.Hide();

					if ( actualSubScreen.name == ScreenName.Signup )
					{
						OnBoardingSignup.SendSignupResult( "fb", "false", "signup", "Email permission not granted" );
						ShowErrorInfo( OnBoardingHelper.AppResponseToString( AppCode.FACEBOOK_EMAIL_PERMISSION ), signUpInfo );
					}
					else if ( actualSubScreen.name == ScreenName.Login )
					{
						OnBoardingLogin.SendLoginResult( "fb", "false", "fb", "Email permission not granted", "login" );
						ShowErrorInfo( OnBoardingHelper.AppResponseToString( AppCode.FACEBOOK_EMAIL_PERMISSION ), logInInfo );
					}
				}
				else
				{
					// Signup creates a local child first so it can be sent with the platform
					// signup; Login goes straight to platform login. The reply arrives in
					// OnPlatformConnect.
					if ( actualSubScreen.name == ScreenName.Signup )
					{
						user.CreateChild( false );
						FBManager.SignupPlatform( user.child );
					}
					else if ( actualSubScreen.name == ScreenName.Login )
					{
						FBManager.LoginPlatform();
					}
				}
			}
		}

		/// <summary>
		/// On success, a user with children completes at once. A user without children on Login
		/// first creates a child, and OnCreateChild then completes through FinishFacebookAuth
		/// because provider is "fb". Failure raises the matching flag for CheckErrors.
		/// </summary>
		void OnPlatformConnect( bool success, string txt, int[] errors )
		{
			WaitScreen.Hide();

			errorCodes = errors;

			if ( success )
			{
				if ( RalrezoManager.GetInstance().user.hasChildren() )
				{
					FinishFacebookAuth();
				}
				else
				{
					provider = "fb";
					if ( actualSubScreen.name == ScreenName.Login )
                    {
                        user.CreateChild(true);
                    }
                    else
                    {
						FinishFacebookAuth();
					}
				}
			}
			else if ( actualSubScreen.name == ScreenName.Signup )
				{
					facebookSignupError = true;
				}
				else if ( actualSubScreen.name == ScreenName.Login )
				{
					facebookLoginError = true;
				}

				// These two lines sit outside the if/else chain, so they run on every outcome,
				// success included.
				logInFacebookButton.interactable = true;
				signUpFacebookButton.interactable = true;
		}

		/// <summary>
		/// View defaults to "login", so any screen other than Signup reports as login.
		/// </summary>
		void FinishFacebookAuth()
		{
			string view = "login";
			if ( actualSubScreen.name == ScreenName.Signup )
			{
				view = "signup";
			}
			else if ( actualSubScreen.name == ScreenName.Login )
			{
				view = "login";
			}

			// A user already logged in to the platform is reported as a login and finishes. Others
			// are reported as a signup and go to PostOnBoarding when that flow is active.
			if ( FBManager.userAllreadyLogged() )
			{
				OnBoardingLogin.SendLoginResult( "fb", "true", "fb", string.Empty, view );
				FinishOnBoarding();
			}
			else
			{
				OnBoardingSignup.SendSignupResult("fb", "true", view, string.Empty );

                if ( flowController.IsFlowActive( Flow.PostOnBoarding ) )
				{
					GoToFlow( Flow.PostOnBoarding );
				}
				else
				{
					FinishOnBoarding();
				}
			}
		}
		#endregion

		#region User

		/// <summary>
		/// On success the new child is loaded. Signup screens finish directly; Login screens finish
		/// through FinishFacebookAuth for "fb" or report an email login. On failure the codes are
		/// stored, but no flag is set, so CheckErrors shows nothing for it.
		/// </summary>
		void OnCreateChild( bool success, string txt, int[] errors )
		{
			if ( success )
			{
				RalrezoManager.GetInstance().user.loadCurrentChild();

				// Signup email - continue
				if ( actualSubScreen.name == ScreenName.Signup || actualSubScreen.name == ScreenName.SignupLogin )
				{
					OnBoardingLogin.SendLoginResult( "email", "true", "idfa", string.Empty, "signup" );

					FinishOnBoarding();
				}

				// Both checks run independently, but a screen matches only one of them and
				// FinishOnBoarding's guard stops a second finish.
				if ( actualSubScreen.name == ScreenName.Login || actualSubScreen.name == ScreenName.EmailPassword)
				{
					string view = "login";

					if ( provider == "fb" )
                    {
                        FinishFacebookAuth();
                    }
                    else
                    {
                        OnBoardingLogin.SendLoginResult( provider, "true", "fb", string.Empty, view );

						FinishOnBoarding();
                    }
				}

			}
			else
			{
				errorCodes = errors;

				if ( actualSubScreen.name == ScreenName.Login )
				{
					OnBoardingLogin.SendLoginResult( provider, "false", provider, OnBoardingHelper.ServerResponseToString( errorCodes ), "login" );
				}
			}
		}

		#region Email

		/// <summary>
		/// Success records the email provider and goes to PostOnBoarding when active, else
		/// finishes. Failure shows the first code here, and the flag makes CheckErrors later show
		/// codes 100 to 102 on signUpInfo too.
		/// </summary>
		void OnEmailSignup( bool success, string txt, int[] errors )
		{
			emailSignupError = !success;
			errorCodes = errors;
			WaitScreen.Hide();

			if ( success )
			{
				provider = "email";
				OnBoardingSignup.SendSignupResult( provider, "true", "signup", string.Empty );

                if (flowController.IsFlowActive(Flow.PostOnBoarding))
				{
                    GoToFlow( Flow.PostOnBoarding, TransitionEffect.Fade );
				}
				else
				{
					FinishOnBoarding();
				}
			}
			else
			{
				// Failure relies on errors holding at least one code; only the first one is shown
				// here.
				ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors[0], true ), signUpPasswordInfo );
				signUpPasswordButton.interactable = true;
			}
		}
        
		/// <summary>
		/// A successful login with children finishes and reports which screen it came from. Without
		/// children a child is created and OnCreateChild continues. On failure the re-enabled
		/// button and the message follow the current screen.
		/// </summary>
		void OnEmailLogin( bool success, string txt, int[] errors )
		{
			emailLoginError = !success;

			errorCodes = errors;

			WaitScreen.Hide();

			if ( success )
			{
				if ( RalrezoManager.GetInstance().user.hasChildren() )
				{
					if ( actualSubScreen.name == ScreenName.Login || actualSubScreen.name == ScreenName.EmailPassword )
					{
						string fromView = actualSubScreen.name == ScreenName.Login ? "idfa" : "password";
						OnBoardingLogin.SendLoginResult( "email", "true", fromView, string.Empty, "login" );

						FinishOnBoarding();
					}
					else if ( actualSubScreen.name == ScreenName.Signup || actualSubScreen.name == ScreenName.SignupLogin )
					{
						string fromView = actualSubScreen.name == ScreenName.Signup ? "idfa" : "password";
						OnBoardingLogin.SendLoginResult( "email", "true", fromView, string.Empty, "signup" );

						FinishOnBoarding();
					}
				}
				else
				{
					// Setting provider before CreateChild makes OnCreateChild take the email
					// reporting path.
					provider = "email";

					user.CreateChild( true );
				}
			}
			else
			{
				WaitScreen.Hide();

				if ( actualSubScreen.name == ScreenName.SignupLogin )
				{
					signUpLoginButton.interactable = true;
					ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors, true ), signUpLoginInfo );
				}
				
				if ( actualSubScreen.name == ScreenName.Signup )
				{
					signUpEmailButton.interactable = true;

					// Code 201 from Signup does not show an error. It marks idfa_failed and moves
					// to the EmailPassword flow, so the user can log in with a password.
					// CheckErrors then reports the failure with label "idfa" unless that flow's
					// first screen is Signup.
					if ( OnBoardingHelper.ServerReponseHasCode( errors, 201 ) ) // No user
					{
						OnBoardingLogin.SendLoginStart( "signup" );
						idfa_failed = true;
						GoToFlow( Flow.EmailPassword, TransitionEffect.Fade );
						return;
					}
					else
					{
						ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors, true ), signUpInfo );
					}
				}

				if ( actualSubScreen.name == ScreenName.Login )
				{
					logInButton.interactable = true;

					if ( OnBoardingHelper.ServerReponseHasCode( errors, 201 ) ) // No user
					{
						idfa_failed = true;
						GoToFlow( Flow.EmailPassword, TransitionEffect.Fade );
						return;
					}
					else
					{
						ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors, true ), logInInfo );
					}
				}

				if ( actualSubScreen.name == ScreenName.EmailPassword )
				{
					loginPasswordButton.interactable = true;
					ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errors, true ), loginPasswordInfo );
				}
			}
		}

		/// <summary>
		/// Success means the email already exists: it is reported, then a login with an empty
		/// password is sent. Otherwise a child is created and the email is registered with an empty
		/// password.
		/// </summary>
		void OnEmailExist( bool success, string txt, int[] errors )
		{
			if ( success )
			{
				OnBoardingSignup.SendSignupResult( "email", "false", "signup", "existing email" );
			}
			else
			{
				user.CreateChild( false );
				Email.Register( user.email, string.Empty, user.child );
			}

			if ( success )
			{
				OnBoardingLogin.SendLoginSent( "email", "idfa", user.email, "signup" );
				Email.Login( user.email, string.Empty );
			}
			signUpEmailButton.interactable = true;
		}

		/// <summary>
		/// Shows each code 100, 101 or 102 on signUpInfo; with several matches the last one stays.
		/// It never waits, so it finishes within the StartCoroutine call.
		/// </summary>
		IEnumerator EmailSignupError()
		{
			for ( int i = 0; i < errorCodes.Length; i++ )
			{
				if ( errorCodes[i] == 100 ) // Empty Email
				{
					ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errorCodes[i], true ), signUpInfo );
				}

				if ( errorCodes[i] == 101 ) // Email taken
				{
					ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errorCodes[i], true ), signUpInfo );
				}

				if ( errorCodes[i] == 102 ) // Valid email
				{
					ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errorCodes[i], true ), signUpInfo );
				}
			}

			yield break;
		}

		/// <summary>
		/// Shows code 201 on the login info text; other codes show nothing here.
		/// </summary>
		IEnumerator EmailLoginError()
		{
			for ( int i = 0; i < errorCodes.Length; i++ )
			{
				if ( errorCodes[i] == 201 ) // Invalid user
				{
					ShowErrorInfo( OnBoardingHelper.ServerResponseToString( errorCodes[i], true ), logInInfo );
				}
			}

			yield break;
		}

		#endregion

		#endregion

		#region Show Correct/Error/Normal

		/// <summary>
		/// The text is set before the first yield, so it appears during the StartCoroutine call
		/// itself; only the timed reset waits.
		/// </summary>
		IEnumerator ShowErrorInfoCoroutine( string info, Text infoText, float showTime )
		{
			infoText.gameObject.SetActive( true );
			infoText.color = errorColor;
			infoText.text = info;

			if ( showTime != -1 )
			{
				yield return new WaitForSeconds( showTime );
				ShowNormalInfo( infoText );
			}
		}

		IEnumerator ShowCorrectInfoCoroutine( string info, Text infoText, float showTime )
		{
			infoText.gameObject.SetActive( true );
			infoText.color = Color.green;
			infoText.text = info;

			if ( showTime != -1 )
			{
				yield return new WaitForSeconds( showTime );
				ShowNormalInfo( infoText );
			}
		}

		/// <summary>
		/// Can wipe the typed credentials as well as reset both info texts.
		/// </summary>
		private void ResetEmailPassword( bool eraseData = false )
		{
			if ( eraseData )
			{
				user.email = string.Empty;
				user.password = string.Empty;
			}

			ShowNormalInfo( signUpInfo, eraseData );
			ShowNormalInfo( logInInfo, eraseData );
		}

		#endregion

		#region Classes

		/// <summary>
		/// Inspector entry pairing a screen name with its page object; GoToPageNormal and
		/// GoToPageFade search the pages array by this name.
		/// </summary>
		[System.Serializable]
		public class OnBoardingPage
		{
			[HideInInspector]
			public string _elementName;
			public ScreenName name;
			public GameObject gameObject;
		}
		#endregion
	}
}
