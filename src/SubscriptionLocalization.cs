/*
 * Fills the paywall texts from localization keys built from the default product id, using
 * "default" when that id is empty. Price and currency placeholders come from
 * SubscriptionData.ActualPriceData, so prices must be set before Localize runs.
 */
using UnityEngine;

public class SubscriptionLocalization : MonoBehaviour
{
	public SubscriptionComponents components;

	private string paymentID;

	private string localizationID;

	public void Localize()
	{
		paymentID = SubscriptionData.GetDefaultProduct();
		if (string.IsNullOrEmpty(paymentID))
		{
			paymentID = "default";
		}
		localizationID = string.Format("product.{0}.paywall.", paymentID);
		SetText();
	}

	private void SetText()
	{
		components.title.text = Localization.GetText(localizationID + "title");
		components.feature1.text = Localization.GetText(localizationID + "feature1");
		components.feature2.text = Localization.GetText(localizationID + "feature2");
		components.feature3.text = Localization.GetText(localizationID + "feature3");
		components.feature4.text = Localization.GetText(localizationID + "feature4");
		components.price.text = Localization.GetText(localizationID + "price");
		components.hint.text = Localization.GetText(localizationID + "hint");
		components.premiumButton.text = Localization.GetText(localizationID + "premiumButton");
		components.freeButton.text = Localization.GetText(localizationID + "freeButton");
		components.restore.text = Localization.GetText(localizationID + "restore");
		components.termsLink.text = Localization.GetText(localizationID + "terms1");
		components.privacyLink.text = Localization.GetText(localizationID + "terms3");
		// The editor uses a fixed euro symbol; elsewhere the symbol comes from the active store
		// product.
		var symbol = string.Empty;
		if(Application.isEditor)
		{
			symbol = "€";
		}
		else
		{
			symbol = SubscriptionData.GetActiveProductInfo().currencySymbol;
		}
		var text = Localization.GetText(localizationID + "price");

		// The price line shows the monthly price truncated by FormatMonthPrice, while the terms
		// below show the unformatted total.
		text = text.Replace("#PRICE#", SubscriptionData.FormatMonthPrice(SubscriptionData.ActualPriceData.priceMonth));
		text = text.Replace("#CURRENCY_SYMBOL#", symbol);
		components.price.text = text;
		string platform = null;
		switch(Config.platform)
		{
			case Config.Platform.IOs:
				platform = "apple";
				break;
			case Config.Platform.Google:
				platform = "google";
				break;
			case Config.Platform.Amazon:
				platform = "amazon";
				break;
			case Config.Platform.Galrotro:
				platform = "galrotro";
				break;
		}
		// For a product "basic" on Google the key is product.basic.paywall.termsText.google, and
		// if that text is missing, product.basic.paywall.terms2 is used instead. Unlisted
		// platforms leave platform null, which gives a key ending in a dot that falls back the
		// same way.
		var termText = string.Format("{0}{1}.{2}", localizationID, "termsText", platform);
		if (!Localization.HasText(termText))
		{
			termText = localizationID + "terms2";
		}
		var symbolTerm = Localization.GetText(termText);
		symbolTerm = symbolTerm.Replace("#PRICE#", SubscriptionData.ActualPriceData.priceTotal.ToString());
		symbolTerm = symbolTerm.Replace("#CURRENCY_SYMBOL#", symbol);
		components.termsText.text = symbolTerm;
	}
}
