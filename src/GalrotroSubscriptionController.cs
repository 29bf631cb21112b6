/*
 * Drives a subscription screen that sells plans through an external web checkout. On Start it
 * reads the "galrotro" feature config and fills one UI option per main product, switching to each
 * product's fallback entry once the user has used a trial. A button press resolves the product id
 * the same way, optionally gates on parental control, asks the API for a checkout URL and opens it
 * in GalrotroWebView. The web view's outcome updates the user's subscription flags, sends
 * analytics and is broadcast through RalrezoIAP and OnBuyEvent.
 */
using UnityEngine;
using System;
using static Belsadex.Bravetor.Analytics.Events;

public class GalrotroSubscriptionController : MonoBehaviour 
{
	public GalrotroSubscriptionComponents _components;
	public SubscriptionInterfaceMgr _mainMgr;

	bool requestEndend = false;

	/// <summary>
	/// Raised from OnGalrotroSubscription with the purchase outcome; being static, subscribers
	/// attach without a controller instance.
	/// </summary>
	public static event Action<bool> OnBuyEvent;

    /// <summary>
    /// The config entry must be non-empty and its enabledGoogle flag true; an empty entry returns
    /// false before the flag is read.
    /// </summary>
    public static bool ManageGalrotroButton()
    {
        JSON jsonGalrotro = ConfigJSONReader.getFeature("galrotro");
        return !string.IsNullOrEmpty(jsonGalrotro.serialized) && jsonGalrotro.ToBoolean("enabledGoogle");
    }

	void Start()
	{
		formatView();
	}

	private void formatView()
	{
        // main_products gives each option a key and a fallback product id; products_info maps each
        // id to details such as price and subscription_months.
        JSON[] productsStore = ConfigJSONReader.getFeature("galrotro").ToArray<JSON>("main_products");
        m_productInformation = ConfigJSONReader.getFeature("galrotro").ToJSON("products_info");

        bool userHadTrial = RalrezoManager.GetInstance().user.TrialEnjoyed;

        for (int i = 0; i < productsStore.Length; i++)
        {
            JSON productInformation  = m_productInformation.ToJSON((string)productsStore[i].ToString("key"));
            // Falls back both when the key has no products_info entry and when the user already
            // had a trial, so users past their trial see every option's fallback product.
            if (string.IsNullOrEmpty(productInformation.serialized) || userHadTrial)
                productInformation = m_productInformation.ToJSON((string)productsStore[i].ToString("fallback"));
         
            // The loop index is the UI slot, so config option i fills slot i of each component
            // array.
            formatOption(productInformation, i);
        }       
	}

    /// <summary>
    /// Two decimals plus a euro sign, e.g. 4.5 becomes "4.50€"; the decimal separator follows the
    /// current culture.
    /// </summary>
    private string format_price(float value)
    {
        return value.ToString("0.00") + "€";
    }

    private string format_time(int months)
    {
        return "/ " + months + " mes";
    }

    /// <summary>
    /// Fills the #PRICE# placeholder of the localized total-time text with the formatted value;
    /// formatOption passes the monthly price here.
    /// </summary>
    private string format_total_time(float months, float value)
    {
        return Localization.GetText("subscription.Galrotro.totaltime").Replace("#PRICE#", format_price(value));
    }

    /// <summary>
    /// Product id of the last pressed option, read again when the web checkout reports back.
    /// </summary>
    string m_IdStoreSelected;
    /// <summary>
    /// The products_info object, set by formatView on Start and used to look up months and price by
    /// product id.
    /// </summary>
    JSON m_productInformation;

    /// <summary>
    /// Re-reads config to resolve the option's product id, key or fallback by the same trial rule
    /// as formatView; an option index outside main_products throws on the array access.
    /// </summary>
    public void OnButtonPressed(int option)
    {       
        m_IdStoreSelected = ConfigJSONReader.getFeature("galrotro").ToArray<JSON>("main_products")[option].ToString("key");

        if (RalrezoManager.GetInstance().user.TrialEnjoyed)
            m_IdStoreSelected= ConfigJSONReader.getFeature("galrotro").ToArray<JSON>("main_products")[option].ToString("fallback");
      
        // With parental control the purchase request waits for the check's callback and is sent
        // only if it succeeds; both paths log the chosen option first.
        if (_mainMgr.WithParentalControl)
        {
            global::Belsadex.Bravetor.Analytics.Events.Galrotro.SendPurchaseOption(_mainMgr.sourceForEvent, _mainMgr.featureForEvent, m_IdStoreSelected, _mainMgr.lessonIdForEvent, m_IdStoreSelected, _mainMgr.partnerForEvent, "galrotro");
            ParentalControl.Create(
                (bool success, object[] parameters) =>
                {
                    global::Belsadex.Bravetor.Analytics.Events.Galrotro.SendParentalControl(_mainMgr.sourceForEvent, _mainMgr.featureForEvent, m_IdStoreSelected, _mainMgr.lessonIdForEvent, success.ToString(), m_IdStoreSelected, _mainMgr.partnerForEvent, "galrotro");
                    if (success)
                    {
                        RalrezoAPI.getInstance().GalrotroBuy(m_IdStoreSelected, GalrotroResult);
                        // WaitScreen stays up until GalrotroResult hides it.
                        WaitScreen.Show();
                    }
                }, null
           );
        }
        else
        {
            global::Belsadex.Bravetor.Analytics.Events.Galrotro.SendPurchaseOption(_mainMgr.sourceForEvent, _mainMgr.featureForEvent, m_IdStoreSelected, _mainMgr.lessonIdForEvent, m_IdStoreSelected, _mainMgr.partnerForEvent, "galrotro");
			RalrezoAPI.getInstance().GalrotroBuy(m_IdStoreSelected, GalrotroResult);
            WaitScreen.Show();
        }

        // Set right after the request starts, so ActiveProductInfo already names this product when
        // the result callbacks run; in the parental-control path it is set before the check is
        // answered.
        SubscriptionData.ActiveProductInfo = new RalrezoIAP.ProductInfo(m_IdStoreSelected, m_productInformation.ToJSON(m_IdStoreSelected).ToInt("subscription_months"));


    }

	/// <summary>
	/// Logs the back action, then hands control back to the main subscription manager.
	/// </summary>
	public void OnBackPressed()
	{
		global::Belsadex.Bravetor.Analytics.Events.Galrotro.SendBackGalrotro();
		_mainMgr.OnGalrotroBack();
	}

	/// <summary>
	/// Example: price 59.88 over 12 months gives 4.99 per month for the total-time text, while the
	/// price text shows "59.88€". A months value of 0 makes the float division give infinity or NaN
	/// rather than throw.
	/// </summary>
	private void formatOption(JSON info,int option)
	{
		float price = info.ToFloat("price");
		int time = info.ToInt("subscription_months");
		float monthlyPrice = price/time;

		_components.prices[option].text = format_price(price);
		_components.time_totals[option].text = format_total_time(time, monthlyPrice);
        // Trial labels are hidden once the user has used a trial, which is also when fallback
        // products are shown.
        _components.trials[option].enabled = !RalrezoManager.GetInstance().user.TrialEnjoyed;

		// The buy label switches from the trial wording to the normal wording once a trial has
		// been used.
		string text_key = "subscription.Galrotro.buy_trial";


        if (RalrezoManager.GetInstance().user.TrialEnjoyed)
        {
            text_key = "subscription.Galrotro.buy_normal";
        }

		_components.buttonTexts[option].text = Localization.GetText(text_key);
	}

	/// <summary>
	/// On success the reply is JSON whose url field is the checkout page, opened in the shared
	/// GalrotroWebView. On failure it only logs, so neither RalrezoIAP nor OnBuyEvent hears about
	/// that attempt.
	/// </summary>
	private void GalrotroResult(bool success, string result,int[] errors)
	{
		WaitScreen.Hide();

		if (success)
		{
			JSON json = new JSON();
			json.serialized = result;
			string resultURL = json.ToString("url");
			GalrotroWebView.GetInstance().Show(resultURL,OnGalrotroSubscription);
		}
		else
		{
			DebugSystem.LogError("Galrotro","The request to galrotro failed");
		}
	}

	/// <summary>
	/// Final step of a purchase. Success marks the user subscribed and from this source, shows the
	/// welcome screen and logs the price in EUR. Failure unblocks input, which the web view blocked
	/// in Show. Either way the outcome goes to RalrezoIAP with the ActiveProductInfo set in
	/// OnButtonPressed, then to OnBuyEvent.
	/// </summary>
	private void OnGalrotroSubscription(bool success, string status_response)
	{
		if (!success)
		{
			AppController.SetInputBlocked(false);
			DebugSystem.LogError("Galrotro Purchase","error during purchase: "+status_response);
		}
        else
        {
			RalrezoManager.GetInstance().user.Subscribed = true;
            RalrezoManager.GetInstance().user.FromGalrotro = true;
            _mainMgr.components.WelcomeScr.SetActive(true);

            JSON prod_info = m_productInformation.ToJSON(m_IdStoreSelected);
            global::Belsadex.Bravetor.Analytics.Events.Galrotro.SendSubscriptionPurchaseOK(_mainMgr.sourceForEvent, _mainMgr.featureForEvent, m_IdStoreSelected, _mainMgr.lessonIdForEvent, prod_info.ToFloat("price").ToString(), "EUR", m_IdStoreSelected, _mainMgr.partnerForEvent, "galrotro", "galrotro_plans");
        }

        RalrezoIAP.GetInstance().DispatchOnBuy(success ? RalrezoIAP.PurchaseStatus.IAB_PURCHASE_OK : RalrezoIAP.PurchaseStatus.IAB_PURCHASE_KO, SubscriptionData.ActiveProductInfo);

        if (OnBuyEvent != null)
            OnBuyEvent(success);
    }
}
