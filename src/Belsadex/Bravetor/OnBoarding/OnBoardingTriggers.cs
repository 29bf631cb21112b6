/*
 * Entry point for the onboarding UI's buttons and input fields. Each public handler logs the
 * matching analytics event, then calls into the OnBoardingManager held in onBoarding to change
 * flow or sub-screen, pass a choice to a sub-screen component, or start an email or Facebook
 * request. Input handlers copy text into onBoarding.user as it is typed and validate it on
 * end-edit, toggling the current screen's submit button, and the action handlers send that stored
 * email and password. Which buttons and messages change depends on
 * onBoarding.actualSubScreen.name; a screen none of the branches names gets no such change.
 */
using UnityEngine;
using UnityEngine.UI;
using static Belsadex.Bravetor.Analytics.Events;
using ParentalControlName = ParentalControl.Callback;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingTriggers : MonoBehaviour
    {
        /// <summary>
        /// Hidden from the inspector, so it has to be assigned in code before any handler runs;
        /// every handler below goes through it.
        /// </summary>
        [HideInInspector]
        public OnBoardingManager onBoarding;

        // REFERRAL                ----------------------------
        #region REFERRAL

        public void ON_CLICK_REFERRAL()
        {
            // Logs the referred user leaving, then sends the manager back to its initial screen.
            Referral.SendReferredUserExit();
            onBoarding.GoInitialScreen();
        }

        #endregion

        // INTRO SCREEN            ----------------------------
        #region INTRO SCREEN

        public void ON_CLICK_INTRO_SIGNUP()
        {
            // Signup from the home screen logs source "onboarding_home" before starting the
            // ParentEducator flow, the same flow ON_CLICK_NEW_USER opens with source "login".
            OnBoardingSignup.SendSignupStart("onboarding_home");

            onBoarding.GoToFlow(Flow.ParentEducator, TransitionEffect.Fade);
        }

        public void ON_CLICK_INTRO_LOGIN()
        {
            OnBoardingLogin.SendLoginStart("onboarding_home");

            onBoarding.GoToFlow(Flow.Login, TransitionEffect.Fade);
        }

        public void ON_CLICK_NEW_USER()
        {
            OnBoardingSignup.SendSignupStart("login");

            onBoarding.GoToFlow(Flow.ParentEducator, TransitionEffect.Fade);
        }

        #endregion

        // PARENT EDUCATOR SCREEN  ----------------------------
        #region PARENT EDUCATOR

        public void ON_CLICK_PARENT()
        {
            // Choosing parent logs the person type and goes straight to the Kid flow; the educator
            // choice goes through OnBoardingParentEducator instead.
            OnBoardingSignup.SendSignupPerson("parent");

            onBoarding.GoToFlow(Flow.Kid, TransitionEffect.Fade);
        }

        public void ON_CLICK_PARENT_LOGIN()
        {
            OnBoardingLogin.SendLoginStart("signup_person");

            onBoarding.GoToFlow(Flow.Login, TransitionEffect.Fade);
        }

        #endregion

        // EDUCATOR SCREEN         ----------------------------
        #region EDUCATOR

        public void ON_CLICK_EDUCATOR()
        {
            // Delegates to the parent-educator screen, which switches to the Educator flow; that
            // screen's Enter then logs the "educator" choice.
            onBoarding.parentEducator.GoToEducator();
        }

        public void ON_CLICK_EDUCATOR_ACCOUNT()
        {
            onBoarding.educator.NextScreen();
        }

        #endregion

        // EDUCATOR ACCOUNT SCREEN ----------------------------
        #region EDUCATOR ACCOUNT

        public void ON_CLICK_EDUCATOR_LOGIN()
        {
            OnBoardingLogin.SendLoginStart("educator");

            onBoarding.GoToFlow(Flow.Login, TransitionEffect.Fade);
        }

        #endregion

        // LEVEL SCREEN            ----------------------------
        #region LEVEL

        public void ON_CLICK_LEVEL(string levelName)
        {
            // Level, age and gender clicks only forward their argument, set by the button's
            // wiring, to the matching sub-screen component, where storing, logging and advancing
            // happen.
            onBoarding.level.SelectLevel(levelName);
        }

        #endregion

        // AGE SCREEN             ----------------------------
        #region AGE

        public void ON_CLICK_AGE(int age)
        {
            onBoarding.age.SelectAge(age);
        }

        #endregion

        // GENDER SCREEN           ----------------------------
        #region GENDER

        public void ON_CLICK_GENDER(string genderName)
        {
            onBoarding.gender.SelectGender(genderName);
        }

        #endregion

        // PROFILE CREATION SCREEN ----------------------------
        #region PROFILE CREATION

        public void ON_CLICK_LOADING_END()
        {
            // Ends profile creation by hand; OnBoardingProfileCreated.NextScreen fades on and logs
            // that the program was created.
            onBoarding.profileCreated.NextScreen();
        }

        #endregion

        // EMAIL SCREEN            ----------------------------
        #region EMAIL

        public void ON_CLICK_SEND_EMAIL()
        {
            // Logs the email sent for signup, shows the wait screen, then passes the stored
            // address to onBoarding.Email.HaveEmail.
            OnBoardingSignup.SendSignupSent("email", onBoarding.user.email, "signup");

            WaitScreen.Show();
            onBoarding.Email.HaveEmail(onBoarding.user.email);
        }

        #endregion

        // FORGOT PASSWORD SCREEN  ----------------------------
        #region FORGOT PASSWORD

        public void ON_CLICK_FORGOT_PASSWORD_OK()
        {
            onBoarding.PreviousSubScreen();
        }

        #endregion

        //POST ONBOARDING ------------------------------------
        #region POST ONBOARDING

        public void ON_CLICK_POST_ONBOARDING_METHOD()
        {
            onBoarding.postOnBoardingMethod.NextScreen();
        }

        public void ON_CLICK_POST_ONBOARDING_HELP()
        {
            onBoarding.postOnBoardingHelp.NextScreen();
        }

        public void ON_CLICK_POST_ONBOARDING_BASIC()
        {
            // Writes "False" over the "True" that the post-onboarding screens store on entry,
            // before the manager finishes onboarding.
            OnBoardingSignup.SendSignupPostOnBoardingBasic(string.Empty);
            PlayerPrefs.SetString("ShowPostOnboarding", "False");

            onBoarding.FinishOnBoarding();
        }

        #endregion

        // BACK BUTTON             ----------------------------
        #region BACK BUTTON

        public void ON_CLICK_BACK()
        {
            onBoarding.PreviousSubScreen();
        }

        #endregion

        // ACTIONS                 ----------------------------

        // FACEBOOK ACTIONS        ----------------------------
        #region FACEBOOK ACTIONS   

        public void ACTION_FACEBOOK_SIGNUP()
        {
            // Facebook signup logs the click, then the "facebook" feature's
            // "parental_control_button" flag decides whether a parental-control gate runs first.
            // With the gate, each answer is logged, and only a pass shows the wait screen and
            // continues; a failure stops there. With the flag off, FacebookSignUp runs at once and
            // this method shows no wait screen.
            OnBoardingSignup.SignupFbClick();

            ParentalControlName parentalControl;

            if (ConfigJSONReader.getFeature("facebook").ToBoolean("parental_control_button"))
            {
                parentalControl = (success, parameters) =>
                {
                    OnBoardingSignup.SendFacebookSignupParentalControl("signup", success);

                    if (success)
                    {
                        WaitScreen.Show();
                        FacebookSignUp();
                    }
                };

                // The gate gets an empty parameter array; the callbacks above do not read their
                // parameters.
                ParentalControl.Create(parentalControl, new object[0]);
            }
            else
            {
                FacebookSignUp();
            }
        }

        private void FacebookSignUp()
        {
            OnBoardingSignup.SendSignupSent("fb", string.Empty, "signup");

            // The collected user data is handed to FBManager before Connect starts the connection.
            FBManager.saveImportantInfo(onBoarding.user);
            FBManager.Connect();
        }

        public void ACTION_FACEBOOK_LOGIN()
        {
            // The login button is disabled first, so further taps do nothing while the gate or
            // connection is pending. This method turns it back on only when the parental gate is
            // failed.
            onBoarding.logInFacebookButton.interactable = false;

            OnBoardingLogin.LoginFbClick();

            ParentalControlName parentalControl;

            if (ConfigJSONReader.getFeature("facebook").ToBoolean("parental_control_button"))
            {
                parentalControl = (success, parameters) =>
                {
                    OnBoardingLogin.SendFacebookLoginParentalControl("login", success);

                    if (success)
                    {
                        FacebookLogin();
                    }
                    else
                    {
                        onBoarding.logInFacebookButton.interactable = true;
                    }
                };

                ParentalControl.Create(parentalControl, new object[0]);
            }
            else
            {
                FacebookLogin();
            }
        }

        private void FacebookLogin()
        {
            OnBoardingLogin.SendLoginSent("fb", string.Empty, string.Empty, "login");

            FBManager.Connect();
        }

        #endregion

        // EMAIL ACTIONS           ----------------------------
        #region EMAIL ACTIONS

        // SIGN UP
        public void ACTION_EMAIL_SIGNUP()
        {
            // Email signup runs only when CheckEmailAndPassword(true) passes. The child is built
            // first because it is passed to Register; CreateChild(false) builds it locally from
            // the collected age, name, level and gender without a server call. The signup password
            // button then stays disabled, blocking a second submit.
            if (onBoarding.CheckEmailAndPassword(true))
            {
                WaitScreen.Show();

                OnBoardingSignup.SendSignupSent("email", onBoarding.user.email, "signup");

                onBoarding.user.CreateChild(false);

                onBoarding.Email.Register(onBoarding.user.email, onBoarding.user.password, onBoarding.user.child);
                onBoarding.signUpPasswordButton.interactable = false;
            }
        }

        // LOGIN
        public void ACTION_EMAIL_LOGIN()
        {
            // Checks with false; logInButton is disabled only on the Login screen, and on any
            // other screen the request is still logged and sent.
            if (onBoarding.CheckEmailAndPassword(false))
            {
                if (onBoarding.actualSubScreen.name == ScreenName.Login)
                {
                    onBoarding.logInButton.interactable = false;
                }

                OnBoardingLogin.SendLoginSent("email", "idfa", onBoarding.user.email, "login");

                onBoarding.Email.Login(onBoarding.user.email, onBoarding.user.password);
            }
        }

        public void ACTION_EMAIL_PASSWORD_LOGIN()
        {
            // Sends the same login request as ACTION_EMAIL_LOGIN but checks with true. It disables
            // the submit button of the current screen, whether Login, SignupLogin or
            // EmailPassword; other screens keep their buttons.
            if (onBoarding.CheckEmailAndPassword(true))
            {
                if (onBoarding.actualSubScreen.name == ScreenName.Login)
                {
                    onBoarding.logInButton.interactable = false;
                }
                else if (onBoarding.actualSubScreen.name == ScreenName.SignupLogin)
                {
                    onBoarding.signUpLoginButton.interactable = false;
                }
                else if (onBoarding.actualSubScreen.name == ScreenName.EmailPassword)
                {
                    onBoarding.loginPasswordButton.interactable = false;
                }

                OnBoardingLogin.SendLoginSent("email", "password", onBoarding.user.email, "login");

                onBoarding.Email.Login(onBoarding.user.email, onBoarding.user.password);
            }
        }

        // RECOVER PASSWORD
        public void ACTION_RECOVER_PASSWORD()
        {
            // A valid email shows the forgot-password title and sends the recovery request on any
            // screen. On SignupLogin or Login it also disables that screen's forgot button and
            // logs the click for signup or login respectively.
            if (OnBoardingData.ValidateEmail(onBoarding.user.email))
            {
                onBoarding.forgotPasswordTitle.gameObject.SetActive(true);
                onBoarding.Email.Recover(onBoarding.user.email);

                switch (onBoarding.actualSubScreen.name)
                {
                    case ScreenName.SignupLogin:
                        onBoarding.forgotPasswordSignupLoginButton.interactable = false;
                        OnBoardingSignup.SendSignupRecoverClick();
                        break;

                    case ScreenName.Login:
                        onBoarding.forgotPasswordLoginButton.interactable = false;
                        OnBoardingLogin.SendLoginRecoverClick();
                        break;
                }
            }
            else if (string.IsNullOrEmpty(onBoarding.user.email))
            {
                // Empty email: SignupLogin shows the not-valid message, Login shows the
                // empty-email message, and other screens show nothing.
                switch (onBoarding.actualSubScreen.name)
                {
                    case ScreenName.SignupLogin:
                        onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.EMAIL_NOT_VALID), onBoarding.signUpLoginInfo, 4f);
                        break;

                    case ScreenName.Login:
                        onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.EMPTY_EMAIL), onBoarding.logInInfo, 4f);
                        break;
                }
            }
            else
            {
                // A non-empty email that fails validation shows the not-valid message on either
                // screen.
                switch (onBoarding.actualSubScreen.name)
                {
                    case ScreenName.SignupLogin:
                        onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.EMAIL_NOT_VALID), onBoarding.signUpLoginInfo, 4f);
                        break;

                    case ScreenName.Login:
                        onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.EMAIL_NOT_VALID), onBoarding.logInInfo, 4f);
                        break;
                }
            }
        }

        #endregion

        // POST ONBOARDING ACTIONS ----------------------------
        #region POST ONBOARDING

        public void ACTION_MORE_INFO()
        {
            // Both post-onboarding actions open the same paywall with source "postonboarding".
            PaywallManager.ShowPaywall("postonboarding", string.Empty, string.Empty, true, string.Empty);
        }

        public void ACTION_SUBSCRIPTION_BUY()
        {
            PaywallManager.ShowPaywall("postonboarding", string.Empty, string.Empty, true, string.Empty);
        }

        #endregion

        // EVENTS TRIGGERS             ----------------------------

        // EMAIL EVENTS                ----------------------------
        #region EMAIL TRIGGERS

        // EMAIL INPUT
        public void OnEmailChange(string emailText)
        {
            // Keystrokes are stored without checks; validation waits for OnEmailEndEdit.
            onBoarding.user.email = emailText;
        }

        public void OnEmailEndEdit(string emailText)
        {
            // On Signup and Login, finishing the email field sets one of three states for that
            // screen's info text and submit button. Empty gives neutral info and a disabled
            // button, an address ValidateEmail rejects gives the not-valid error and a disabled
            // button, and a valid one gives neutral info and an enabled button. On other screens
            // the email is only stored.
            onBoarding.user.email = emailText;

            if (onBoarding.actualSubScreen.name == ScreenName.Signup)
            {
                if (string.IsNullOrEmpty(onBoarding.user.email))
                {
                    onBoarding.ShowNormalInfo(onBoarding.signUpInfo, false);
                    onBoarding.signUpEmailButton.interactable = false;
                }
                else if (!OnBoardingData.ValidateEmail(onBoarding.user.email))
                {
                    onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.EMAIL_NOT_VALID), onBoarding.signUpInfo, -1f);
                    onBoarding.signUpEmailButton.interactable = false;
                }
                else
                {
                    onBoarding.ShowNormalInfo(onBoarding.signUpInfo, false);
                    onBoarding.signUpEmailButton.interactable = true;
                }
            }
            else if (onBoarding.actualSubScreen.name == ScreenName.Login)
            {
                if (string.IsNullOrEmpty(onBoarding.user.email))
                {
                    onBoarding.ShowNormalInfo(onBoarding.logInInfo, false);
                    onBoarding.logInButton.interactable = false;
                }
                else if (!OnBoardingData.ValidateEmail(onBoarding.user.email))
                {
                    onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.EMAIL_NOT_VALID), onBoarding.logInInfo, -1f);
                    onBoarding.logInButton.interactable = false;
                }
                else
                {
                    onBoarding.ShowNormalInfo(onBoarding.logInInfo, false);
                    onBoarding.logInButton.interactable = true;
                }
            }
        }

        // PASSWORD INPUT
        public void OnPasswordChange(string passwordText)
        {
            // Stored on every change; OnPasswordEndEdit takes no text and checks this stored
            // value, so it relies on this handler having run.
            onBoarding.user.password = passwordText;
        }

        public void OnPasswordEndEdit()
        {
            // Applies the same three-state check as the email field, using ValidatePassword, to
            // SignupPassword, SignupLogin or EmailPassword, each with its own info text and
            // button; other screens are left untouched.
            if (onBoarding.actualSubScreen.name == ScreenName.SignupPassword)
            {
                if (string.IsNullOrEmpty(onBoarding.user.password))
                {
                    onBoarding.ShowNormalInfo(onBoarding.signUpPasswordInfo, false);
                    onBoarding.signUpPasswordButton.interactable = false;
                }
                else if (!OnBoardingData.ValidatePassword(onBoarding.user.password))
                {
                    onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.PASSWORD_NOT_VALID), onBoarding.signUpPasswordInfo, -1f);
                    onBoarding.signUpPasswordButton.interactable = false;
                }
                else
                {
                    onBoarding.ShowNormalInfo(onBoarding.signUpPasswordInfo, false);
                    onBoarding.signUpPasswordButton.interactable = true;
                }
            }
            else if (onBoarding.actualSubScreen.name == ScreenName.SignupLogin)
            {
                if (string.IsNullOrEmpty(onBoarding.user.password))
                {
                    onBoarding.ShowNormalInfo(onBoarding.signUpLoginInfo, false);
                    onBoarding.signUpLoginButton.interactable = false;
                }
                else if (!OnBoardingData.ValidatePassword(onBoarding.user.password))
                {
                    onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.PASSWORD_NOT_VALID), onBoarding.signUpLoginInfo, -1f);
                    onBoarding.signUpLoginButton.interactable = false;
                }
                else
                {
                    onBoarding.ShowNormalInfo(onBoarding.signUpLoginInfo, false);
                    onBoarding.signUpLoginButton.interactable = true;
                }
            }
            else if (onBoarding.actualSubScreen.name == ScreenName.EmailPassword)
            {
                if (string.IsNullOrEmpty(onBoarding.user.password))
                {
                    onBoarding.ShowNormalInfo(onBoarding.loginPasswordInfo, false);
                    onBoarding.loginPasswordButton.interactable = false;
                }
                else if (!OnBoardingData.ValidatePassword(onBoarding.user.password))
                {
                    onBoarding.ShowErrorInfo(OnBoardingHelper.AppResponseToString(AppCode.PASSWORD_NOT_VALID), onBoarding.loginPasswordInfo, -1f);
                    onBoarding.loginPasswordButton.interactable = false;
                }
                else
                {
                    onBoarding.ShowNormalInfo(onBoarding.loginPasswordInfo, false);
                    onBoarding.loginPasswordButton.interactable = true;
                }
            }
        }

        #endregion
    }
}
