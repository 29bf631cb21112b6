/*
 * Forwards each referral button's click to the assigned ReferralController, which does the sharing
 * or closing; m_controller must be set in the inspector.
 */
using UnityEngine;

public class ReferralActions : MonoBehaviour
{
	#region Public properties

	public ReferralController m_controller;
	
	#endregion

	#region Public methods

	public void OnMailClick()
	{
		m_controller.OnMailClick();
    }
    
	public void OnFacebookClick()
	{
		m_controller.OnFacebookClick();
	}
    
	public void OnWhatsAppClick()
	{
		m_controller.OnWhatsAppClick();
	}
    
	public void OnOtherClick()
	{
		m_controller.OnOtherClick();
	}

	public void OnBackClick()
	{
		m_controller.OnBackClick();
	}

	#endregion
}
