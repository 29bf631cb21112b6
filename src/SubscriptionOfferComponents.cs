/*
 * Holds the offer paywall's controller, localization and text fields. On Awake it hands itself to
 * the controller and the localization so that both reach the same references.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubscriptionOfferComponents : MonoBehaviour
{
	public SubscriptionInterfaceMgr mainController;
	public SubscriptionOfferController controller;
	public SubscriptionOfferLocalization localization;

	public Text title;
	public Text subTitle;
	public Text oldPrice;
	public Text newPrice;
	public Text ok;
	public Text terms1;
	public Text terms2;

	private void Awake()
	{
		SetComponents();
	}

	private void SetComponents()
	{
		controller.components = this;
		localization.components = this;
	}
}
