/*
 * Forwards UI toggle and button clicks to the EducatorForm, which assigns itself as controller in
 * its Setup.
 */
using UnityEngine;

namespace Belsadex.Bravetor.OnBoarding
{
	public class EducatorFormActions : MonoBehaviour
	{
		[HideInInspector]
		public EducatorForm controller;

		public void OnClickOSToggle (int id)
		{
			controller.SelectOSToggle (id);
		}
		
		public void OnClickCreateAccount ()
		{
			controller.CreateEducatorAccount ();
		}
		
		public void OnClickTermsOfService ()
		{
			controller.OpenTOS ();
		}
	}
}
