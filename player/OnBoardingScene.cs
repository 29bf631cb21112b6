// The start: plays the engine's part for the onboarding scene (Unity's scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.OnBoarding;
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;
using CoreInputField = Belsadex.Bravetor.Core.UI.InputField;

namespace Bravetor.Player
{
	/// <summary>
	/// Builds the "OnBoarding" scene (the name StartupManager and RalrezoManager load): one canvas holding
	/// OnBoardingManager with the components it requires and OnBoardingFlow, and one hidden page per screen
	/// (a CanvasGroup the manager fades), each with its screen component, the manager's fields and the
	/// buttons and input fields wired to OnBoardingTriggers or the screen as the scene file would wire them.
	/// The manager shows the first page on Start. Object names hold no spaces, so typed commands can name them.
	/// </summary>
	public static class OnBoardingScene
	{
		/// <summary>
		/// The scene name used for loading; the root object built below carries the same string as
		/// its name.
		/// </summary>
		public const string Name = "OnBoarding";

		/// <summary>
		/// Builds the whole hierarchy under one inactive root, collects one page entry per Page
		/// call into a list, hands that list to the manager as an array, and only then activates
		/// the root, so every component sees its fields already set when it first runs.
		/// </summary>
		public static void Build()
		{
			GameObject root = new GameObject("OnBoarding");
			// On an inactive object, AddComponent defers Awake and OnEnable until SetActive(true)
			// at the end, so the manager and screens never run with unset fields.
			root.SetActive(false);
			root.AddComponent<Canvas>();
			OnBoardingManager m = root.AddComponent<OnBoardingManager>();
			// GetComponent, not AddComponent: this relies on adding OnBoardingManager having
			// already brought OnBoardingTriggers along as a required component; every button and
			// input wired below uses t.
			OnBoardingTriggers t = root.GetComponent<OnBoardingTriggers>();
			m.flowController = root.AddComponent<OnBoardingFlow>();
			// Serialized fields of [Serializable] classes, which a loaded scene holds as empty instances.
			m.actualFlow = new ScreenFlow();
			// Both sub-screens start as ScreenName.None with false, meaning no sub-screen has been
			// shown yet.
			m.actualSubScreen = new SubScreen(ScreenName.None, false);
			m.previousSubScreen = new SubScreen(ScreenName.None, false);
			// Page appends to this list in call order, so the pages array follows the order of the
			// Page calls below, with Referral first.
			List<OnBoardingManager.OnBoardingPage> pages = new List<OnBoardingManager.OnBoardingPage>();

			GameObject page = Page(root, ScreenName.Referral, pages);
			// Click returns the button it adds; it is discarded where the manager keeps no
			// reference to the button.
			Click(Child(page, "ReferralContinue"), t.ON_CLICK_REFERRAL);

			page = Page(root, ScreenName.Intro, pages);
			m.intro = page.AddComponent<OnBoardingIntro>();
			Click(Child(page, "SignUpButton"), t.ON_CLICK_INTRO_SIGNUP);
			Click(Child(page, "LogInButton"), t.ON_CLICK_INTRO_LOGIN);

			page = Page(root, ScreenName.ParentEducator, pages);
			m.parentEducator = page.AddComponent<OnBoardingParentEducator>();
			Click(Child(page, "ParentButton"), t.ON_CLICK_PARENT);
			Click(Child(page, "EducatorButton"), t.ON_CLICK_EDUCATOR);
			Click(Child(page, "ParentLogInButton"), t.ON_CLICK_PARENT_LOGIN);

			page = Page(root, ScreenName.Level, pages);
			m.level = page.AddComponent<OnBoardingLevel>();
			// Each option passes its level as a lowercase string literal; the field name begginer
			// is the manager's own and is used as it stands.
			m.level.begginer = Choice(page, "Beginner", delegate { t.ON_CLICK_LEVEL("beginner"); });
			m.level.medium = Choice(page, "Medium", delegate { t.ON_CLICK_LEVEL("medium"); });
			m.level.advanced = Choice(page, "Advanced", delegate { t.ON_CLICK_LEVEL("advanced"); });
			m.level.selector = Selector(page);

			page = Page(root, ScreenName.Age, pages);
			m.age = page.AddComponent<OnBoardingAge>();
			RectTransform[] ages = new RectTransform[6];
			for (int i = 0; i < ages.Length; i++)
			{
				// A copy per iteration is needed because the C# for loop shares one i across
				// iterations; capturing i would make every button send 8, its value after the
				// loop. For i = 3 this gives "Age5", and tapping it calls ON_CLICK_AGE(5).
				int age = i + 2;
				ages[i] = Choice(page, "Age" + age, delegate { t.ON_CLICK_AGE(age); });
			}
			// The six choices map in order onto age2 through age7, from ages[0] (age 2) to ages[5]
			// (age 7).
			m.age.age2 = ages[0]; m.age.age3 = ages[1]; m.age.age4 = ages[2];
			m.age.age5 = ages[3]; m.age.age6 = ages[4]; m.age.age7 = ages[5];
			m.age.selector = Selector(page);

			page = Page(root, ScreenName.Gender, pages);
			m.gender = page.AddComponent<OnBoardingGender>();
			Click(Child(page, "Boy"), delegate { t.ON_CLICK_GENDER("boy"); });
			Click(Child(page, "Girl"), delegate { t.ON_CLICK_GENDER("girl"); });

			page = Page(root, ScreenName.Name, pages);
			m.nameOB = page.AddComponent<OnBoardingName>();
			// This page uses the aliased CoreInputField, unlike the plain InputField of the
			// educator form.
			m.nameOB.nameInput = Child(page, "NameInput").AddComponent<CoreInputField>();
			m.nameOB.errorText = Info(page, "NameError");
			// The Next button calls the name screen's own Send, not a handler on
			// OnBoardingTriggers.
			Click(Child(page, "NameNext"), m.nameOB.Send);

			page = Page(root, ScreenName.ProfileCreation, pages);
			m.profileCreation = page.AddComponent<OnBoardingProfileCreation>();
			m.profileCreation.boyAnimation = Child(page, "BoyAnimation").AddComponent<GAFBakedMovieClip>();
			m.profileCreation.girlAnimation = Child(page, "GirlAnimation").AddComponent<GAFBakedMovieClip>();
			m.profileCreation.wheels = new Transform[] { Child(page, "Wheel1").transform, Child(page, "Wheel2").transform, Child(page, "Wheel3").transform };

			page = Page(root, ScreenName.ProfileCreated, pages);
			m.profileCreated = page.AddComponent<OnBoardingProfileCreated>();
			Click(Child(page, "ProfileContinue"), t.ON_CLICK_LOADING_END);

			page = Page(root, ScreenName.Signup, pages);
			m.emailInputSignUp = Email(page, "EmailInput", t);
			m.signUpEmailButton = Click(Child(page, "SendEmailButton"), t.ON_CLICK_SEND_EMAIL);
			// The send button starts non-interactable, and Build never turns it on.
			m.signUpEmailButton.interactable = false;
			m.signUpInfo = Info(page, "SignupInfo");
			// The block is kept separately from its button, so hiding the block also hides the
			// button inside it.
			m.facebookBlockSignup = Child(page, "FacebookSignup");
			m.signUpFacebookButton = Click(Child(m.facebookBlockSignup, "FacebookSignupButton"), t.ACTION_FACEBOOK_SIGNUP);

			page = Page(root, ScreenName.SignupPassword, pages);
			m.signUpPasswordButton = Click(Child(page, "SignupPasswordButton"), t.ACTION_EMAIL_SIGNUP);
			m.signUpPasswordInfo = Info(page, "SignupPasswordInfo");

			page = Page(root, ScreenName.SignupLogin, pages);
			m.passwordInputSignupLogin = Password(page, "SignupLoginPasswordInput", t);
			m.signUpLoginButton = Click(Child(page, "SignupLoginButton"), t.ACTION_EMAIL_PASSWORD_LOGIN);
			m.signUpLoginInfo = Info(page, "SignupLoginInfo");
			m.forgotPasswordSignupLoginButton = Click(Child(page, "SignupForgotPasswordButton"), t.ACTION_RECOVER_PASSWORD);

			page = Page(root, ScreenName.Login, pages);
			m.emailInputLogin = Email(page, "LoginEmailInput", t);
			m.passwordInputLogin = Password(page, "LoginPasswordInput", t);
			m.logInButton = Click(Child(page, "LoginButton"), t.ACTION_EMAIL_LOGIN);
			m.logInButton.interactable = false;
			m.logInInfo = Info(page, "LoginInfo");
			m.forgotPasswordLoginButton = Click(Child(page, "ForgotPasswordButton"), t.ACTION_RECOVER_PASSWORD);
			Click(Child(page, "NewUserButton"), t.ON_CLICK_NEW_USER);
			m.facebookBlockLogin = Child(page, "FacebookLogin");
			m.logInFacebookButton = Click(Child(m.facebookBlockLogin, "FacebookLoginButton"), t.ACTION_FACEBOOK_LOGIN);

			// The password step after an email-only login the server did not take (code 201).
			page = Page(root, ScreenName.EmailPassword, pages);
			// The screen component and the manager share one Text: errorText is set to the same
			// loginPasswordInfo object a few lines below.
			m.emailPassword = page.AddComponent<OnBoardingEmailPassword>();
			m.passwordInputSignUp = Password(page, "PasswordInput", t);
			m.loginPasswordButton = Click(Child(page, "PasswordLoginButton"), t.ACTION_EMAIL_PASSWORD_LOGIN);
			m.loginPasswordButton.interactable = false;
			m.loginPasswordInfo = Info(page, "PasswordInfo");
			m.emailPassword.errorText = m.loginPasswordInfo;
			// The same ACTION_RECOVER_PASSWORD handler is wired from three pages: SignupLogin,
			// Login and this one.
			Click(Child(page, "PasswordForgotButton"), t.ACTION_RECOVER_PASSWORD);

			page = Page(root, ScreenName.ForgotPassword, pages);
			m.forgotPassword = page.AddComponent<OnBoardingForgotPassword>();
			m.forgotPasswordTitle = Info(page, "ForgotPasswordTitle");
			Click(Child(page, "ForgotPasswordOk"), t.ON_CLICK_FORGOT_PASSWORD_OK);

			page = Page(root, ScreenName.Educator, pages);
			m.educator = page.AddComponent<OnBoardingEducator>();
			Click(Child(page, "EducatorCreateAccount"), t.ON_CLICK_EDUCATOR_ACCOUNT);
			Click(Child(page, "EducatorLogIn"), t.ON_CLICK_EDUCATOR_LOGIN);

			page = Page(root, ScreenName.EducatorFormulary, pages);
			m.educatorFormulary = page.AddComponent<OnBoardingEducatorFormulary>();
			// The form's fields, toggles, error texts and buttons are all built on this page.
			BuildEducatorForm(page, m);

			page = Page(root, ScreenName.PostOnBoardingMethod, pages);
			m.postOnBoardingMethod = page.AddComponent<PostOnBoardingMethod>();
			Click(Child(page, "MethodNext"), t.ON_CLICK_POST_ONBOARDING_METHOD);

			page = Page(root, ScreenName.PostOnBoardingHelp, pages);
			m.postOnBoardingHelp = page.AddComponent<PostOnBoardingHelp>();
			Click(Child(page, "HelpNext"), t.ON_CLICK_POST_ONBOARDING_HELP);

			page = Page(root, ScreenName.PostOnBoardingPaywall, pages);
			m.postOnBoardingPaywall = page.AddComponent<PostOnBoardingPaywall>();
			// The paywall state machine sits on the same page object as the screen that references
			// it.
			m.postOnBoardingPaywall.paywallFSM = page.AddComponent<PlayMakerFSM>();
			Click(Child(page, "BuyButton"), t.ACTION_SUBSCRIPTION_BUY);
			Click(Child(page, "MoreInfoButton"), t.ACTION_MORE_INFO);
			Click(Child(page, "BasicButton"), t.ON_CLICK_POST_ONBOARDING_BASIC);

			// The manager reads the finished array; pages added after this line would not reach
			// it.
			m.pages = pages.ToArray();

			// Activating the root runs Awake and OnEnable of every component added above, and
			// Start follows before their first update.
			root.SetActive(true);
		}

		/// <summary>
		/// The educator form: EducatorForm with its actions and components. The OS toggles call
		/// OnClickOSToggle when switched on (the form turns the others off).
		/// </summary>
		static void BuildEducatorForm(GameObject page, OnBoardingManager m)
		{
			// The form, its actions and its components all sit on the page object, and the form
			// keeps a reference back to the manager.
			EducatorForm form = page.AddComponent<EducatorForm>();
			form.onBoarding = m;
			form.actions = page.AddComponent<EducatorFormActions>();
			// The chained assignment stores the components on the form and keeps a local c for the
			// wiring below.
			EducatorFormComponents c = form.components = page.AddComponent<EducatorFormComponents>();

			// These are UnityEngine.UI.InputField components, unlike the CoreInputField used on
			// the other pages.
			c.email = Child(page, "EducatorEmail").AddComponent<InputField>();
			c.password = Child(page, "EducatorPassword").AddComponent<InputField>();
			c.firstName = Child(page, "FirstName").AddComponent<InputField>();
			c.lastName = Child(page, "LastName").AddComponent<InputField>();
			c.contactPhone = Child(page, "ContactPhone").AddComponent<InputField>();
			c.schoolName = Child(page, "SchoolName").AddComponent<InputField>();
			c.schoolAddress = Child(page, "SchoolAddress").AddComponent<InputField>();
			c.country = Child(page, "Country").AddComponent<InputField>();
			c.city = Child(page, "City").AddComponent<InputField>();
			c.learners = Child(page, "Learners").AddComponent<InputField>();
			c.comments = Child(page, "Comments").AddComponent<InputField>();

			// The ids passed to OnClickOSToggle are 0 for Android, 1 for iOS and 2 for other.
			c.androidToggle = OsToggle(page, "AndroidToggle", 0, form.actions);
			c.iOSToggle = OsToggle(page, "IOSToggle", 1, form.actions);
			c.otherToggle = OsToggle(page, "OtherToggle", 2, form.actions);
			// The age-group toggles get no listeners here; the form reaches them only through the
			// components.
			c.less2Toggle = Child(page, "AgesUnder2").AddComponent<Toggle>();
			c.between2and3Toggle = Child(page, "Ages2To3").AddComponent<Toggle>();
			c.between3and4Toggle = Child(page, "Ages3To4").AddComponent<Toggle>();
			c.between4and5Toggle = Child(page, "Ages4To5").AddComponent<Toggle>();
			c.between5and6Toggle = Child(page, "Ages5To6").AddComponent<Toggle>();
			c.more7Toggle = Child(page, "Ages7Up").AddComponent<Toggle>();

			// Each error text starts empty and hidden, as Info makes it.
			c.emailErrorText = Info(page, "EmailError");
			c.passwordErrorText = Info(page, "PasswordError");
			c.firstNameErrorText = Info(page, "FirstNameError");
			c.lastNameErrorText = Info(page, "LastNameError");
			c.contactNumberErrorText = Info(page, "ContactPhoneError");
			c.operativeSystemErrorText = Info(page, "OperativeSystemError");
			c.schoolNameErrorText = Info(page, "SchoolNameError");
			c.schoolAddressErrorText = Info(page, "SchoolAddressError");
			c.countryErrorText = Info(page, "CountryError");
			c.cityErrorText = Info(page, "CityError");
			c.learnersErrorText = Info(page, "LearnersError");
			c.ageGroupsErrorText = Info(page, "AgeGroupsError");
			c.generalErrorText = Info(page, "GeneralError");

			// Both buttons call the form's actions directly rather than OnBoardingTriggers.
			Click(Child(page, "CreateAccountButton"), form.actions.OnClickCreateAccount);
			Click(Child(page, "TermsButton"), form.actions.OnClickTermsOfService);
		}

		/// <summary>A hidden page for one screen, with the CanvasGroup the manager fades.</summary>
		static GameObject Page(GameObject root, ScreenName screen, List<OnBoardingManager.OnBoardingPage> pages)
		{
			// The object is named after the enum value, so ScreenName.SignupPassword gives
			// "SignupPassword", which contains no spaces.
			GameObject page = Child(root, screen.ToString());
			// Adding a RectTransform to a plain GameObject replaces its Transform, giving the page
			// UI layout.
			page.AddComponent<RectTransform>();
			page.AddComponent<CanvasGroup>();
			// Every page starts hidden.
			page.SetActive(false);
			OnBoardingManager.OnBoardingPage entry = new OnBoardingManager.OnBoardingPage();
			entry.name = screen;
			entry.gameObject = page;
			// _elementName repeats the object's name, which is the screen's enum text.
			entry._elementName = page.name;
			pages.Add(entry);
			return page;
		}

		/// <summary>An option button that the selection marker moves onto.</summary>
		static RectTransform Choice(GameObject page, string name, UnityEngine.Events.UnityAction action)
		{
			GameObject go = Child(page, name);
			// The RectTransform is returned so the option's screen can place its selector onto it;
			// Click adds the button that runs the action.
			RectTransform rect = go.AddComponent<RectTransform>();
			Click(go, action);
			return rect;
		}

		/// <summary>The selection marker, hidden until an option is chosen.</summary>
		static RectTransform Selector(GameObject page)
		{
			GameObject go = Child(page, "Selector");
			RectTransform rect = go.AddComponent<RectTransform>();
			go.AddComponent<Image>();
			// The marker exists from the start but stays inactive.
			go.SetActive(false);
			return rect;
		}

		/// <summary>A hidden info or error text, which the screens show.</summary>
		static Text Info(GameObject page, string name)
		{
			// The label is created with empty text and hidden at once.
			Text text = Label(page, name, "");
			text.gameObject.SetActive(false);
			return text;
		}

		static CoreInputField Email(GameObject page, string name, OnBoardingTriggers t)
		{
			CoreInputField field = Child(page, name).AddComponent<CoreInputField>();
			// The EmailAddress content type sets the field's keyboard and character validation.
			field.contentType = UnityEngine.UI.InputField.ContentType.EmailAddress;
			// The value-change handler fires on every keystroke, and the end-edit handler fires
			// once editing ends, receiving the final text.
			field.onValueChanged.AddListener(t.OnEmailChange);
			field.onEndEdit.AddListener(t.OnEmailEndEdit);
			return field;
		}

		static CoreInputField Password(GameObject page, string name, OnBoardingTriggers t)
		{
			CoreInputField field = Child(page, name).AddComponent<CoreInputField>();
			field.contentType = UnityEngine.UI.InputField.ContentType.Password;
			// Password content type masks the typed characters.
			field.onValueChanged.AddListener(t.OnPasswordChange);
			// OnPasswordEndEdit takes no argument, so this parameterless delegate drops the string
			// that onEndEdit passes.
			field.onEndEdit.AddListener(delegate { t.OnPasswordEndEdit(); });
			return field;
		}

		static Toggle OsToggle(GameObject page, string name, int id, EducatorFormActions actions)
		{
			Toggle toggle = Child(page, name).AddComponent<Toggle>();
			// onValueChanged fires on both switching on and switching off; only switching on
			// forwards the id, so a toggle turned off by the form does not call OnClickOSToggle
			// again.
			toggle.onValueChanged.AddListener(delegate (bool on) { if (on) actions.OnClickOSToggle(id); });
			return toggle;
		}
	}
}
