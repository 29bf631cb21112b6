// Stand-in for the Prime31 Google IAB plug-in's Prime31.GooglePurchase (plug-in not available here).
namespace Prime31
{
	/// <summary>A purchase reported by the store (here only by a test's own call).</summary>
	public class GooglePurchase
	{
		public string productId { get; private set; }
		public string purchaseToken { get; private set; }
		public string orderId { get; private set; }

		internal GooglePurchase(string productId, string purchaseToken, string orderId)
		{
			this.productId = productId;
			this.purchaseToken = purchaseToken;
			this.orderId = orderId;
		}
	}
}
