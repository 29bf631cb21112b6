// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.AmazonIapV2Impl (plug-in
// not available here). There is no Amazon store here: every request is answered, on the next frame,
// with Status "NOT_SUPPORTED", an AmazonUserData with null values and no products or receipts.
// Test-only: TestReportPurchase answers a purchase as SUCCESSFUL at once; only a test's own call
// makes the stand-in report a purchase. NotifyFulfillment keeps the receipt ids it is given
// (TestFulfilledReceiptIds).
using System;
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	public class AmazonIapV2Impl : IAmazonIapV2
	{
		public const string StatusNotSupported = "NOT_SUPPORTED";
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

		public void GetUserData()
		{
			GetUserDataResponse response = new GetUserDataResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusNotSupported;
			response.AmazonUserData = new AmazonUserData();
			StoreAnswers.Post(() => Deliver(userDataListeners, response));
		}

		public void Purchase(SkuInput skuInput)
		{
			PurchaseResponse response = new PurchaseResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusNotSupported;
			response.AmazonUserData = new AmazonUserData();
			StoreAnswers.Post(() => Deliver(purchaseListeners, response));
		}

		public void GetPurchaseUpdates(ResetInput resetInput)
		{
			GetPurchaseUpdatesResponse response = new GetPurchaseUpdatesResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusNotSupported;
			response.AmazonUserData = new AmazonUserData();
			response.Receipts = new List<PurchaseReceipt>();
			response.HasMore = false;
			StoreAnswers.Post(() => Deliver(purchaseUpdatesListeners, response));
		}

		public void GetProductData(SkusInput skusInput)
		{
			GetProductDataResponse response = new GetProductDataResponse();
			response.RequestId = NextRequestId();
			response.Status = StatusNotSupported;
			response.ProductDataMap = new Dictionary<string, ProductData>();
			response.UnavailableSkus = skusInput != null && skusInput.Skus != null ? new List<string>(skusInput.Skus) : new List<string>();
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
