// Stand-in of the online service API (https://api.gameservice.example, the ZenroRa client of
// DallenexClientAPI), for running the game without it: users, sessions, progress, scores, ghosts and
// PvP games kept by the host (in memory or its data file); adverts from adverts.json beside the program, whose blank placeholder image
// (blank.png) it serves at /adverts/blank.png. A request is a form POST to the root path carrying cmd, requestID,
// session and the command's fields; the answer is JSON with time, apiVersion, the echoed requestID,
// error {code, desc} where the command fails, and session {sessionKey, user} while signed in.
// The request's auth key cannot be checked here (its secret is a placeholder) and is not.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Services
{
	/// <summary>
	/// Handle serves the placeholder image by its path; for any other request it builds the answer,
	/// looks up the user of the session key and records the project and edition before passing the
	/// command to Run. A Failure thrown there becomes the error object. The session block is added
	/// when Run returns a user, or, when it fails, when the session key already named one. Sign-in
	/// and registration issue a fresh session key without removing older ones, and new user and
	/// ghost ids are the list count plus one.
	/// </summary>
	[Service("api.gameservice.example")]
	public sealed class OnlineApi : IService
	{
		public const string ApiVersion = "1.0.0";

		public sealed class User
		{
			public int id;
			public string username, password, email, facebookID;
			public bool optIn;
			public int age;
			public int exp = 1;
			public float? score;
			public DateTime scoreAdded, scoreUpdated;
		}

		public sealed class Ghost
		{
			public int id, userId, rating;
			public string track, data;
			public DateTime added;
		}

		public sealed class PvP
		{
			public int id, ghostA, ghostB;
		}

		private sealed class Failure : Exception
		{
			public readonly int code;
			public Failure(int code, string desc) : base(desc) { this.code = code; }
		}

		public readonly List<User> users = new List<User>();
		public readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
		public readonly List<Ghost> ghosts = new List<Ghost>();
		public readonly List<PvP> pvps = new List<PvP>();
		// Projects (games) and their editions, as the clients name them.
		public readonly SortedDictionary<int, (string name, SortedSet<int> editions)> projects = new SortedDictionary<int, (string, SortedSet<int>)>();

		// The adverts on offer, as the client reads them (imageURI, action {type, payload}).
		public JsonArray adverts => seeded ??= JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "adverts.json"))).AsArray();
		private JsonArray seeded;

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (request.Path == "/adverts/blank.png") return new ServiceResponse { ContentType = "image/png", Bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.png")) };
			JsonObject answer = new JsonObject
			{
				["time"] = (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds,
				["apiVersion"] = ApiVersion,
				["requestID"] = int.TryParse(request["requestID"], out int requestID) ? requestID : -1,
			};
			string sessionKey = request["session"] ?? "";
			User user = sessions.TryGetValue(sessionKey, out int userId) ? Find(userId) : null;
			NoteProject(request);
			try
			{
				user = Run(request["cmd"] ?? "", request, answer, user, ref sessionKey);
			}
			catch (Failure failure)
			{
				answer["error"] = new JsonObject { ["code"] = failure.code, ["desc"] = failure.Message };
			}
			if (user != null)
				answer["session"] = new JsonObject { ["sessionKey"] = sessionKey, ["user"] = ToJson(user) };
			return ServiceResponse.Json(answer.ToJsonString());
		}

		// Runs one command, filling the answer; returns the user signed in afterwards.
		private User Run(string cmd, ServiceRequest request, JsonObject answer, User user, ref string sessionKey)
		{
			switch (cmd)
			{
				case "ping":
					return user;

				case "user.login":
				{
					string name = request["username"] ?? "";
					User found = users.FirstOrDefault(u => Same(u.username, name) || Same(u.email, name));
					if (found == null) throw new Failure(101, "Unknown user");
					if (found.password == null || found.password != request["password"]) throw new Failure(102, "Wrong password");
					return SignIn(found, out sessionKey);
				}

				case "user.register":
				{
					User created = new User { id = users.Count + 1 };
					if (request["guest"] == "1")
					{
						created.username = "Guest" + created.id;
					}
					else
					{
						string name = (request["username"] ?? "").Trim();
						if (name.Length == 0) throw new Failure(104, "Enter a username");
						if (users.Any(u => Same(u.username, name))) throw new Failure(103, "Username taken");
						created.username = name;
						created.password = request["password"];
						created.email = string.IsNullOrEmpty(request["email"]) ? null : request["email"];
						created.optIn = request["optIn"] == "1";
						int.TryParse(request["age"], out created.age);
					}
					users.Add(created);
					return SignIn(created, out sessionKey);
				}

				case "user.password.forgotten":
				{
					User found = users.FirstOrDefault(u => Same(u.email, request["email"]));
					if (found == null) throw new Failure(101, "Unknown user");
					Console.WriteLine("[Services] password reminder mailed to " + found.email);
					return user;
				}

				case "user.progress.add":
					Need(user).exp += Math.Max(0, Int(request, "exp"));
					return user;

				case "user.progress.rank":
					answer["rank"] = 1 + users.Count(u => u.exp > Int(request, "exp"));
					return user;

				case "score.submit":
				{
					User me = Need(user);
					float score = float.TryParse(request["score"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) ? s : 0;
					DateTime now = DateTime.UtcNow;
					if (me.score == null) me.scoreAdded = now;
					if (me.score == null || score > me.score) { me.score = score; me.scoreUpdated = now; }
					return user;
				}

				case "score.leaderboard":
				{
					List<User> board = Board(users);
					int page = Math.Max(0, Int(request, "page")), size = Math.Max(1, Int(request, "pageSize"));
					answer["scores"] = ScoresJson(board, page * size, size);
					answer["page"] = page;
					answer["total"] = board.Count;
					return user;
				}

				case "score.rank":
					answer["rank"] = Board(users).IndexOf(Need(user)) + 1;
					return user;

				case "ghost.save":
				{
					User me = Need(user);
					string data = request["data"] ?? "";
					try { if (!(JsonNode.Parse(data) is JsonObject)) throw new FormatException(); }
					catch (Exception) { throw new Failure(105, "Invalid ghost data"); }
					ghosts.Add(new Ghost { id = ghosts.Count + 1, userId = me.id, rating = Int(request, "rating"), track = request["track"], data = data, added = DateTime.UtcNow });
					return user;
				}

				case "ghost.list":
				{
					int min = Int(request, "minRating"), max = Int(request, "maxRating"), count = Int(request, "count");
					string track = request["track"];
					IEnumerable<Ghost> found = Latest(ghosts.Where(g => (user == null || g.userId != user.id)
						&& g.rating >= min && g.rating <= max && (track == null || g.track == track)));
					answer["ghosts"] = new JsonArray(found.Take(Math.Max(0, count)).Select(g => (JsonNode)GhostJson(g)).ToArray());
					return user;
				}

				case "ghost.data":
				{
					HashSet<int> ids = new HashSet<int>(Ids(request).Select(id => int.TryParse(id, out int n) ? n : -1));
					answer["ghosts"] = new JsonArray(ghosts.Where(g => ids.Contains(g.id))
						.Select(g => (JsonNode)new JsonObject { ["ghost"] = GhostJson(g), ["data"] = JsonNode.Parse(g.data) }).ToArray());
					return user;
				}

				case "facebook.sync":
				{
					string facebookID = request["facebookID"];
					if (string.IsNullOrEmpty(facebookID)) throw new Failure(106, "No Facebook account");
					foreach (User other in users.Where(u => u.facebookID == facebookID && u != user)) other.facebookID = null;
					if (user == null)
					{
						user = new User { id = users.Count + 1 };
						users.Add(user);
						SignIn(user, out sessionKey);
					}
					user.facebookID = facebookID;
					return user;
				}

				case "facebook.connections":
				{
					HashSet<string> ids = new HashSet<string>(Ids(request));
					answer["connections"] = new JsonArray(users.Where(u => u.facebookID != null && ids.Contains(u.facebookID))
						.Select(u => (JsonNode)new JsonObject { ["facebookID"] = u.facebookID, ["userID"] = u.id }).ToArray());
					return user;
				}

				case "facebook.leaderboard":
				{
					List<User> board = Board(Friends(request, user));
					answer["scores"] = ScoresJson(board, 0, board.Count);
					return user;
				}

				case "facebook.ghosts":
				{
					HashSet<int> friends = new HashSet<int>(Friends(request, user).Select(u => u.id));
					answer["ghosts"] = new JsonArray(Latest(ghosts.Where(g => friends.Contains(g.userId))).Select(g => (JsonNode)GhostJson(g)).ToArray());
					return user;
				}

				case "facebook.progress.rank":
					answer["rank"] = 1 + Friends(request, user).Count(u => u != user && u.exp > Int(request, "exp"));
					return user;

				case "facebook.score.rank":
					answer["rank"] = Board(Friends(request, Need(user))).IndexOf(user) + 1;
					return user;

				case "pvp.list":
				{
					User me = Need(user);
					answer["pvpList"] = new JsonArray(pvps.Where(p => OwnerOf(p.ghostA) == me.id || OwnerOf(p.ghostB) == me.id)
						.Select(p => (JsonNode)new JsonObject { ["id"] = p.id, ["ghost_a"] = GhostJson(ghosts.FirstOrDefault(g => g.id == p.ghostA)), ["ghost_b"] = GhostJson(ghosts.FirstOrDefault(g => g.id == p.ghostB)) }).ToArray());
					return user;
				}

				case "games":
					answer["games"] = new JsonArray(projects.Select(p => (JsonNode)new JsonObject
					{
						["id"] = p.Key,
						["name"] = p.Value.name,
						["settings"] = new JsonArray(p.Value.editions.Select(e => (JsonNode)new JsonObject { ["edition"] = e.ToString(), ["title"] = p.Value.name }).ToArray()),
					}).ToArray());
					return user;

				case "advert":
					answer["adverts"] = adverts.DeepClone();
					return user;

				default:
					throw new Failure(1, "Unknown command");
			}
		}

		private User SignIn(User user, out string sessionKey)
		{
			sessionKey = Guid.NewGuid().ToString("N");
			sessions[sessionKey] = user.id;
			return user;
		}

		private static User Need(User user)
		{
			if (user == null) throw new Failure(100, "Not logged in");
			return user;
		}

		private User Find(int id) => users.FirstOrDefault(u => u.id == id);

		private int OwnerOf(int ghostId) => ghosts.FirstOrDefault(g => g.id == ghostId)?.userId ?? -1;

		private static bool Same(string a, string b) => a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		private static int Int(ServiceRequest request, string name) => int.TryParse(request[name], out int n) ? n : 0;

		private static IEnumerable<string> Ids(ServiceRequest request) => (request["ids"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

		// The users whose Facebook ids are asked for, and the signed-in user.
		private List<User> Friends(ServiceRequest request, User user)
		{
			HashSet<string> ids = new HashSet<string>(Ids(request));
			return users.Where(u => u == user || (u.facebookID != null && ids.Contains(u.facebookID))).ToList();
		}

		// Users with a score, best first (earlier first on a tie).
		private static List<User> Board(IEnumerable<User> from) => from.Where(u => u.score != null).OrderByDescending(u => u.score).ThenBy(u => u.scoreAdded).ToList();

		// Each user's newest ghost, newest first.
		private static IEnumerable<Ghost> Latest(IEnumerable<Ghost> from) => from.GroupBy(g => g.userId).Select(group => group.OrderByDescending(g => g.id).First()).OrderByDescending(g => g.id);

		private void NoteProject(ServiceRequest request)
		{
			if (!int.TryParse(request["project"], out int project)) return;
			if (!projects.TryGetValue(project, out var entry)) projects[project] = entry = ("Project " + project, new SortedSet<int>());
			if (int.TryParse(request["edition"], out int edition)) entry.editions.Add(edition);
		}

		private JsonArray ScoresJson(List<User> board, int start, int count) =>
			new JsonArray(board.Skip(start).Take(count).Select((u, i) => (JsonNode)new JsonObject
			{
				["rank"] = start + i + 1,
				["score"] = u.score,
				["dateAdded"] = Date(u.scoreAdded),
				["lastUpdated"] = Date(u.scoreUpdated),
				["user"] = ToJson(u),
			}).ToArray());

		private JsonObject GhostJson(Ghost ghost) => ghost == null ? new JsonObject() : new JsonObject
		{
			["id"] = ghost.id,
			["dateAdded"] = Date(ghost.added),
			["user"] = ToJson(Find(ghost.userId)),
			["rating"] = ghost.rating,
		};

		public static JsonObject ToJson(User user) => new JsonObject
		{
			["id"] = user.id,
			["username"] = user.username,
			["email"] = user.email,
			["facebookID"] = user.facebookID,
			["progress"] = new JsonObject { ["exp"] = user.exp, ["rank"] = Rank(user.exp) },
		};

		// The rank tier 1..10 of a user's experience: the client's level (the cube root of exp), capped.
		public static int Rank(int exp) => Math.Clamp((int)Math.Floor(Math.Cbrt(Math.Max(exp, 1)) + 1e-9), 1, 10);

		private static string Date(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
	}
}
