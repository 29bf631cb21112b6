/*
 * Holds the form's scene objects in four Inspector groups: three operating system toggles, six age
 * group toggles, eleven text inputs and thirteen error texts. Only references live here, with no
 * logic of their own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.OnBoarding
{
	/// <summary>
	/// Inspector references for the educator registration form (EducatorForm). Every field has to
	/// be assigned in the scene, because nothing here checks for null.
	/// </summary>
	public class EducatorFormComponents : MonoBehaviour
	{
		/// <summary>
		/// The Header strings only label the groups in the Inspector and change nothing at run
		/// time.
		/// </summary>
		[Header( "Operative System" )]
		public Toggle androidToggle;
		public Toggle iOSToggle;
		public Toggle otherToggle;

		[Header( "Age Groups" )]
		public Toggle less2Toggle;
		public Toggle between2and3Toggle;
		public Toggle between3and4Toggle;
		public Toggle between4and5Toggle;
		public Toggle between5and6Toggle;
		public Toggle more7Toggle;

		[Header( "Inputs" )]
		public InputField email;
		public InputField password;
		public InputField firstName;
		public InputField lastName;
		public InputField contactPhone;
		public InputField schoolName;
		public InputField schoolAddress;
		public InputField country;
		public InputField city;
		public InputField learners;
		/// <summary>
		/// Of all the inputs, only comments has no error text named after it below.
		/// </summary>
		public InputField comments;

		[Header( "Errors" )]
		public Text emailErrorText;
		public Text passwordErrorText;
		public Text firstNameErrorText;
		public Text lastNameErrorText;
		public Text contactNumberErrorText;
		public Text operativeSystemErrorText;
		public Text schoolNameErrorText;
		public Text schoolAddressErrorText;
		public Text countryErrorText;
		public Text cityErrorText;
		public Text learnersErrorText;
		public Text ageGroupsErrorText;
		/// <summary>
		/// generalErrorText is named after no single input or toggle group.
		/// </summary>
		public Text generalErrorText;
	}
}
