// Stand-in for the Prime31 Google IAB plug-in's Prime31.GoogleSkuInfo (plug-in not available here).
// One is reported for each asked product in the stand-in's catalogue.json (GoogleIAB.queryInventory).
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId { get; private set; }
		public string title { get; private set; }
		public string description { get; private set; }
		public string price { get; private set; }
		public long priceAmountMicros { get; private set; }
		public string priceCurrencyCode { get; private set; }

		internal GoogleSkuInfo(string productId, string title, string description, string price, long priceAmountMicros, string priceCurrencyCode)
		{
			this.productId = productId;
			this.title = title;
			this.description = description;
			this.price = price;
			this.priceAmountMicros = priceAmountMicros;
			this.priceCurrencyCode = priceCurrencyCode;
		}
	}
}
