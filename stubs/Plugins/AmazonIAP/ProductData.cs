// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.ProductData (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>A product as the store describes it. Here one is read from the stand-in's catalogue.json.</summary>
	public class ProductData
	{
		public string Sku { get; set; }
		public string ProductType { get; set; }
		public string Price { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string SmallIconUrl { get; set; }
	}
}
