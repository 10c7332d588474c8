// Stand-in of the remote settings service (https://settings.example/<gameName>, GameSettings.RefreshGameSettings),
// for running the game without it: a signed POST gets that game's settings document from settings.json beside
// the program, or the file GAME_SETTINGS names (alerts, tracking items and the values the game's Default* settings read by name).
// The signature is AuthWWWForm's: every field but "key", sorted by name, each name followed by its value, then
// the project key, MD5 in lower-case hex, sent as "key".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Services
{
	[Service("settings.example")]
	public sealed class SettingsService : IService
	{
		// The project key the game signs with (its build settings' placeholder).
		public const string ProjectKey = "DALLENEX_SECRET_PLACEHOLDER";

		// The settings documents by game name.
		public JsonObject games => loaded ??= JsonNode.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("GAME_SETTINGS") ?? Path.Combine(AppContext.BaseDirectory, "settings.json"))).AsObject();
		private JsonObject loaded;

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (request.Method != "POST" || !IsSigned(request, ProjectKey)) return new ServiceResponse { Status = 403, Body = "{\"error\":\"not signed\"}" };
			JsonNode document = games[request.Path.Trim('/')];
			return document == null ? ServiceResponse.NotFound() : ServiceResponse.Json(document.ToJsonString());
		}

		public static bool IsSigned(ServiceRequest request, string secret)
		{
			string key = request["key"];
			if (string.IsNullOrEmpty(key)) return false;
			StringBuilder joined = new StringBuilder();
			foreach (KeyValuePair<string, string> field in request.Form.Where(f => f.Key != "key").OrderBy(f => f.Key, StringComparer.InvariantCulture))
				joined.Append(field.Key).Append(field.Value);
			joined.Append(secret);
			string expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(joined.ToString()))).ToLowerInvariant();
			return expected == key;
		}
	}
}
