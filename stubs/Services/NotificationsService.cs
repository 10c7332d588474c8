// Stand-in of the push notification token endpoint (http://notification.example, Notifications.SendToken), for
// running the game without it: a signed POST (as SettingsService checks) records and prints the device's token.
using System;
using System.Collections.Generic;

namespace Services
{
	[Service("notification.example")]
	public sealed class NotificationsService : IService
	{
		// Push tokens by device (the form's duid).
		public readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (!SettingsService.IsSigned(request, SettingsService.ProjectKey)) return new ServiceResponse { Status = 403, Body = "{\"error\":\"not signed\"}" };
			if (string.IsNullOrEmpty(request["token"])) return new ServiceResponse { Status = 400, Body = "{\"error\":\"no token\"}" };
			tokens[request["duid"] ?? ""] = request["token"];
			Console.WriteLine("[push] token of device " + request["duid"] + ": " + request["token"]);
			return ServiceResponse.Json("{\"success\":true}");
		}
	}
}
