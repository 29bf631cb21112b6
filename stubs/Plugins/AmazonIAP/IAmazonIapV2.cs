// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.IAmazonIapV2 (plug-in
// not available here).
using System;

namespace com.amazon.device.iap.cpt
{
	/// <summary>The store: each request is answered through the matching response listener.</summary>
	public interface IAmazonIapV2
	{
		void GetUserData();
		void Purchase(SkuInput skuInput);
		void GetPurchaseUpdates(ResetInput resetInput);
		void GetProductData(SkusInput skusInput);
		void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput);

		void AddGetUserDataResponseListener(Action<GetUserDataResponse> responseDelegate);
		void AddGetProductDataResponseListener(Action<GetProductDataResponse> responseDelegate);
		void AddPurchaseResponseListener(Action<PurchaseResponse> responseDelegate);
		void AddGetPurchaseUpdatesResponseListener(Action<GetPurchaseUpdatesResponse> responseDelegate);
	}
}
