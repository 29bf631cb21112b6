/*
 * Sets the premium button text from a localization key built from the default subscription
 * product, falling back to the id "default" when none is returned.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineLocalization : MonoBehaviour
{
	public Text premiumButton;
	
	private string paymentID;
	private string localizationID;
	
	private void Awake ()
	{
		paymentID = SubscriptionData.GetDefaultProduct();
		
		if(string.IsNullOrEmpty(paymentID)){
			paymentID = "default";
		}
		
		// For example, the id default gives the key
		// product.default.offline.errorPayment.goPremium.
		localizationID = string.Format("product.{0}.", paymentID);
		
		Localize();
	}
	
	private void Localize ()
	{
		premiumButton.text = Localization.GetText(localizationID + "offline.errorPayment.goPremium");
	}
}
