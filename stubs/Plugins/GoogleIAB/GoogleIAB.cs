// Stand-in for the Prime31 Google IAB plug-in's Prime31.GoogleIAB (plug-in not available here).
// A store that is there and never takes money: billing is supported, queryInventory answers with the
// asked products found in catalogue.json (beside this file, copied to the output) and the purchases
// the store holds (none, unless a test adds one), and every purchase is cancelled by the user
// (UserCanceled). Each answer comes on the next frame through GoogleIABManager.
// Test-only: TestReportPurchase raises the store's purchase answer at once and TestAddOwnedPurchase
// gives the store a purchase it holds; only a test's own call makes the stand-in report a purchase.
namespace Prime31
{
	public static class GoogleIAB
	{
		private static readonly System.Collections.Generic.List<GooglePurchase> owned = new System.Collections.Generic.List<GooglePurchase>();

		public const string UserCancelled = "user cancelled";

		private static string publicKey;
		private static bool autoVerifySignatures = true;

		public static void init(string publicKey)
		{
			GoogleIAB.publicKey = publicKey;
			StoreAnswers.Post(GoogleIABManager.RaiseBillingSupported);
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
			autoVerifySignatures = shouldVerify;
		}

		public static void queryInventory(string[] skus)
		{
			System.Collections.Generic.List<GoogleSkuInfo> found = new System.Collections.Generic.List<GoogleSkuInfo>();
			string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "GoogleIAB", "catalogue.json");
			using (System.Text.Json.JsonDocument catalogue = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(file)))
			{
				foreach (System.Text.Json.JsonElement p in catalogue.RootElement.EnumerateArray())
				{
					if (System.Array.IndexOf(skus, p.GetProperty("productId").GetString()) >= 0)
					{
						found.Add(new GoogleSkuInfo(p.GetProperty("productId").GetString(), p.GetProperty("title").GetString(), p.GetProperty("description").GetString(),
							p.GetProperty("price").GetString(), p.GetProperty("priceAmountMicros").GetInt64(), p.GetProperty("priceCurrencyCode").GetString()));
					}
				}
			}
			System.Collections.Generic.List<GooglePurchase> purchases = new System.Collections.Generic.List<GooglePurchase>(owned);
			StoreAnswers.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, found));
		}

		/// <summary>Test-only: the store holds a purchase of this sku for the user (see the file comment).</summary>
		public static void TestAddOwnedPurchase(string sku, string token, string orderId)
		{
			owned.Add(new GooglePurchase(sku, token, orderId));
		}

		public static void purchaseProduct(string sku)
		{
			StoreAnswers.Post(() => GoogleIABManager.RaisePurchaseFailed(UserCancelled, (int)IABHelper.BillingResponse.UserCanceled));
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
			owned.Clear();
			publicKey = null;
			autoVerifySignatures = true;
		}
	}
}
