// Stand-in of the Tapjoy currency server (https://www.currency-service.example/mobile/currency/purchase_get2.php,
// TapjoyHandler), for running the game without it: no offer is ever completed here, so a user's check finds "none".
namespace Services
{
	[Service("www.currency-service.example")]
	public sealed class TapjoyCurrencyService : IService
	{
		public ServiceResponse Handle(ServiceRequest request)
		{
			if (request.Path != "/mobile/currency/purchase_get2.php") return ServiceResponse.NotFound();
			if (string.IsNullOrEmpty(request["user_id"]) || string.IsNullOrEmpty(request["game_id"])) return ServiceResponse.Text("error");
			return ServiceResponse.Text("none");
		}
	}
}
