/*
 * Collects an educator's sign-up details from UI fields and toggles, checks them, and creates the
 * account on the server. A click on create runs CreateEducatorAccount. It builds the age list,
 * shows an error label for each failed field and sends a signup analytics event. GenerateJSON then
 * packs the fields and asks the server whether the email is already registered, and it creates and
 * logs in the account only when it is not. The os and age fields carry toggle state between these
 * steps, and OnComplete records the result and ends onboarding on success.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.OnBoarding
{
	public class EducatorForm : MonoBehaviour
	{
		public OnBoardingManager onBoarding;
		public EducatorFormActions actions;
		public EducatorFormComponents components;

		/// <summary>
		/// Empty until an OS toggle is picked. CheckDataErrors treats empty as a missing answer,
		/// and GenerateJSON sends the value as the "os" field.
		/// </summary>
		string os;
		/// <summary>
		/// Rebuilt by SetAge on each submit from the age toggles as a comma-separated list such as
		/// "2, 5".
		/// </summary>
		string age;

		void Start ()
		{
			Setup ();
		}

		void Setup ()
		{
			// Gives the actions component its back-reference so its click handlers can call into
			// this form; until Start has run, its controller stays unset.
			actions.controller = this;
		}
		
		/// <summary>
		/// Makes the three OS toggles behave as one exclusive choice and records the picked value.
		/// An id other than 0, 1 or 2 changes neither the toggles nor os.
		/// </summary>
		public void SelectOSToggle (int id)
		{
			switch (id) {
			case 0: //android toggle
				components.androidToggle.isOn = true;
				components.iOSToggle.isOn = false;
				components.otherToggle.isOn = false;
				os = "android";
				break;
			case 1: //ios toggle
				components.androidToggle.isOn = false;
				components.iOSToggle.isOn = true;
				components.otherToggle.isOn = false;
				os = "iOS";
				break;
			case 2: //other toggle
				components.androidToggle.isOn = false;
				components.iOSToggle.isOn = false;
				components.otherToggle.isOn = true;
				os = "other";
				break;
			}
		}

		void SetAge ()
		{
			// Reset first so that a second submit does not append to the previous list.
			age = string.Empty;

			// Each checked toggle adds its code, with ", " before every code after the first. With
			// the under-2 and 4-to-5 toggles on, age becomes "2" and then "2, 5". The order comes
			// from the order of these checks, not from the order of clicks.
			if (components.less2Toggle.isOn) {
				if (string.IsNullOrEmpty (age)){ 
					age += "2";
				}else{
					age += ", 2";
				}
			}

			if (components.between2and3Toggle.isOn) {
				if (string.IsNullOrEmpty (age)){ 
					age += "3";
				}else{
					age += ", 3";
				}
			}

			if (components.between3and4Toggle.isOn) {
				if (string.IsNullOrEmpty (age)){ 
					age += "4";
				}else{
					age += ", 4";
				}
			}

			if (components.between4and5Toggle.isOn) {
				if (string.IsNullOrEmpty (age)){ 
					age += "5";
				}else{
					age += ", 5";
				}
			}

			if (components.between5and6Toggle.isOn) {
				if (string.IsNullOrEmpty (age)){ 
					age += "6";
				}else{
					age += ", 6";
				}
			}

			if (components.more7Toggle.isOn) {
				if (string.IsNullOrEmpty (age)){ 
					age += "7";
				}else{
					age += ", 7";
				}
			}
		}

		bool CheckDataErrors ()
		{
			// Every field is checked without stopping at the first failure, so all error labels
			// are updated in one pass; errors stays true once any check fails.
			bool errors = false;
			
			if (string.IsNullOrEmpty (components.email.text)) {
				components.emailErrorText.gameObject.SetActive (true);
				components.emailErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else if (!OnBoardingData.ValidateEmail (components.email.text)) {
				components.emailErrorText.gameObject.SetActive (true);
				components.emailErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emailNotValid");
				errors = true;
			}else {
				components.emailErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.password.text)) {
				components.passwordErrorText.gameObject.SetActive (true);
				components.passwordErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else if (components.password.text.Length < 4) {
				components.passwordErrorText.gameObject.SetActive (true);
				components.passwordErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.passwordTooShort");
				errors = true;
			}else {
				components.passwordErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.firstName.text)) {
				errors = true;
				components.firstNameErrorText.gameObject.SetActive (true);
				components.firstNameErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
			} else {
				components.firstNameErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.lastName.text)) {
				errors = true;
				components.lastNameErrorText.gameObject.SetActive (true);
				components.lastNameErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
			} else {
				components.lastNameErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.contactPhone.text)) {
				components.contactNumberErrorText.gameObject.SetActive (true);
				components.contactNumberErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.contactNumberErrorText.gameObject.SetActive (false);
			}
			
			// os and age come from the toggle handler and SetAge rather than from input fields.
			if (string.IsNullOrEmpty (os)) {
				components.operativeSystemErrorText.gameObject.SetActive (true);
				components.operativeSystemErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.operativeSystemErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.schoolName.text)) {
				components.schoolNameErrorText.gameObject.SetActive (true);
				components.schoolNameErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.schoolNameErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.schoolAddress.text)) {
				components.schoolAddressErrorText.gameObject.SetActive (true);
				components.schoolAddressErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.schoolAddressErrorText.gameObject.SetActive (false);
			}

			if (string.IsNullOrEmpty (components.country.text)) {
				components.countryErrorText.gameObject.SetActive (true);
				components.countryErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.countryErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.city.text)) {
				components.cityErrorText.gameObject.SetActive (true);
				components.cityErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.cityErrorText.gameObject.SetActive (false);
			}
			
			if (string.IsNullOrEmpty (components.learners.text)) {
				components.learnersErrorText.gameObject.SetActive (true);
				components.learnersErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.learnersErrorText.gameObject.SetActive (false);
			}
			
			// With no age toggle on, SetAge leaves age empty and this check fails.
			if (string.IsNullOrEmpty (age)) {
				components.ageGroupsErrorText.gameObject.SetActive (true);
				components.ageGroupsErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emptyError");
				errors = true;
			} else {
				components.ageGroupsErrorText.gameObject.SetActive (false);
			}	

			// comments is the only text field not checked above; GenerateJSON sends it even when
			// it is empty.
			if (errors) {
				components.generalErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.generalError");
				components.generalErrorText.gameObject.SetActive (true);
			}else {
				components.generalErrorText.gameObject.SetActive (false);
			}

			return errors;
		}
		
		public void CreateEducatorAccount () 
		{
			// SetAge must run first, since both CheckDataErrors and GenerateJSON read age.
			SetAge ();
			if (CheckDataErrors()) {
				return;
			}
			// The signup-sent event fires after local checks but before the server is asked about
			// the email, so it is also sent for emails that turn out to be taken.
			Analytics.Events.OnBoardingSignup.SendSignupSent ("email", components.email.text, "educator_signup");
			GenerateJSON ();
		}
		
		void GenerateJSON ()
		{
			// email and password are not stored in this object; they go to CreateAndLoginEducator
			// as separate arguments.
			JSON educatorData = new JSON ();
			educatorData.fields.Add ("firstname", components.firstName.text);
			educatorData.fields.Add ("lastname", components.lastName.text);
			educatorData.fields.Add ("phone", components.contactPhone.text);
			educatorData.fields.Add ("os", os);
			educatorData.fields.Add ("school", components.schoolName.text);
			educatorData.fields.Add ("address", components.schoolAddress.text);
			educatorData.fields.Add ("country", components.country.text);
			educatorData.fields.Add ("city", components.city.text);
			educatorData.fields.Add ("total_learners", components.learners.text);
			educatorData.fields.Add ("age", age);
			educatorData.fields.Add ("comments", components.comments.text);

			// Account creation continues only when the server answers that the email is not taken.
			EmailExist (components.email.text, () => {


			RalrezoAPI.getInstance().CreateAndLoginEducator(components.email.text, components.password.text, string.Empty, string.Empty, educatorData, new onResultRequest(OnComplete));
			});
		}

		/// <summary>
		/// Shows the "emailInDB" message when the server call reports success; otherwise runs notTaken.
		/// </summary>
		void EmailExist (string email, System.Action notTaken)
		{
			// A success flag here means the email was found, so success shows the
			// already-registered message and stops. Any other answer hides the email and general
			// errors and runs notTaken, which starts account creation.
			RalrezoAPI.getInstance ().EmailExist (email, (success, txt, errors) => {
				if (success) {
					components.emailErrorText.gameObject.SetActive(true);
					components.emailErrorText.text = Localization.GetText("onBoarding.educatorFormulary.errors.emailInDB");
					components.generalErrorText.gameObject.SetActive(true);
				} else {
					components.emailErrorText.gameObject.SetActive(false);
					components.generalErrorText.gameObject.SetActive(false);
					notTaken ();
				}
			});
		}
		
		/// <summary>
		/// Reports the outcome with the server's error codes turned into text by OnBoardingHelper.
		/// On failure the form stays open, and nothing else changes here.
		/// </summary>
		void OnComplete (bool success, string txt, int[] errors) 
		{
			Analytics.Events.OnBoardingSignup.SendSignupResult ("email", success.ToString (), "educator_signup", OnBoardingHelper.ServerResponseToString(errors));

			if (success) {
				onBoarding.FinishOnBoarding ();
			}
		}

		public void OpenTOS ()
		{
			// The page opens only when the ParentalControl prompt reports success.
			ParentalControl.Create ((bool success, object[] parameters) => {
				if (success) {
					Application.OpenURL ("http://company.example/privacy.html");
				}
			});
		}
	}
}
