// Stand-in of the 24-hour top times server (http://www.scores.example/jumpracer/scores.php, Top24HourTimesManager),
// for running the game without it: a signed POST (as SettingsService checks) may submit a time (playername,
// playertrack, playertime, playertopspeed) and gets the day's board of every track-and-car key in its trackstring,
// kept in memory: {date, status, key, output: [{id, outputstring, mintime, clickurl}]}. mintime is the time a
// new entry must beat: the slowest of a full board, else OpenTime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace Services
{
	[Service("www.scores.example")]
	public sealed class TopTimesService : IService
	{
		public const int Slots = 5;
		public const string OpenTime = "9999";

		public sealed class Entry { public string name, time, topSpeed; public DateTime at; }

		// Times by track-and-car key (such as "TRACK1-01-Rally"), the last 24 hours of them.
		public readonly Dictionary<string, List<Entry>> boards = new Dictionary<string, List<Entry>>();

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (request.Path != "/jumpracer/scores.php") return ServiceResponse.NotFound();
			if (request.Method != "POST" || !SettingsService.IsSigned(request, SettingsService.ProjectKey)) return new ServiceResponse { Status = 403, Body = "{\"error\":{\"code\":403,\"desc\":\"not signed\"}}" };
			string track = request["playertrack"];
			float time;
			if (!string.IsNullOrEmpty(request["playername"]) && !string.IsNullOrEmpty(track) && float.TryParse(request["playertime"], NumberStyles.Float, CultureInfo.InvariantCulture, out time))
				Board(track).Add(new Entry { name = request["playername"], time = request["playertime"], topSpeed = request["playertopspeed"] ?? "", at = DateTime.UtcNow });
			JsonArray output = new JsonArray();
			List<string> keys = (request["trackstring"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
			if (!string.IsNullOrEmpty(track) && !keys.Contains(track)) keys.Add(track);
			foreach (string key in keys)
			{
				List<Entry> top = Board(key).OrderBy(e => float.Parse(e.time, CultureInfo.InvariantCulture)).Take(Slots).ToList();
				string text = top.Count == 0 ? "No times set today on " + key + ": set the first!"
					: "Today's top times on " + key + ":  " + string.Join("   ", top.Select((e, i) => (i + 1) + ". " + e.name + " " + e.time + "s"));
				output.Add(new JsonObject { ["id"] = key, ["outputstring"] = text, ["mintime"] = top.Count < Slots ? OpenTime : top[Slots - 1].time,
					["clickurl"] = "http://www.scores.example/jumpracer/?track=" + Uri.EscapeDataString(key) });
			}
			JsonObject answer = new JsonObject { ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ["status"] = "ok", ["key"] = track ?? "", ["output"] = output };
			return ServiceResponse.Json(answer.ToJsonString());
		}

		// The key's times of the last 24 hours.
		List<Entry> Board(string key)
		{
			List<Entry> board;
			if (!boards.TryGetValue(key, out board)) boards[key] = board = new List<Entry>();
			board.RemoveAll(e => DateTime.UtcNow - e.at > TimeSpan.FromHours(24));
			return board;
		}
	}
}
