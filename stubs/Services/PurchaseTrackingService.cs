// Stand-in of the purchase tracking server (http://www.purchasetracking.example/trackpurchase/, IapEventListener), for
// running the game without it: a signed POST (as SettingsService checks) of a paid purchase's product and receipt is recorded.
using System.Collections.Generic;

namespace Services
{
	[Service("www.purchasetracking.example")]
	public sealed class PurchaseTrackingService : IService
	{
		readonly List<KeyValuePair<string, string>> purchases = new List<KeyValuePair<string, string>>();

		// The tracked purchases so far, oldest first: product id → raw receipt.
		public List<KeyValuePair<string, string>> Purchases() { lock (purchases) return new List<KeyValuePair<string, string>>(purchases); }

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (request.Path.Trim('/') != "trackpurchase") return ServiceResponse.NotFound();
			if (!SettingsService.IsSigned(request, SettingsService.ProjectKey)) return ServiceResponse.Json("{\"error\":{\"code\":104,\"desc\":\"Invalid security key\"}}");
			if (string.IsNullOrEmpty(request["purchase"]) || string.IsNullOrEmpty(request["receipt"])) return ServiceResponse.Json("{\"error\":{\"code\":1,\"desc\":\"Invalid params\"}}");
			lock (purchases) purchases.Add(new KeyValuePair<string, string>(request["purchase"], request["receipt"]));
			return ServiceResponse.Json("{\"success\":true}");
		}
	}
}
