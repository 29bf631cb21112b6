// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.AmazonIapV2Impl (plug-in
// not available here). A store that is there and never takes money: catalogue.json (beside this file,
// copied to the output) holds the signed-in Amazon user and the products it sells. Each request is
// answered on the next frame: user data SUCCESSFUL with that user, product data with the asked products
// found in the catalogue (the rest unavailable), no purchases held, and every purchase FAILED (the user
// cancelled).
// Test-only: TestReportPurchase answers a purchase as SUCCESSFUL at once; only a test's own call
// makes the stand-in report a purchase. NotifyFulfillment keeps the receipt ids it is given
// (TestFulfilledReceiptIds).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace com.amazon.device.iap.cpt
{
	public class AmazonIapV2Impl : IAmazonIapV2
	{
		public const string StatusFailed = "FAILED";
		public const string StatusSuccessful = "SUCCESSFUL";

		private static AmazonIapV2Impl instance;

		private readonly List<Action<GetUserDataResponse>> userDataListeners = new List<Action<GetUserDataResponse>>();
		private readonly List<Action<GetProductDataResponse>> productDataListeners = new List<Action<GetProductDataResponse>>();
		private readonly List<Action<PurchaseResponse>> purchaseListeners = new List<Action<PurchaseResponse>>();
		private readonly List<Action<GetPurchaseUpdatesResponse>> purchaseUpdatesListeners = new List<Action<GetPurchaseUpdatesResponse>>();
		private readonly List<string> fulfilledReceiptIds = new List<string>();
		private int requestCount;

		private AmazonIapV2Impl()
		{
		}

		public static IAmazonIapV2 Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AmazonIapV2Impl();
				}
				return instance;
			}
		}

		private string NextRequestId()
		{
			requestCount++;
			return "request-" + requestCount;
		}

		private static JsonDocument Catalogue()
		{
			return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AmazonIAP", "catalogue.json")));
		}

		private static AmazonUserData User()
		{
			using (JsonDocument catalogue = Catalogue())
			{
				JsonElement user = catalogue.RootElement.GetProperty("user");
				AmazonUserData data = new AmazonUserData();
				data.UserId = user.GetProperty("UserId").GetString();
				data.Marketplace = user.GetProperty("Marketplace").GetString();
				return data;
			}
		}

		public void GetUserData()
		{
			GetUserDataResponse response = new GetUserDataResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusSuccessful;
			response.AmazonUserData = User();
			StoreAnswers.Post(() => Deliver(userDataListeners, response));
		}

		public void Purchase(SkuInput skuInput)
		{
			PurchaseResponse response = new PurchaseResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusFailed;
			response.AmazonUserData = User();
			StoreAnswers.Post(() => Deliver(purchaseListeners, response));
		}

		public void GetPurchaseUpdates(ResetInput resetInput)
		{
			GetPurchaseUpdatesResponse response = new GetPurchaseUpdatesResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusSuccessful;
			response.AmazonUserData = User();
			response.Receipts = new List<PurchaseReceipt>();
			response.HasMore = false;
			StoreAnswers.Post(() => Deliver(purchaseUpdatesListeners, response));
		}

		public void GetProductData(SkusInput skusInput)
		{
			GetProductDataResponse response = new GetProductDataResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusSuccessful;
			response.ProductDataMap = new Dictionary<string, ProductData>();
			response.UnavailableSkus = new List<string>(skusInput.Skus);
			using (JsonDocument catalogue = Catalogue())
			{
				foreach (JsonElement p in catalogue.RootElement.GetProperty("products").EnumerateArray())
				{
					ProductData product = JsonSerializer.Deserialize<ProductData>(p.GetRawText());
					if (response.UnavailableSkus.Remove(product.Sku))
					{
						response.ProductDataMap[product.Sku] = product;
					}
				}
			}
			StoreAnswers.Post(() => Deliver(productDataListeners, response));
		}

		public void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput)
		{
			if (notifyFulfillmentInput != null)
			{
				fulfilledReceiptIds.Add(notifyFulfillmentInput.ReceiptId);
			}
		}

		public void AddGetUserDataResponseListener(Action<GetUserDataResponse> responseDelegate)
		{
			if (responseDelegate != null) userDataListeners.Add(responseDelegate);
		}

		public void AddGetProductDataResponseListener(Action<GetProductDataResponse> responseDelegate)
		{
			if (responseDelegate != null) productDataListeners.Add(responseDelegate);
		}

		public void AddPurchaseResponseListener(Action<PurchaseResponse> responseDelegate)
		{
			if (responseDelegate != null) purchaseListeners.Add(responseDelegate);
		}

		public void AddGetPurchaseUpdatesResponseListener(Action<GetPurchaseUpdatesResponse> responseDelegate)
		{
			if (responseDelegate != null) purchaseUpdatesListeners.Add(responseDelegate);
		}

		private static void Deliver<T>(List<Action<T>> listeners, T response)
		{
			foreach (Action<T> listener in listeners.ToArray())
			{
				listener(response);
			}
		}

		/// <summary>
		/// Test-only: answers the purchase listeners at once with a SUCCESSFUL purchase of the given
		/// sku, as if the store had sold it to the given user.
		/// </summary>
		public static void TestReportPurchase(string sku, string receiptId, string userId, string marketplace)
		{
			AmazonIapV2Impl store = (AmazonIapV2Impl)Instance;
			PurchaseResponse response = new PurchaseResponse();
			response.RequestId = store.NextRequestId();
			response.Status = StatusSuccessful;
			response.AmazonUserData = new AmazonUserData();
			response.AmazonUserData.UserId = userId;
			response.AmazonUserData.Marketplace = marketplace;
			response.PurchaseReceipt = new PurchaseReceipt();
			response.PurchaseReceipt.Sku = sku;
			response.PurchaseReceipt.ReceiptId = receiptId;
			response.PurchaseReceipt.ProductType = "SUBSCRIPTION";
			response.PurchaseReceipt.PurchaseDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			Deliver(store.purchaseListeners, response);
		}

		/// <summary>Test-only: the receipt ids given to NotifyFulfillment so far.</summary>
		public static IList<string> TestFulfilledReceiptIds
		{
			get { return ((AmazonIapV2Impl)Instance).fulfilledReceiptIds.AsReadOnly(); }
		}

		/// <summary>Test-only: a fresh store (no listeners, no queued answers) between tests.</summary>
		public static void TestReset()
		{
			StoreAnswers.Clear();
			instance = null;
		}
	}
}
