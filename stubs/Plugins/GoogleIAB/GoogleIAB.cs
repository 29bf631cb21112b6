// Stand-in for the Prime31 Google IAB plug-in's Prime31.GoogleIAB (plug-in not available here).
// There is no Google Play store here: billing is "not supported", inventory queries fail and
// purchases fail with BillingUnavailable, each answered on the next frame through GoogleIABManager.
// Test-only: TestReportPurchase / TestReportPurchaseFailed raise the store's purchase answers at once;
// only a test's own call makes the stand-in report a purchase.
namespace Prime31
{
	public static class GoogleIAB
	{
		public const string BillingNotAvailable = "billing not available";

		private static string publicKey;
		private static bool autoVerifySignatures = true;

		public static void init(string publicKey)
		{
			GoogleIAB.publicKey = publicKey;
			GoogleIABManager.Post(() => GoogleIABManager.RaiseBillingNotSupported(BillingNotAvailable));
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
			autoVerifySignatures = shouldVerify;
		}

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventoryFailed(BillingNotAvailable));
		}

		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseFailed(BillingNotAvailable, (int)IABHelper.BillingResponse.BillingUnavailable));
		}

		/// <summary>Test-only: raises purchaseSucceededEvent at once with a purchase of the given sku.</summary>
		public static void TestReportPurchase(string sku, string token, string orderId)
		{
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku, token, orderId));
		}

		/// <summary>
		/// Test-only: raises purchaseFailedEvent at once, e.g. with (int)IABHelper.BillingResponse.UserCanceled.
		/// </summary>
		public static void TestReportPurchaseFailed(string error, int response)
		{
			GoogleIABManager.RaisePurchaseFailed(error, response);
		}

		/// <summary>Test-only: drops queued answers and event subscribers (between tests).</summary>
		public static void TestReset()
		{
			GoogleIABManager.Reset();
			publicKey = null;
			autoVerifySignatures = true;
		}
	}
}
