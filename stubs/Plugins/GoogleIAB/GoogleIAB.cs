// Stand-in for the Prime31 Google IAB plug-in's Prime31.GoogleIAB (plug-in not available here).
// There is no Google Play store here: billing is "not supported", inventory queries fail and
// purchases fail with BillingUnavailable, each answered on the next frame through GoogleIABManager.
// Test-only: TestReportPurchase raises the store's purchase answer at once;
// only a test's own call makes the stand-in report a purchase. TestStockProduct / TestAddOwnedPurchase
// give the store a catalogue and purchases it holds: once a test has given any, billing is supported
// and queryInventory answers with them (purchases still fail: the user never pays here).
namespace Prime31
{
	public static class GoogleIAB
	{
		private static readonly System.Collections.Generic.List<GoogleSkuInfo> stock = new System.Collections.Generic.List<GoogleSkuInfo>();
		private static readonly System.Collections.Generic.List<GooglePurchase> owned = new System.Collections.Generic.List<GooglePurchase>();

		public const string BillingNotAvailable = "billing not available";

		private static string publicKey;
		private static bool autoVerifySignatures = true;

		public static void init(string publicKey)
		{
			GoogleIAB.publicKey = publicKey;
			if (HasTestStore())
			{
				StoreAnswers.Post(GoogleIABManager.RaiseBillingSupported);
				return;
			}
			StoreAnswers.Post(() => GoogleIABManager.RaiseBillingNotSupported(BillingNotAvailable));
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
			autoVerifySignatures = shouldVerify;
		}

		public static void queryInventory(string[] skus)
		{
			if (HasTestStore())
			{
				System.Collections.Generic.List<GoogleSkuInfo> found = stock.FindAll(s => System.Array.IndexOf(skus, s.productId) >= 0);
				System.Collections.Generic.List<GooglePurchase> purchases = new System.Collections.Generic.List<GooglePurchase>(owned);
				StoreAnswers.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, found));
				return;
			}
			StoreAnswers.Post(() => GoogleIABManager.RaiseQueryInventoryFailed(BillingNotAvailable));
		}

		private static bool HasTestStore()
		{
			return stock.Count > 0 || owned.Count > 0;
		}

		/// <summary>Test-only: the store sells this product (see the file comment).</summary>
		public static void TestStockProduct(string sku, string title, string description, string price, long priceAmountMicros, string currencyCode)
		{
			stock.Add(new GoogleSkuInfo(sku, title, description, price, priceAmountMicros, currencyCode));
		}

		/// <summary>Test-only: the store holds a purchase of this sku for the user (see the file comment).</summary>
		public static void TestAddOwnedPurchase(string sku, string token, string orderId)
		{
			owned.Add(new GooglePurchase(sku, token, orderId));
		}

		public static void purchaseProduct(string sku)
		{
			StoreAnswers.Post(() => GoogleIABManager.RaisePurchaseFailed(BillingNotAvailable, (int)IABHelper.BillingResponse.BillingUnavailable));
		}

		/// <summary>Test-only: raises purchaseSucceededEvent at once with a purchase of the given sku.</summary>
		public static void TestReportPurchase(string sku, string token, string orderId)
		{
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku, token, orderId));
		}

		/// <summary>Test-only: drops queued answers and event subscribers (between tests).</summary>
		public static void TestReset()
		{
			GoogleIABManager.Reset();
			stock.Clear();
			owned.Clear();
			publicKey = null;
			autoVerifySignatures = true;
		}
	}
}
