/*
 * Works out which subscription product the paywall sells and caches its prices in static fields
 * for the UI. GetDefaultProduct picks a product id and GetOfferProduct maps it to its configured
 * offer id. The Get*ProductInfo methods turn these ids into store product info. SetPriceData and
 * SetOfferPriceData copy that info into ActualPriceData and OfferPriceData, and SetEditorData
 * fills them with fixed values instead.
 */
using UnityEngine;

public class SubscriptionData : MonoBehaviour
{
	/// <summary>
	/// Read only on the Galrotro platform; while it is null, GetActiveProductInfo returns a
	/// placeholder with an empty id.
	/// </summary>
	public static RalrezoIAP.ProductInfo ActiveProductInfo;

	/// <summary>
	/// Prices of the default product; priceMonth is priceTotal divided by months.
	/// </summary>
	public static class ActualPriceData
	{
		public static double priceTotal;

		public static double priceMonth;

		public static string currencyISO;

		public static int months;
	}

	public static class OfferPriceData
	{
		public static double priceTotal;

		public static double priceMonth;

		public static string currencyISO;

		public static int months;
	}

	/// <summary>
	/// Precedence: the ad group's store entry, or the general default when that entry is empty;
	/// without an ad group, the invitation default or the general default. A non-empty ForceProduct
	/// wins over all of them. getInstance() is read directly here, so an instance must exist.
	/// </summary>
	public static string GetDefaultProduct()
	{
		string adGroupCode = RalrezoManager.GetInstance().user.adGroupCode;
		var str = string.Empty;
		if (!string.IsNullOrEmpty(adGroupCode))
		{
			JSON item = ConfigJSONReader.Adgroup.ToJSON(adGroupCode).ToJSON("payment").ToJSON("defaultProduct");
			// Platforms other than Android and iPhone, such as the editor, leave str empty and
			// fall back to the general default.
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					if (Config.platform == Config.Platform.Google)
					{
						str = item.ToString("google");
					}
					else if (Config.platform == Config.Platform.Amazon)
					{
						str = item.ToString("amazon");
					}
					else if (Config.platform == Config.Platform.Galrotro)
					{
						str = item.ToString("galrotro");
					}
					break;
				case RuntimePlatform.IPhonePlayer:
					str = item.ToString("apple");
					break;
			}

			if (string.IsNullOrEmpty(str))
			{
				str = ConfigJSONReader.PaymentDefaultProduct;
			}
		}
		else if (ReferralMgr.GetInstance().IsUserFromInvitation())
		{
			str = ConfigJSONReader.PaymentDefaultProductFromInvitation;
		}
		else
		{
			str = ConfigJSONReader.PaymentDefaultProduct;
		}
		if (!string.IsNullOrEmpty(SubscriptionInterfaceMgr.getInstance().ForceProduct))
		{
			str = SubscriptionInterfaceMgr.getInstance().ForceProduct;
		}
		return str;
	}

	public static string GetOfferProduct()
	{
		var defaultProduct = GetDefaultProduct();
		var products = ConfigJSONReader.Payment;
		// The first entry whose internalID matches wins, and null is returned when none does; the
		// enabled flag is not checked.
		for (int i = 0; i < products.Length; ++i)
		{
			if (products[i].ToString("internalID") == defaultProduct)
			{
				return products[i].ToString("offerID");
			}
		}
		return null;
	}

	/// <summary>
	/// Galrotro skips the config scan. Elsewhere the first enabled entry matching the default
	/// product is looked up in the store, with null when nothing matches.
	/// </summary>
	public static RalrezoIAP.ProductInfo GetActiveProductInfo()
	{
		if (Config.platform == Config.Platform.Galrotro)
		{
			if (ActiveProductInfo != null)
			{
				return ActiveProductInfo;
			}
			return new RalrezoIAP.ProductInfo(string.Empty, 0);
		}
		foreach (JSON json in ConfigJSONReader.Payment)
		{
			if (json.ToBoolean("enabled") && json.ToString("internalID") == GetDefaultProduct())
			{
				RalrezoIAP.ProductInfo info = RalrezoIAP.GetInstance().GetProductInfo(json.ToString("internalID"));
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Like GetActiveProductInfo but for the offer id and without the Galrotro branch; null when
	/// there is no offer or its entry is disabled.
	/// </summary>
	public static RalrezoIAP.ProductInfo GetOfferProductInfo()
	{
		foreach (JSON json in ConfigJSONReader.Payment)
		{
			if (json.ToBoolean("enabled") && json.ToString("internalID") == GetOfferProduct())
			{
				RalrezoIAP.ProductInfo info = RalrezoIAP.GetInstance().GetProductInfo(json.ToString("internalID"));
				return info;
			}
		}
		return null;
	}

	public static void SetPriceData(RalrezoIAP.ProductInfo productInfo)
	{
		ActualPriceData.priceTotal = productInfo.priceAmount;
		ActualPriceData.currencyISO = productInfo.currencyCode;
		ActualPriceData.priceMonth = productInfo.priceAmount/productInfo.months;
		ActualPriceData.months = productInfo.months;
	}

	public static void SetOfferPriceData(RalrezoIAP.ProductInfo productInfo)
	{
		OfferPriceData.priceTotal = productInfo.priceAmount;
		OfferPriceData.currencyISO = productInfo.currencyCode;
		OfferPriceData.priceMonth = productInfo.priceAmount/productInfo.months;
		OfferPriceData.months = productInfo.months;
	}

	public static void SetEditorData()
	{
		// Fixed editor prices: 60/6 gives 10 per month, and the offer's 30/5 gives 6.
		ActualPriceData.priceTotal = 60;
		ActualPriceData.currencyISO = "EUR";
		ActualPriceData.months = 6;
		ActualPriceData.priceMonth = ActualPriceData.priceTotal/ActualPriceData.months;
		OfferPriceData.priceTotal = 30;
		OfferPriceData.currencyISO = "EUR";
		OfferPriceData.months = 5;
		OfferPriceData.priceMonth = OfferPriceData.priceTotal/OfferPriceData.months;
	}

	/// <summary>
	/// Truncates rather than rounds: 12.5 becomes "12.500" and then "12.50", 12.3456 becomes
	/// "12.34", and 10 has no dot so it stays "10". double.ToString uses the current culture, so a
	/// comma separator leaves the text unchanged.
	/// </summary>
	public static string FormatMonthPrice(double price)
	{
		string str = price.ToString();
		if (str.Contains("."))
		{
			str += "00";
			int decimals = 2;
			int length = str.IndexOf(".") + decimals + 1;
			length = Mathf.Min(length, str.Length);
			str = str.Substring(0, length);
		}
		return str;
	}

	/// <summary>
	/// Uses only the general or invitation default, ignoring the ad group and ForceProduct that
	/// GetDefaultProduct applies.
	/// </summary>
	public static string GetLocalizationID()
	{
		string defaultproductName = ConfigJSONReader.PaymentDefaultProduct;
		if (ReferralMgr.GetInstance().IsUserFromInvitation())
		{
			defaultproductName = ConfigJSONReader.PaymentDefaultProductFromInvitation;
		}
		return string.Format("product.{0}.paywall", defaultproductName);
	}
}
