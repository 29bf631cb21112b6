using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Purchase manager, a component of the scene object "RalrezoManager". It creates the store
/// implementation for Config.platform, keeps one ProductInfo per entry of the config "payment"
/// list, and hands the store answers on through its events. Receipts the server could not take
/// are kept in a file and sent again from time to time.
/// </summary>
public class RalrezoIAP : MonoBehaviour
{
	public const string PLAYERPREFS_KEY_OLD_PURCHASE = "IAP_OLD_PURCHASE";

	private const string PENDING_RECEIPTS_FILE = "/pendingReceipts";
	private const float PENDING_RECEIPTS_RETRY_SECONDS = 60f;
	private const int ERROR_KEEP_PENDING = 601;
	private const int ERROR_NO_SERVER_CODES = 998;

	public enum PurchaseStatus
	{
		OK,
		Success,
		Fail,
		Cancelled,
		IAB_PURCHASE_OK,
		IAB_PURCHASE_KO
	}

	/// <summary>
	/// A product as the paywall shows it. productID is the store's id (the SKU); the price fields
	/// are filled by the store's PopulateProduct once the store has answered.
	/// </summary>
	public class ProductInfo
	{
		public string productID;
		public int months;
		public string title = string.Empty;
		public string description = string.Empty;
		public string price = string.Empty;
		public string formattedPrice = string.Empty;
		public long priceAmountMicros;
		public double priceAmount;
		public string currencyCode = string.Empty;
		public string currencySymbol = string.Empty;

		public ProductInfo(string productID, int months)
		{
			this.productID = productID;
			this.months = months;
		}
	}

	/// <summary>
	/// Amazon gives the user's marketplace but not the currency of its prices.
	/// </summary>
	public static Dictionary<string, string> CountryToCurrency = new Dictionary<string, string>
	{
		{ "US", "USD" }, { "GB", "GBP" }, { "DE", "EUR" }, { "FR", "EUR" }, { "ES", "EUR" },
		{ "IT", "EUR" }, { "NL", "EUR" }, { "JP", "JPY" }, { "IN", "INR" }, { "BR", "BRL" },
		{ "CA", "CAD" }, { "AU", "AUD" }, { "MX", "MXN" }, { "CN", "CNY" }
	};

	public event Action<PurchaseStatus, ProductInfo> onBuy;
	public event Action<bool> onRequestProducts;
	public event Action<bool> onRestore;

	/// <summary>
	/// Serialized receipts (as built by RalrezoAPI.createReceipt) still to be accepted by the
	/// server. SaveFile writes them to disk.
	/// </summary>
	public List<string> pendingReceipts = new List<string>();

	private static RalrezoIAP m_instance;

	private IAPBase m_store;
	// Products by the config's internal id.
	private Dictionary<string, ProductInfo> m_products = new Dictionary<string, ProductInfo>();
	private List<string> m_purchases = new List<string>();
	private bool m_sendingReceipt;

	public static RalrezoIAP GetInstance()
	{
		if (m_instance == null)
		{
			GameObject manager = GameObject.Find("RalrezoManager");
			if (manager != null)
			{
				m_instance = manager.GetComponent<RalrezoIAP>();
			}
		}
		return m_instance;
	}

	private void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
	}

	/// <summary>
	/// Creates the store for the platform, listens to it and reads the products from the config.
	/// Runs once; later calls only add products new to the config.
	/// </summary>
	public void Init()
	{
		if (m_store == null)
		{
			m_store = CreateStore();
			if (m_store == null)
			{
				DebugSystem.LogWarning("[RalrezoIAP] No store for platform " + Config.platform);
				return;
			}
			m_store.Init();
			m_store.SubscribeEvents();
		}
		LoadProducts();
	}

	/// <summary>
	/// Reads the receipts left pending by an earlier run and starts sending them again.
	/// </summary>
	public void InitOnline()
	{
		string path = GetPendingReceiptsPath();
		if (File.Exists(path))
		{
			foreach (string receipt in File.ReadAllLines(path))
			{
				if (!string.IsNullOrEmpty(receipt) && !pendingReceipts.Contains(receipt))
				{
					pendingReceipts.Add(receipt);
				}
			}
		}
		CancelInvoke("RetryPendingReceipts");
		InvokeRepeating("RetryPendingReceipts", PENDING_RECEIPTS_RETRY_SECONDS, PENDING_RECEIPTS_RETRY_SECONDS);
	}

	private IAPBase CreateStore()
	{
		if (Application.isEditor)
		{
			return new IAPEditor();
		}
		switch (Config.platform)
		{
			case Config.Platform.Google:
				return new IAPGooglePlay();
			case Config.Platform.Amazon:
				return new IAPAmazon();
			case Config.Platform.Galrotro:
				return new IAPGalrotro();
		}
		return null;
	}

	private void LoadProducts()
	{
		JSON[] payment = ConfigJSONReader.Payment;
		if (payment == null)
		{
			return;
		}
		foreach (JSON json in payment)
		{
			string internalID = json.ToString("internalID");
			if (!string.IsNullOrEmpty(internalID) && !m_products.ContainsKey(internalID))
			{
				m_products.Add(internalID, new ProductInfo(json.ToString(m_store.GetConfigKey()), json.ToInt("months")));
			}
		}
	}

	private string[] GetStoreIds()
	{
		List<string> ids = new List<string>();
		foreach (ProductInfo product in m_products.Values)
		{
			if (!string.IsNullOrEmpty(product.productID))
			{
				ids.Add(product.productID);
			}
		}
		return ids.ToArray();
	}

	/// <summary>
	/// Asks the store for the products' prices; the answer comes through onRequestProducts.
	/// </summary>
	public void RefreshProductsInfo()
	{
		if (m_store == null)
		{
			DispatchOnRequestProducts(false);
			return;
		}
		m_store.RequestProducts(GetStoreIds());
	}

	public bool CanMakePayments()
	{
		return m_store != null && m_store.canMakePayments;
	}

	/// <summary>
	/// Buys the product with the given internal id; the result comes through onBuy.
	/// </summary>
	public void Buy(string productID)
	{
		ProductInfo product = GetProductInfo(productID);
		if (m_store == null || product == null || string.IsNullOrEmpty(product.productID))
		{
			DebugSystem.LogError("Purchase_Fail", "No store product for " + productID);
			DispatchOnBuy(PurchaseStatus.Fail, product);
			return;
		}
		m_store.Buy(product.productID);
	}

	/// <summary>
	/// The store reports the purchases it holds with its product answer, so that is asked first;
	/// the store then raises onRestore.
	/// </summary>
	public void Restore()
	{
		if (m_store == null)
		{
			DispatchOnRestore(false);
			return;
		}
		m_store.RequestProducts(GetStoreIds());
		m_store.RestorePurchases();
	}

	public ProductInfo GetProductByStoreId(string storeID)
	{
		foreach (ProductInfo product in m_products.Values)
		{
			if (product.productID == storeID)
			{
				return product;
			}
		}
		return null;
	}

	public ProductInfo GetProductInfo(string internalID)
	{
		ProductInfo product;
		if (internalID != null && m_products.TryGetValue(internalID, out product))
		{
			return product;
		}
		return null;
	}

	/// <summary>
	/// Records a store id that the store reports as bought.
	/// </summary>
	public void AddPurchase(string storeID)
	{
		if (!m_purchases.Contains(storeID))
		{
			m_purchases.Add(storeID);
		}
	}

	public void DispatchOnBuy(PurchaseStatus status, ProductInfo product = null)
	{
		if (onBuy != null)
		{
			onBuy(status, product);
		}
	}

	public void DispatchOnRestore(bool success)
	{
		if (onRestore != null)
		{
			onRestore(success);
		}
	}

	public void DispatchOnRequestProducts(bool success)
	{
		if (onRequestProducts != null)
		{
			onRequestProducts(success);
		}
	}

	#region Pending receipts

	private static string GetPendingReceiptsPath()
	{
		return Application.persistentDataPath + PENDING_RECEIPTS_FILE;
	}

	/// <summary>
	/// Writes pendingReceipts to disk, one serialized receipt a line.
	/// </summary>
	public void SaveFile()
	{
		string path = GetPendingReceiptsPath();
		if (pendingReceipts.Count == 0)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			return;
		}
		File.WriteAllLines(path, pendingReceipts.ToArray());
	}

	/// <summary>
	/// Sends one pending receipt of the current user at a time. An accepted receipt, or one the
	/// server refuses for good, leaves the list; 601 or an answer without codes keeps it.
	/// </summary>
	private void RetryPendingReceipts()
	{
		if (m_sendingReceipt || pendingReceipts.Count == 0 || !NetworkMgr.GetInstance().HasInternetConnection())
		{
			return;
		}
		User user = RalrezoManager.GetInstance().user;
		RalrezoAPI api = RalrezoAPI.getInstance();
		string receipt = null;
		JSON receiptJSON = null;
		foreach (string pending in pendingReceipts)
		{
			JSON json = new JSON();
			json.serialized = pending;
			if (user != null && api.getReceiptUserId(json) == user.id)
			{
				receipt = pending;
				receiptJSON = json;
				break;
			}
		}
		if (receipt == null)
		{
			return;
		}
		m_sendingReceipt = true;
		api.sendReceipt(receiptJSON, (bool result, string txt, int[] errorCodes) =>
		{
			m_sendingReceipt = false;
			bool keep = !result && (Array.IndexOf(errorCodes, ERROR_KEEP_PENDING) >= 0 || Array.IndexOf(errorCodes, ERROR_NO_SERVER_CODES) >= 0);
			if (!keep)
			{
				pendingReceipts.Remove(receipt);
				SaveFile();
			}
			DebugSystem.Log("[RalrezoIAP] Pending receipt sent: " + result + " " + txt);
		});
	}

	#endregion

	#region Prices

	/// <summary>
	/// Store prices come in micros: 4990000 is 4.99.
	/// </summary>
	public static double GetPrice(long priceAmountMicros)
	{
		return priceAmountMicros / 1000000.0;
	}

	/// <summary>
	/// The symbol of an ISO 4217 code ("EUR" gives "€"), or the code itself when none is known.
	/// </summary>
	public static string GetCurrencySign(string currencyCode)
	{
		if (string.IsNullOrEmpty(currencyCode))
		{
			return string.Empty;
		}
		foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
		{
			try
			{
				RegionInfo region = new RegionInfo(culture.Name);
				if (region.ISOCurrencySymbol == currencyCode)
				{
					return region.CurrencySymbol;
				}
			}
			catch (ArgumentException)
			{
			}
		}
		return currencyCode;
	}

	#endregion
}
