/*
 * Each command of the service pairs a request with a result. A request hands RequestBase its
 * command string and returns its form fields from GetParams as a fresh dictionary on every call,
 * so a caller may change it without changing the request. A result's ParseJSON copies the reply
 * fields it needs, and seven results read none. The rank results share RankRequestResult, and the
 * Facebook-friend requests share FacebookIdsRequest.
 */
using System;
using System.Collections.Generic;

namespace ZenroRa
{
	// The commands of the online service API and what each reads back.

	public sealed class PingRequest : RequestBase {
		
		public PingRequest() : base("ping") {}
		
		public override Dictionary<string, string> GetParams() {
			
			// No fields: the command alone; PvPRequest, GameRequest and LeaderboardRankRequest
			// send nothing either.
			return new Dictionary<string, string>();
		}
	}
	
	public class PingRequestResult : IRequestResult {
		
		public PingRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class LoginRequest : RequestBase {
		
		private string username;
		private string auth;
		
		public LoginRequest(string username, string auth) : base("user.login") {
			
			this.username = username;
			this.auth = auth;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			formVars.Add("username", username);
			// The auth value is sent under the key "password", as given.
			formVars.Add("password", auth);
			return formVars;
		}
	}
	
	public class LoginRequestResult : IRequestResult {
		
		public LoginRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class RegisterRequest : RequestBase {
		
		/// <summary>
		/// Filled once by whichever constructor runs; GetParams returns a copy, so the request
		/// keeps sending the same fields.
		/// </summary>
		private Dictionary<string, string> formVars = new Dictionary<string, string>();
		
		// a guest account
		public RegisterRequest() : base("user.register") {
			
			// A guest registration sends this flag alone, with no name, password or email.
			formVars.Add("guest", "1");
		}
		
		public RegisterRequest(string username, string password, string email, bool optIn, int age) : base("user.register") {
			
			formVars.Add("username", username);
			formVars.Add("password", password);
			formVars.Add("email", email);
			// optIn goes as "1" or "0", age as its decimal text: true and 18 give optIn=1, age=18.
			formVars.Add("optIn", optIn ? "1" : "0");
			formVars.Add("age", age.ToString());
		}
		
		public override Dictionary<string, string> GetParams() {
			
			return new Dictionary<string, string>(formVars);
		}
	}
	
	public class RegisterRequestResult : IRequestResult {
		
		public RegisterRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class ForgottenPasswordRequest : RequestBase {
		
		private string email;
		
		public ForgottenPasswordRequest(string email) : base("user.password.forgotten") {
			
			// The email alone is sent; the result reads nothing back.
			this.email = email;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			formVars.Add("email", email);
			return formVars;
		}
	}
	
	public class ForgottenPasswordRequestResult : IRequestResult {
		
		public ForgottenPasswordRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class GhostRequest : RequestBase {
		
		private int count;
		private int minRating;
		private int maxRating;
		private string trackKey;
		
		/// <summary>
		/// The shorter form sends no track, as a null key does.
		/// </summary>
		public GhostRequest(int count, int minRating, int maxRating) : this(count, minRating, maxRating, null) {}
		
		public GhostRequest(int count, int minRating, int maxRating, string trackKey) : base("ghost.list") {
			
			this.count = count;
			this.minRating = minRating;
			this.maxRating = maxRating;
			this.trackKey = trackKey;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			// count and the rating bounds go as decimal text, e.g. 10, 0 and 1500 give count=10,
			// minRating=0, maxRating=1500.
			formVars.Add("count", count.ToString());
			formVars.Add("minRating", minRating.ToString());
			formVars.Add("maxRating", maxRating.ToString());
			// Only a null key leaves the track field out; an empty key is still sent as an empty
			// value.
			if(trackKey != null)
				formVars.Add("track", trackKey);
			return formVars;
		}
	}
	
	public class GhostRequestResult : IRequestResult {
		
		public List<Ghost> ghosts = new List<Ghost>();
		
		public GhostRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			// The ghost list is read from the reply key "ghosts"; GhostDataRequestResult reads the
			// same key but as GhostData.
			json.Get<Ghost>("ghosts", ref ghosts);
		}
	}
	
	public sealed class GhostDataRequest : RequestBase {
		
		private int[] ghostIds;
		
		public GhostDataRequest(int[] ghostIds) : base("ghost.data") {
			
			// The array is kept by reference, so changes made to it before GetParams runs are
			// sent.
			this.ghostIds = ghostIds;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			// Ids join with commas: {4, 17, 9} gives "4,17,9", an empty array an empty string, and
			// a null array makes Array.ConvertAll throw when GetParams runs.
			formVars.Add("ids", string.Join(",", Array.ConvertAll(ghostIds, id => id.ToString())));
			return formVars;
		}
	}
	
	public class GhostDataRequestResult : IRequestResult {
		
		public List<GhostData> ghosts = new List<GhostData>();
		
		public GhostDataRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			json.Get<GhostData>("ghosts", ref ghosts);
		}
	}
	
	public sealed class SaveGhostRequest : RequestBase {
		
		private string ghostJson;
		private int rating;
		private string trackKey;
		
		public SaveGhostRequest(string ghostJson, int rating, string trackKey) : base("ghost.save") {
			
			this.ghostJson = ghostJson;
			this.rating = rating;
			this.trackKey = trackKey;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			formVars.Add("data", ghostJson);
			formVars.Add("rating", rating.ToString());
			// Added even when null, unlike GhostRequest, which leaves out a null track key.
			formVars.Add("track", trackKey);
			return formVars;
		}
	}
	
	public class SaveGhostRequestResult : IRequestResult {
		
		public SaveGhostRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class ScoreSubmitRequest : RequestBase {
		
		private float score;
		
		public ScoreSubmitRequest(float score) : base("score.submit") {
			
			this.score = score;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			// Written with float.ToString in the thread's current culture; under the invariant
			// culture 12.5 gives "12.5".
			formVars.Add("score", score.ToString());
			return formVars;
		}
	}
	
	public class ScoreSubmitRequestResult : IRequestResult {
		
		public ScoreSubmitRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class LeaderboardRequest : RequestBase {
		
		private int page;
		private int pageSize;
		
		public LeaderboardRequest(int page, int pageSize) : base("score.leaderboard") {
			
			// page and pageSize are sent as given, as decimal text.
			this.page = page;
			this.pageSize = pageSize;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			formVars.Add("page", page.ToString());
			formVars.Add("pageSize", pageSize.ToString());
			return formVars;
		}
	}
	
	public class LeaderboardRequestResult : IRequestResult {
		
		public List<Score> scores = new List<Score>();
		/// <summary>
		/// page and total are read from the reply alongside the page of scores.
		/// </summary>
		public int page;
		public int total;
		
		public LeaderboardRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			json.Get<Score>("scores", ref scores);
			json.Get("page", ref page);
			json.Get("total", ref total);
		}
	}
	
	public sealed class ProgressRankRequest : RequestBase {
		
		private int exp;
		
		public ProgressRankRequest(int exp) : base("user.progress.rank") {
			
			this.exp = exp;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			// exp goes as decimal text; the reply's rank is read by ProgressRankRequestResult.
			formVars.Add("exp", exp.ToString());
			return formVars;
		}
	}
	
	/// <summary>
	/// Every rank command reads back one number, "rank"; the four subclasses below add nothing and
	/// only give each command a result type of its own.
	/// </summary>
	public class RankRequestResult : IRequestResult {
		
		public int rank;
		
		public void ParseJSON(JSONWrapper json) {
			
			json.Get("rank", ref rank);
		}
	}
	
	public class ProgressRankRequestResult : RankRequestResult {}
	
	public sealed class LeaderboardRankRequest : RequestBase {
		
		public LeaderboardRankRequest() : base("score.rank") {}
		
		public override Dictionary<string, string> GetParams() {
			
			return new Dictionary<string, string>();
		}
	}
	
	public class LeaderboardRankRequestResult : RankRequestResult {}
	
	// The requests about the user's Facebook friends send their Facebook ids joined by commas.
	public abstract class FacebookIdsRequest : RequestBase {
		
		/// <summary>
		/// Kept by reference, like GhostDataRequest's array, so later changes to the list reach
		/// GetParams.
		/// </summary>
		private List<string> ids;
		
		protected FacebookIdsRequest(string cmd, List<string> ids) : base(cmd) {
			
			this.ids = ids;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			// Ids join with commas, ["10", "20"] giving "10,20"; a null list throws only when
			// GetParams runs, not when the request is built.
			formVars.Add("ids", string.Join(",", ids.ToArray()));
			return formVars;
		}
	}
	
	public sealed class FacebookProgressRankRequest : FacebookIdsRequest {
		
		private int exp;
		
		public FacebookProgressRankRequest(List<string> ids, int exp) : base("facebook.progress.rank", ids) {
			
			this.exp = exp;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			// The base's dictionary is new and already holds "ids", so "exp" is added to it;
			// adding "ids" again would throw.
			Dictionary<string, string> formVars = base.GetParams();
			formVars.Add("exp", exp.ToString());
			return formVars;
		}
	}
	
	public class FacebookProgressRankRequestResult : RankRequestResult {}
	
	public sealed class FacebookLeaderboardRankRequest : FacebookIdsRequest {
		
		/// <summary>
		/// Sends only the ids, through the base's GetParams; so do the leaderboard, ghost and
		/// connections requests below.
		/// </summary>
		public FacebookLeaderboardRankRequest(List<string> ids) : base("facebook.score.rank", ids) {}
	}
	
	public class FacebookLeaderboardRankRequestResult : RankRequestResult {}
	
	public sealed class FacebookLeaderboardRequest : FacebookIdsRequest {
		
		public FacebookLeaderboardRequest(List<string> ids) : base("facebook.leaderboard", ids) {}
	}
	
	public class FacebookLeaderboardRequestResult : IRequestResult {
		
		public List<Score> scores = new List<Score>();
		
		public FacebookLeaderboardRequestResult() {}
		
		/// <summary>
		/// Reads only the scores, with no page or total, unlike LeaderboardRequestResult.
		/// </summary>
		public void ParseJSON(JSONWrapper json) {
			
			json.Get<Score>("scores", ref scores);
		}
	}
	
	public sealed class FacebookGhostRequest : FacebookIdsRequest {
		
		public FacebookGhostRequest(List<string> ids) : base("facebook.ghosts", ids) {}
	}
	
	public class FacebookGhostRequestResult : IRequestResult {
		
		public List<Ghost> ghosts = new List<Ghost>();
		
		public FacebookGhostRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			json.Get<Ghost>("ghosts", ref ghosts);
		}
	}
	
	public sealed class FacebookConnectionsRequest : FacebookIdsRequest {
		
		public FacebookConnectionsRequest(List<string> ids) : base("facebook.connections", ids) {}
	}
	
	public class FacebookConnectionsRequestResult : IRequestResult {
		
		/// <summary>
		/// One reply entry, pairing a Facebook id with the service's user id.
		/// </summary>
		public class Connection : IJSONEntity {
			
			public string facebookID;
			/// <summary>
			/// Starts at -1, the same no-user value User.id starts with.
			/// </summary>
			public int userID = -1;
			
			public Connection() {}
			
			public void PopulateFromJSON(JSONWrapper json) {
				
				json.Get("facebookID", ref facebookID);
				json.Get("userID", ref userID);
			}
		}
		
		public List<Connection> connections = new List<Connection>();
		
		public FacebookConnectionsRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			json.Get<Connection>("connections", ref connections);
		}
	}
	
	public sealed class FacebookSyncRequest : RequestBase {
		
		/// <summary>
		/// Built in the constructor and copied out by GetParams, as in RegisterRequest.
		/// </summary>
		private Dictionary<string, string> formVars = new Dictionary<string, string>();
		
		public FacebookSyncRequest(string id, string token, string email, string name) : base("facebook.sync") {
			
			formVars.Add("facebookID", id);
			formVars.Add("token", token);
			formVars.Add("email", email);
			// All four values are added as given; a null one is kept as a null value in the
			// dictionary.
			formVars.Add("name", name);
		}
		
		public override Dictionary<string, string> GetParams() {
			
			return new Dictionary<string, string>(formVars);
		}
	}
	
	public class FacebookSyncRequestResult : IRequestResult {
		
		public FacebookSyncRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {}
	}
	
	public sealed class PvPRequest : RequestBase {
		
		public PvPRequest() : base("pvp.list") {}
		
		public override Dictionary<string, string> GetParams() {
			
			return new Dictionary<string, string>();
		}
	}
	
	public class PvPRequestResult : IRequestResult {
		
		public List<PvP> pvpList = new List<PvP>();
		
		public PvPRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			// Reads the "pvpList" array of the reply as PvP entries.
			json.Get<PvP>("pvpList", ref pvpList);
		}
	}
	
	public sealed class GameRequest : RequestBase {
		
		public GameRequest() : base("games") {}
		
		public override Dictionary<string, string> GetParams() {
			
			return new Dictionary<string, string>();
		}
	}
	
	public class GameRequestResult : IRequestResult {
		
		public List<Project> games = new List<Project>();
		
		public GameRequestResult() {}
		
		public void ParseJSON(JSONWrapper json) {
			
			// Reads the reply's "games" array as Project entries.
			json.Get<Project>("games", ref games);
		}
	}
}
