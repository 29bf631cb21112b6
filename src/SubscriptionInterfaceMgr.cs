/*
 * Drives the paywall screen as a single live instance. Create swaps in a fresh copy of the prefab.
 * OpenSubscription stores the analytics context, reports entry and calls Init, which subscribes to
 * store and purchase events and requests prices. OnPricesRefreshed fills SubscriptionData and the
 * localized text and shows the main screen, or switches to offline mode and closes. Purchases go
 * through SubscriptionPay and return in OnBuyCallback. Depending on experiments, cancelling leads
 * to feedback, the cheaper offer, a referral screen or closing, and the static events tell outside
 * code how the paywall ended.
 */
using System;
using Facebook.Unity;
using Belsadex.Bravetor.Analytics;
using UnityEngine;

public class SubscriptionInterfaceMgr : MonoBehaviour
{
	[Header("Components")]
	public Canvas Canvas;

	[HideInInspector]
	public SubscriptionComponents components;
	public SubscriptionView view;

	public bool HasBought;

	private bool FromStandAlone;
	/// <summary>
	/// Set by Create and returned by getInstance; SubscriptionData.GetDefaultProduct reads
	/// ForceProduct through it.
	/// </summary>
	private static SubscriptionInterfaceMgr m_instance;
	/// <summary>
	/// Id passed to the purchase calls. Init sets it to the default product, and
	/// SubscriptionOfferController.Init replaces it with the offer id.
	/// </summary>
	private string productID;
	
	private GameObject subscriptionScreen;

	/// <summary>
	/// Tag sent with the purchase-success event to name the screen that started the purchase. Init
	/// resets it to "paywall", RetryBuy sets "payment_error" and the offer controller sets
	/// "payment_feedback_expensive".
	/// </summary>
	public string PaymentScreen = "paywall";

	/// <summary>
	/// This field and the next three are the analytics context stored by SetEventParams and
	/// repeated in every event this class sends.
	/// </summary>
	[HideInInspector]
	public string sourceForEvent;

	[HideInInspector]
	public string featureForEvent;

	public string lessonIdForEvent;
	public string partnerForEvent;

	public bool WithParentalControl;

	/// <summary>
	/// When non-empty, SubscriptionData.GetDefaultProduct returns it in place of any configured
	/// product. CloseSubscription clears it, so it lasts for one opening.
	/// </summary>
	public string ForceProduct;

	/// <summary>
	/// These events are static, so their handlers outlive any single instance. OnFinishCancel fires
	/// on the cancel endings, OnFinishSuccessful after a purchase, OnClose on every
	/// CloseSubscription and OnDestroy in Destroy.
	/// </summary>
	public static event Action OnFinishCancel;
	public static event Action OnFinishSuccessful;
	public static event Action OnClose;
	public static event Action OnDestroy;

	/// <summary>
	/// Destroys any current instance first, so at most one paywall made by this method exists.
	/// </summary>
	public static SubscriptionInterfaceMgr Create()
	{
		if (m_instance != null)
		{
			m_instance.Destroy();
		}
		var interfacePrefab = ResourcesMgr.instance.LoadFromResources<GameObject>("Interface/Subscription/Subscription");
		var subscriptionPrefab = interfacePrefab.GetComponent<SubscriptionInterfaceMgr>();
		// Disabling the canvas on the loaded prefab makes the clone start hidden; the change is
		// made on the prefab itself, not only on the clone.
		subscriptionPrefab.Canvas.enabled = false;
		m_instance = Instantiate(subscriptionPrefab);
		m_instance.gameObject.AddComponent<GalrotroWebView>();
		return m_instance;
	}

	/// <summary>
	/// Events are subscribed before the price request so that its onRequestProducts callback is
	/// caught. In the editor OnPricesRefreshed runs at once with success and fixed prices;
	/// elsewhere the wait screen stays up until the store answers.
	/// </summary>
	private void Init(bool withParentalControl = true)
	{
		FromStandAlone = RalrezoManager.User().AppState == User.AppStateType.STAND_ALONE;
		SubscribeEvents();
		SetProductID(SubscriptionData.GetDefaultProduct());
		view.ChangeFeature1Image();
		WithParentalControl = withParentalControl;
		PaymentScreen = "paywall";
		if (Application.isEditor)
		{
			WaitScreen.Show();
			OnPricesRefreshed(true);
		}
		else
		{
			WaitScreen.Show();
			RalrezoIAP.GetInstance().RefreshProductsInfo();
		}
		
		components.button_galrotro.SetActive(GalrotroSubscriptionController.ManageGalrotroButton());
		// On Galrotro the paywall opens straight on the Galrotro screen, whose back handler closes
		// everything, so the main back handler is not added.
		if (Config.platform == Config.Platform.Galrotro)
		{
			WaitScreen.Hide();
			GoToGalrotro();
			return;
		}
		// During onboarding no back handler is added, so the back button does not close the
		// paywall there.
		if (AppController.GetInstance().appScreen != AppScreen.OnBoarding)
		{
			AppController.AddBack(OnBackMain);
		}
	}

	/// <summary>
	/// Clears the singleton only if it points here, so destroying a replaced copy leaves the
	/// current one registered. Handlers are removed before OnDestroy fires and the object is
	/// destroyed.
	/// </summary>
	public void Destroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}

		UnsubscribeEvents();

		if (OnDestroy != null)
		{
			OnDestroy();
		}

		Destroy(gameObject);
	}

	private void SubscribeEvents()
	{
		RalrezoIAP.GetInstance().onRequestProducts += OnPricesRefreshed;
		SubscriptionPay.OnBuyEvent += OnBuyCallback;
		SubscriptionPay.SubscribeEvents();
	}

	private void UnsubscribeEvents()
	{
		RalrezoIAP.GetInstance().onRequestProducts -= OnPricesRefreshed;
		SubscriptionPay.OnBuyEvent -= OnBuyCallback;
		SubscriptionPay.UnsubscribeEvents();
	}

	private void SetEventParams(string source, string feature, string lessonId, string partner)
	{
		sourceForEvent = source;
		featureForEvent = feature;
		lessonIdForEvent = lessonId;
		partnerForEvent = partner;
	}

	/// <summary>
	/// Actual prices are always replaced, but offer prices only when an offer product exists,
	/// otherwise the old values stay. Localize runs last so the texts use the new prices.
	/// </summary>
	private void SetPriceData()
	{
		SubscriptionData.SetPriceData(SubscriptionData.GetActiveProductInfo());
		var offerInfo = SubscriptionData.GetOfferProductInfo();
		if (offerInfo != null)
		{
			SubscriptionData.SetOfferPriceData(offerInfo);
		}
		components.localization.Localize();
	}

	private void SetEditorPriceData()
	{
		SubscriptionData.SetEditorData();
		components.localization.Localize();
	}

	/// <summary>
	/// Resets to the main screen with every sub-screen hidden, whatever state a previous opening
	/// left behind.
	/// </summary>
	private void Activate()
	{
		m_instance.Canvas.enabled = true;
		components.MainScr.SetActive(true);
		components.PaymentErrorScr.SetActive(false);
		components.DontWantPayScr.SetActive(false);
		components.differentPayment.SetActive(false);
		components.offerPaywall.SetActive(false);
		components.WelcomeScr.SetActive(false);
		components.ShareContactsScr.SetActive(false);
		components.thanksScreen.SetActive(false);
	}

	/// <summary>
	/// Under the OnboardingNoTrial experiment the free-month and back elements are hidden instead
	/// of sending the FSM show event. The entry event gets an empty store id, plus a logged error,
	/// when there is no active product info. The canvas is enabled at the end, before prices have
	/// necessarily arrived.
	/// </summary>
	public void OpenSubscription(string source, string feature, string lessonId, bool withParentalControl, string partner)
	{
		if (RalrezoManager.GetInstance().experimentController.inExperiment("OnboardingNoTrial"))
		{
			components.Free_month.SetActive(false);
			components.Main_back.SetActive(false);
		}
		else
		{
			components.fsm.SendEvent("Paywall/OnShow");
		}

		UIMgr.GetInstance().CurrentPopup = UIPopupName.Premium;
		SetEventParams(source, feature, lessonId, partner);
		var IAPinfo = SubscriptionData.GetActiveProductInfo();
		string productID;
		if (IAPinfo == null)
		{
			DebugSystem.LogError("IAP_Create", "the default product is null");
			productID = string.Empty;
		}
		else
		{
			productID = IAPinfo.productID;
		}
		Events.Subscription.SendSubscriptionEnter(source, feature, lessonId, productID, SubscriptionData.GetDefaultProduct(), partner, Config.platform.ToString());
		Init(withParentalControl);
		WithParentalControl = withParentalControl;
		Canvas.enabled = true;
	}

	/// <summary>
	/// ForceProduct is cleared before the exit event, so that event reports the configured default
	/// product, not the forced one.
	/// </summary>
	public void CloseSubscription()
	{
		UnsubscribeEvents();
		AppController.RemoveBack(OnBackMain);
		Canvas.enabled = false;
		ForceProduct = null;
		UIMgr.GetInstance().ClosePopup();
		// Reports an empty product id if the active product info is null at close time.
		var activeInfo = SubscriptionData.GetActiveProductInfo();
		Events.Subscription.SendSubscriptionExit(sourceForEvent, featureForEvent, lessonIdForEvent, activeInfo != null ? activeInfo.productID : string.Empty, SubscriptionData.GetDefaultProduct(), partnerForEvent, Config.platform.ToString());
		if (OnClose != null)
		{
			OnClose();
		}
	}

	public static SubscriptionInterfaceMgr getInstance()
	{
		return m_instance;
	}

	public void SetProductID(string ID)
	{
		productID = ID;
	}

	public string GetProductID()
	{
		return productID;
	}

	/// <summary>
	/// Outside the editor, nothing happens when the store can't take payments. productID may be the
	/// offer id if the offer paywall was set up.
	/// </summary>
	public void BuyProduct()
	{
		var canPayment = RalrezoIAP.GetInstance().CanMakePayments() || Application.isEditor;
		if (canPayment)
		{
			Events.Subscription.SendSubscriptionPurchaseClick(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, SubscriptionData.GetActiveProductInfo().productID, partnerForEvent, Config.platform.ToString());
			SubscriptionPay.BuySubscription(productID, sourceForEvent, featureForEvent, lessonIdForEvent, WithParentalControl, partnerForEvent);
		}
	}

	/// <summary>
	/// Sets PaymentScreen so that a later success is tagged as coming from the error screen, and
	/// buys through RalrezoIAP directly. The retry event is sent even when payments are
	/// unavailable.
	/// </summary>
	public void RetryBuy()
	{
		if (RalrezoIAP.GetInstance().CanMakePayments())
		{
			WaitScreen.Show();
			PaymentScreen = "payment_error";
			RalrezoIAP.GetInstance().Buy(productID);
		}
		Events.Subscription.SendSubscriptionRetry(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, SubscriptionData.GetActiveProductInfo().productID, partnerForEvent);
	}

	public void GoToGalrotro()
	{
		components.MainScr.SetActive(false);
		components.GalrotroScreen.SetActive(true);
		Events.Galrotro.SendEnterGalrotro();
		AppController.AddBack(OnGalrotroBack);
	}

	/// <summary>
	/// On Galrotro this screen is the whole paywall, so back closes it. Elsewhere back returns to
	/// the main screen and removes its own handler.
	/// </summary>
	public void OnGalrotroBack()
	{
		if (Config.platform == Config.Platform.Galrotro)
		{
			CloseSubscription();
		}
		else
		{
			components.GalrotroScreen.SetActive(false);
			components.MainScr.SetActive(true);
			AppController.RemoveBack(OnGalrotroBack);
		}
	}

	/// <summary>
	/// Option codes are 1 technical, 2 different payment, 3 expensive and 4 other; any other value
	/// only hides the feedback screen. Options 1 and 4 open the support request page, and its
	/// callback sends the thanks-enter event.
	/// </summary>
	public void OnFeedbackOption(int option)
	{
		components.DontWantPayScr.SetActive(false);
		switch(option)
		{
			case 1: // technical - issues
				components.thanksScreen.SetActive(true);
				Events.Subscription.SendSubscriptionFeedback(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, "technical_difficulties", SubscriptionData.GetActiveProductInfo().productID, partnerForEvent, Config.platform.ToString());
				ZendeskWebViewController.Create().Show(ZendeskWebViewController.GetZendeskURL() + "/requests/new", () => Events.Subscription.SendSubscriptionFeedbackThxEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString()));
				break;

			case 2: // different - payment
				Events.Subscription.SendSubscriptionFeedback(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, "different_payment_method", SubscriptionData.GetActiveProductInfo().productID, partnerForEvent, Config.platform.ToString());
				components.differentPayment.SetActive(true);
				break;

			case 3: // expensive
				Events.Subscription.SendSubscriptionFeedback(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, "expensive", SubscriptionData.GetActiveProductInfo().productID, partnerForEvent, Config.platform.ToString());
				// With an offer configured, the offer paywall opens and offerController.Init
				// switches productID to the offer; otherwise the thanks screen shows.
				var offer = SubscriptionData.GetOfferProduct();
				if (string.IsNullOrEmpty(offer))
				{
					Events.Subscription.SendSubscriptionFeedbackThxEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString());
					components.thanksScreen.SetActive(true);
				}
				else
				{
					Events.Subscription.SendSubscriptionFeedbackExpensiveEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString());
					components.offerPaywall.SetActive(true);
					components.offerController.Init();
				}
				break;

			case 4: // other
				components.thanksScreen.SetActive(true);
				Events.Subscription.SendSubscriptionFeedback(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, "other", SubscriptionData.GetActiveProductInfo().productID, partnerForEvent, Config.platform.ToString());
				ZendeskWebViewController.Create().Show(ZendeskWebViewController.GetZendeskURL() + "/requests/new", () => Events.Subscription.SendSubscriptionFeedbackThxEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString()));
				break;
		}
	}

	/// <summary>
	/// Every option, known or not, ends on the thanks screen.
	/// </summary>
	public void OnPaymentFeedbackOption(int option)
	{
		components.differentPayment.SetActive(false);
		switch (option)
		{
			case 1: // credit_card
				Events.Subscription.SendFeedbackDifferent("credit_card");
				break;

			case 2: // bank_transfer
				Events.Subscription.SendFeedbackDifferent("bank_transfer");
				break;

			case 3: // in_app_purchase
				Events.Subscription.SendFeedbackDifferent("in_app_purchase");
				break;

			case 4: // other
				Events.Subscription.SendFeedbackDifferent("other");
				break;
		}
		Events.Subscription.SendSubscriptionFeedbackThxEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString());
		components.thanksScreen.SetActive(true);
	}

	/// <summary>
	/// Experiments are checked in order: NoCancelPaywall closes the paywall. Under
	/// RedirectCancelPaymentButton, the first active of PaymentReferral, Launcher and
	/// PaymentFeedbackExpensive decides. Without any match the feedback screen opens.
	/// </summary>
	public void OnCancelBuy()
	{
		Events.Subscription.SendSubscriptionPurchaseCancel(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, SubscriptionData.GetActiveProductInfo().productID, partnerForEvent, Config.platform.ToString());
		if (RalrezoManager.GetInstance().experimentController.inExperiment("NoCancelPaywall"))
		{
			CloseSubscription();
			if (OnFinishCancel != null)
			{
				OnFinishCancel();
			}
			return;
		}
		if (RalrezoManager.GetInstance().experimentController.inExperiment("RedirectCancelPaymentButton"))
		{
			var experiment = RalrezoManager.GetInstance().experimentController.getExperiment("RedirectCancelPaymentButton");
			if (experiment.ToJSON("PaymentReferral").ToBoolean("active"))
			{
				CloseSubscription();
				ReferralController.Create("payment_error", string.Empty);
				// OnFinishCancel waits until the referral screen is destroyed.
				ReferralController.OnDestroy += () =>
				{
					if (OnFinishCancel != null)
					{
						OnFinishCancel();
					}
				};
				return;
			}
			if (experiment.ToJSON("Launcher").ToBoolean("active"))
			{
				CloseSubscription();
				if (OnFinishCancel != null)
				{
					OnFinishCancel();
				}
				return;
			}
			if (experiment.ToJSON("PaymentFeedbackExpensive").ToBoolean("active"))
			{
				OnFeedbackOption(3); //expensive
				return;
			}
		}
		components.PaymentErrorScr.SetActive(false);
		components.DontWantPayScr.SetActive(true);
		Events.Subscription.SendSubscriptionFeedbackEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString());
	}

	public void OnShareContactsClicked()
	{
		components.PaymentErrorScr.SetActive(false);
		components.ShareContactsScr.SetActive(true);
		Events.ShareContacts.SendSubscriptionEnterShareContacts(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, SubscriptionData.GetActiveProductInfo().productID, SubscriptionData.GetDefaultProduct());
	}

	public void OnWelcomeScreenFinish()
	{
		components.WelcomeScr.SetActive(false);
	}
	
	public void OnCloseOffer()
	{
		components.offerPaywall.SetActive(false);
		CloseSubscription();
		if (OnFinishCancel != null)
		{
			OnFinishCancel();
		}
	}

	public void OnThanks()
	{
		Events.Subscription.SendFeedbackThanks();
		CloseSubscription();
		if (OnFinishCancel != null)
		{
			OnFinishCancel();
		}
	}

	/// <summary>
	/// Resets to the main screen so that the next opening starts there.
	/// </summary>
	public void OnFinishSubscription()
	{
		Canvas.enabled = false;
		CloseSubscription();
		components.WelcomeScr.SetActive(false);
		components.MainScr.SetActive(true);
		if (OnFinishSuccessful != null)
		{
			OnFinishSuccessful();
		}
	}

	public void OnBackMain()
	{
		AppController.RemoveBack(OnBackMain);
		CloseSubscription();
	}

	/// <summary>
	/// Needs both a connection and a successful refresh; otherwise it marks the app offline, shows
	/// the offline screen and closes the paywall.
	/// </summary>
	private void OnPricesRefreshed(bool success)
	{
		WaitScreen.Hide();
		if (NetworkMgr.GetInstance().HasInternetConnection() && success)
		{
			if (Application.isEditor)
			{
				SetEditorPriceData();
			}
			else
			{
				SetPriceData();
			}
			Activate();
		}
		else
		{
			NetworkMgr.GetInstance().SetInternetConnection(false);
			OfflineModeController.GetInstance().Show(null);
			CloseSubscription();
		}
	}

	/// <summary>
	/// A non-empty offerController.productID means the offer paywall was set up, so the offer price
	/// is reported instead of the default product's. On failure the main and offer screens are
	/// hidden and the error screen is shown.
	/// </summary>
	public void OnBuyCallback(bool successful)
	{
		if (successful)
		{
			RalrezoIAP.ProductInfo info;
			if (string.IsNullOrEmpty(components.offerController.productID))
			{
				info = SubscriptionData.GetActiveProductInfo();
			}
			else
			{
				info = SubscriptionData.GetOfferProductInfo();
			}
			Events.Subscription.SendSubscriptionPurchaseOK(sourceForEvent, featureForEvent, productID.ToString(), lessonIdForEvent, info.priceAmount.ToString(), info.currencyCode, info.productID, partnerForEvent, Config.platform.ToString(), PaymentScreen);
			components.WelcomeScr.SetActive(true);
		}
		else
		{
			Events.Subscription.SendSubscriptionErrorEnter(sourceForEvent, featureForEvent, lessonIdForEvent, partnerForEvent, productID.ToString(), SubscriptionData.GetActiveProductInfo().productID, Config.platform.ToString());
			components.offerPaywall.SetActive(false);
			components.MainScr.SetActive(false);
			components.PaymentErrorScr.SetActive(true);
		}
	}

	/// <summary>
	/// A cancelled share also logs the error text, which may be empty.
	/// </summary>
	void ShareCallback(IShareResult result)
	{
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
		{
			Debug.Log ("ShareLink Error: " + result.Error);
		}
		else if (!String.IsNullOrEmpty(result.PostId))
		{
			Debug.Log (result.PostId);
		}
		else
		{
			Debug.Log ("ShareLink success!");
		}
	}

	/// <summary>
	/// The four ShowTeaser methods differ only in prefab path and feature name, and each teaser is
	/// told not to show the paywall again.
	/// </summary>
	public void ShowTeaserContent()
	{
		Events.Teaser.SendTeaserEnter("paywall", "content", string.Empty);
		var teaser = Instantiate(Resources.Load<GameObject>("Interface/Teaser/UI - Teaser Additional Material")).GetComponent<TeaserMgr>();
		teaser.source = "paywall";
		teaser.feature = "content";
		teaser.activity = string.Empty;
		teaser.partner = string.Empty;
		teaser.ShowPayWall = false;
		Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "content");
	}
	
	public void ShowTeaserOffline()
	{
		Events.Teaser.SendTeaserEnter("paywall", "offline", string.Empty);
		var teaser = Instantiate(Resources.Load<GameObject>("Interface/Teaser/UI - Teaser Offline")).GetComponent<TeaserMgr>();
		teaser.source = "paywall";
		teaser.feature = "offline";
		teaser.activity = string.Empty;
		teaser.partner = string.Empty;
		teaser.ShowPayWall = false;
		Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "offline");
	}
	
	public void ShowTeaserMultiProfile()
	{
		Events.Teaser.SendTeaserEnter("paywall", "multi_profile", string.Empty);
		var teaser = Instantiate(Resources.Load<GameObject>("Interface/Teaser/UI - Teaser MultiProfile")).GetComponent<TeaserMgr>();
		teaser.source = "paywall";
		teaser.feature = "multi_profile";
		teaser.activity = string.Empty;
		teaser.partner = string.Empty;
		teaser.ShowPayWall = false;
		Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "multi_profile");
	}
	
	public void ShowTeaserReports()
	{
		Events.Teaser.SendTeaserEnter("paywall", "reports", string.Empty);
		var teaser = Instantiate(Resources.Load<GameObject>("Interface/Teaser/UI - Teaser Reports")).GetComponent<TeaserMgr>();
		teaser.source = "paywall";
		teaser.feature = "reports";
		teaser.activity = string.Empty;
		teaser.partner = string.Empty;
		teaser.ShowPayWall = false;
		Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "reports");
	}
}
