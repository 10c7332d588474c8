// Stand-in of the external receipt validator (http://receipts.example, StoreValidation), for running the game without
// it: a signed "validate" command gets its receipt judged, and with no store to ask, no receipt is ever valid.
namespace Services
{
	[Service("receipts.example")]
	public sealed class ReceiptValidationService : IService
	{
		// The validator's key as the game's build holds it (a placeholder).
		public const string SecurityKey = "YOUR_VALIDATOR_SECURITY_KEY";

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (!SettingsService.IsSigned(request, SecurityKey)) return ServiceResponse.Json("{\"error\":{\"code\":104,\"desc\":\"Invalid security key\"}}");
			if (request["cmd"] != "validate" || string.IsNullOrEmpty(request["receipt"])) return ServiceResponse.Json("{\"error\":{\"code\":1,\"desc\":\"Invalid params\"}}");
			return ServiceResponse.Json("{\"result\":{\"valid\":false}}");
		}
	}
}
