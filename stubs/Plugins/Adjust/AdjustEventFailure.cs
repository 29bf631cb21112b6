// Stand-in for the Adjust Unity SDK's com.adjust.sdk.AdjustEventFailure (SDK not available here).
using System.Collections.Generic;

namespace com.adjust.sdk
{
	/// <summary>A tracking answer from the Adjust server. The stand-in never reports one.</summary>
	public class AdjustEventFailure
	{
		public string Message { get; set; }
		public string Timestamp { get; set; }
		public string Adid { get; set; }
		public string EventToken { get; set; }
		public bool WillRetry { get; set; }
		public Dictionary<string, object> JsonResponse { get; set; }

		/// <summary>JsonResponse as JSON text, or null when there is none.</summary>
		public string GetJsonResponse()
		{
			return JsonResponse == null ? null : JSON.SerializeAny(JsonResponse);
		}
	}
}
