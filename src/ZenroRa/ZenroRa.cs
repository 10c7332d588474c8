/*
 * Data types exchanged with the game service, each filling itself from a JSONWrapper, plus the
 * request and result classes that DallenexClientAPI sends and parses. GhostEvent stamps a payload
 * with a time. TimedGhostRecorder collects such events timed from its Start call and serialises
 * them with a header, and TimedGhostPlayer loads that form back and replays events as time
 * advances. Where a Get call reports a key missing, several types fall back to -1, null or a
 * default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenroRa
{
	public class Advert : IJSONEntity
	{
		public Texture2D texture;
		public string imageURI = string.Empty;
		public RemoteAction action = new RemoteAction();

		public Advert() {}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			json.Get<string>("imageURI", ref imageURI);
			json.Get<RemoteAction>("action", ref action);
		}
	}

	public class Ghost : IJSONEntity 
	{
		public int id = -1;
		public string dateAdded = "00";
		public User user = new User();
		public int rating;
		
		public Ghost() {}
		
		public void PopulateFromJSON(JSONWrapper json) {
		
			json.Get<string>("dateAdded", ref dateAdded);
			
			json.Get<User>("user", ref user);
			
			json.Get<int>("rating", ref rating);
			
			json.Get<int>("id", ref id);
			
			// A ghost whose id is -1 has its date reset to "00".
			if(id == -1) {
				dateAdded = "00"; 
			}
		}
	}

	public class GhostData : IJSONEntity 
	{
		public JSONWrapper data;
		public Ghost ghost = new Ghost();
 
		public GhostData() {}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			// ghost and data become null when their keys are missing.
			this.ghost = (json.Get<Ghost>("ghost", ref ghost)) ? ghost : null;
			
			this.data = (json.Get<JSONWrapper>("data", ref data)) ? data : null;
	
		}
	}
	
	public class Progress : IJSONEntity
	{
		public int exp = 1;
		public int rank = 1;
		
		public Progress() {}
		
		public 
		ProgressGain GetLevel() {
			
			// Defaults to cubic progression; the 10 per level is used only by the linear branch.
			return GetLevel(10, ProgressGainType.CUBIC);
		}
		
		private
		int CubicLevelToExp(int level) {
	
			// Only the lower bound bites, so 0 or a negative level becomes 1.
			level = Mathf.Clamp(level, 1, level);
	
			return Mathf.FloorToInt(Mathf.Pow(level, 3));
		}
		
		private
		int CubicExpToLevel(int exp) {
		
			// Cube root rounded down: exp 30 gives 3 and exp 7 gives 1.
			return Mathf.Max(0, Mathf.FloorToInt(Mathf.Pow(exp, 1.0f/3.0f)));
		}
		
		public enum ProgressGainType {
	
			LINEAR,
			CUBIC
		}
		
		public 
		ProgressGain GetLevel(int expPerLevel, ProgressGainType type) {
			int level;
			int expToNextLevel;
	
			if(type == ProgressGainType.CUBIC) {
		
				// With exp 30: level 3, next threshold 4³ = 64, so expToNextLevel is 34, levelExp
				// 27, nextlevelExp 64 and progress 1 - 34/37 ≈ 0.08.
				level = CubicExpToLevel(exp);
	
				expToNextLevel = CubicLevelToExp(level+1) - exp;
		
				return new ProgressGain(level, expToNextLevel, exp, CubicLevelToExp(level), CubicLevelToExp(level + 1));
		
			} else {
		
				// Integer division, so expPerLevel must not be 0. With exp 25 and 10 per level
				// this gives level 3, expToNextLevel 30 - 25 = 5, levelExp 30, nextlevelExp 40 and
				// progress 1 - 5/10 = 0.5.
				level = Mathf.FloorToInt(exp / expPerLevel) + 1;
		
				expToNextLevel = (expPerLevel * level) - exp;
		
				return new ProgressGain(level, expToNextLevel, exp, expPerLevel*level, expPerLevel*(level+1));
			}
		}
		
		public struct ProgressGain 
		{		
			public int level;
			public int expToNextLevel;
			public int totalExp;
			
			public int nextlevelExp;
			public int levelExp;
			
			public float progressToNextLevel;
			
			public 
			ProgressGain(int level, int expToNextLevel, int exp, int levelExp, int nextlevelExp) {
	
				this.level = level;
				this.expToNextLevel = expToNextLevel;
				this.totalExp = exp;
				this.levelExp = levelExp;
				this.nextlevelExp = nextlevelExp;
				
				// Share of the current level's span already covered; the float casts keep the
				// division from truncating.
				this.progressToNextLevel = 1.0f - (expToNextLevel / ((float)nextlevelExp-(float)levelExp));
			}
			
			public override 
			string ToString() {
				return string.Format("[ProgressGain TotalExp:{0} Level:{1} LevelExp:{2} ExpToNextLevel:{3} ProgressToNextLevel:{4}]",
					totalExp,
					level,
					levelExp,
					expToNextLevel,
					progressToNextLevel
				);
			}
		}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			// A present exp is raised to at least 1 and a missing one resets to 1, so exp never
			// drops below 1; rank keeps its value when absent.
			this.exp = (json.Get<int>("exp", ref exp)) ? System.Math.Max(this.exp, 1) : 1;
			
			json.Get<int>("rank", ref rank);
			
		}
	}
	
	public class Project : IJSONEntity
	{
		public int id;
		public string name;
		public List<ProjectInstance> settings = new List<ProjectInstance>();
		
		public Project() {}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			this.id = (json.Get<int>("id", ref id)) ? id : -1;
			this.name = (json.Get<string>("name", ref name)) ? name : null;
			
			json.Get<ProjectInstance>("settings", ref settings);
		}
		
		public override string ToString() {
			return string.Format("[Project id:{0} name:{1} settings:{2} ]", 
				id,
				name,
				SettingsToString());
		}
		
		private string SettingsToString() {
			
			// Produces, for example, "[ProjectInstances count:2 values:[a,b] ]", joining each
			// instance's ToString with commas.
			string output = string.Format("[ProjectInstances count:{0} values:[", settings.Count);
			
			for(int i = 0; i < settings.Count; ++i) {
				
				output += ((i == 0 ? string.Empty : ",") + settings[i]);
			}
			
			output += "] ]";
			
			return output;
		}
	}
	
	public class ProjectInstance : IJSONEntity
	{
		public string edition;
		public string price;
		public string title;
		public string availableDate;
		
		public ProjectInstance() {}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			this.edition = (json.Get<string>("edition", ref edition)) ? edition : null;
			this.price = (json.Get<string>("price", ref price)) ? price : null;
			this.title = (json.Get<string>("title", ref title)) ? title : null;
			this.availableDate = (json.Get<string>("availableDate", ref availableDate)) ? availableDate : null;
			
		}
		
		public override string ToString() {
			return string.Format("[ProjectInstance edition:{0} price:{1} title:{2} availableDate:{3} ]", 
				edition,
				price,
				title,
				availableDate);
		}
	}
	
	public class PvP : IJSONEntity 
	{
		public int id = -1;
		public Ghost ghost_a = new Ghost();
		public Ghost ghost_b = new Ghost();
		
		public 
		PvP() {}
		
		public 
		void PopulateFromJSON(JSONWrapper json) {
		
			json.Get<int>("id", ref id);
			json.Get<Ghost>("ghost_a", ref ghost_a);
			json.Get<Ghost>("ghost_b", ref ghost_b);
		}
		
		public 
		Ghost myGhost {
			get {
				// Needs DallenexClientAPI to be initialised; if neither ghost belongs to the local
				// user, ghost_b counts as mine and ghost_a as theirs.
				return ghost_a.user.id == DallenexClientAPI.instance.userManager.localUser.id ? ghost_a : ghost_b;
			}
		}
		
		public 
		Ghost theirGhost {
			get {
				return ghost_a.user.id != DallenexClientAPI.instance.userManager.localUser.id ? ghost_a : ghost_b;
			}
		}
		
		public 
		bool isFirstGame {
			get {
				// An opponent ghost with id -1, the default, marks a first game.
				return theirGhost.id == -1;
			}
		}
	}
	
	public class Score : IJSONEntity
	{
		public int rank;
		public float score;
		public string dateAdded;
		public string lastUpdated;
		public User user = new User();
		
		public Score() {}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			json.Get<int>("rank", ref rank);
			
			// A missing score becomes -1 and missing dates become null; rank and user are read
			// without a fallback.
			score = (json.Get<float>("score", ref score)) ? score : -1;
			
			dateAdded = (json.Get<string>("dateAdded", ref dateAdded)) ? dateAdded : null;
			lastUpdated = (json.Get<string>("lastUpdated", ref lastUpdated)) ? lastUpdated : null;
			
			json.Get<User>("user", ref user);
		}
		
		public override string ToString() {
			
			return string.Format("[Score rank:{2} username:{0} score:{1}]", user.username, score, rank);
		}
	}
	
	public class GhostEvent<T> : IJSONEncodable, IJSONEntity
	where T : IJSONEncodable, IJSONEntity, new() {
		
		private float _time;
		private T _data;
		
		public GhostEvent() {}
		
		public GhostEvent(float time, T data) {
		
			this._time = time;
			this._data = data;
		}
		
		public float time {
			get {
				return _time;
			}
		}
		
		public T data {
			get {
				return _data;
			}
		}
		
		public string ConvertToJSON() {
			
			const string prefix = "{\"time\":";
			const string msg = ", \"data\":";
			const string suffix = "}";
			
			// InvariantCulture always writes the time with a dot, giving {"time":1.5, "data":...}
			// on any locale.
			return prefix + time.ToString(System.Globalization.CultureInfo.InvariantCulture) + msg + data.ConvertToJSON() + suffix;
		}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
			json.Get<float>("time", ref _time);
			
			this._data = new T();
			
			json.Get<T>("data", ref _data);
		}
	}
	
	public class GhostRecorder<T, U> : IJSONEncodable 
	where T : IJSONEncodable 
	where U : IJSONEncodable, IJSONEntity, new() {
		
		private List<T> events;
		private U _header;
		
		public GhostRecorder() {

			events = new List<T>();
			
			this._header = new U();
		}
		
		public U header {
			get {
				return _header;
			}
		}

		public virtual void Record(T data) {

			// Events are kept in recording order, which is the order they are serialised.
			events.Add(data);
		}
		
		public void Clear() {
			
			events.Clear();
		}
		
		public string ConvertToJSON() {
			
			string data = string.Empty;
			
			for(int i = 0; i < events.Count; ++i)
			{
				data += ((i == 0 ? string.Empty : ",") + events[i].ConvertToJSON());
			}
			
			const string prefix = "\"events\":[";
			const string middle = "],\"header\":";
			
			// Two events give "events":[e1,e2],"header":h, and none give "events":[],"header":h.
			return prefix + data + middle + header.ConvertToJSON();
		}	
	}
	
	public class SimpleGhostData : IJSONEncodable, IJSONEntity {
		
		private string _message;
		
		public SimpleGhostData() {
		}
		
		public SimpleGhostData(string message) {
		
			this._message = message;
		}
		
		public string message {
			get {
				return _message;
			}
		}
		
		public virtual string ConvertToJSON() {
			
			const string prefix = "{\"message\":\"";
			const string suffix = "\"}";
			
			// The message is placed between the quotes as is.
			return prefix + message + suffix;
		}
		
		public virtual void PopulateFromJSON(JSONWrapper json) {
			
			json.Get<string>("message", ref _message);
		}
	}
	
	public class SimpleGhostHeader : IJSONEncodable, IJSONEntity {
		
		public SimpleGhostHeader() {
		}
		
		public string ConvertToJSON() {
			
			// Adds nothing after "header": in a recorder's output.
			return string.Empty;
		}
		
		public void PopulateFromJSON(JSONWrapper json) {
			
		}
	}
	
	public class TimedGhostPlayer<T, U> 
	where T : IJSONEncodable, IJSONEntity, new() 
	where U : IJSONEncodable, IJSONEntity, new() {
			
		public delegate void onEvent(T e);
			
		private float currentTime = 0;
	
		private List<GhostEvent<T>> events;
		private U _header;

		public TimedGhostPlayer() {
			
			this.events = new List<GhostEvent<T>>();
			
			this._header = new U();
		}
		
		public event onEvent OnEvent;

		public U header {
			get {
				return _header;
			}
		}
		
		public void Load(JSONWrapper json) {
			
			// Reads the "header" and "events" keys that GhostRecorder.ConvertToJSON writes.
			json.Get<U>("header", ref _header);
			json.Get<GhostEvent<T>>("events", ref this.events);
			
		}

		public void Update(float time) {
			
			foreach(GhostEvent<T> e in events) {
				
				// Fires events in the half-open window from currentTime to currentTime plus time:
				// with currentTime 1.0 and time 0.5, an event at 1.0 fires and one at 1.5 waits
				// for the next call. Events earlier than currentTime never fire, and a time of 0
				// fires nothing.
				if(e.time >= currentTime  && (e.time < currentTime + time)) {
					
					if(OnEvent != null)
						OnEvent(e.data);
				}
			}
			
			// time is a per-call delta, accumulated here.
			currentTime += time;
		}
	}
	
	public class TimedGhostRecorder<T, U> : GhostRecorder<GhostEvent<T>, U> 
	where T : IJSONEncodable, IJSONEntity, new() 
	where U : IJSONEncodable, IJSONEntity, new() {
		
		private float startTime = 0;
		
		public 
		TimedGhostRecorder() { 
			
			
		}
		
		public 
		void Start() {
			
			Clear();
			
			// Later Record calls store Time.time minus this, so an event recorded 2.5 s after
			// Start gets time 2.5.
			startTime = UnityEngine.Time.time;
		}
		
		public
		void Record(T data) {
		
			GhostEvent<T> gEvent = new GhostEvent<T>((UnityEngine.Time.time - startTime), data);
			
			// Resolves to the base Record that takes a GhostEvent<T>, which appends the stamped
			// event.
			Record(gEvent);
		}
	}
	
		public class APIError : IJSONEntity
	{
		private int _code = -1;
		
		public int code {
			
			get {
				return _code;
			}
		}
		
		private string _description = "???";
		
		public string description {
			
			get {
				return _description;
			}
		}
		
		public APIError() {}
		
		public APIError(int code, string description) {
			
			_code = code;
			_description = description;
		}
		
		/// <summary>
		/// Reads "desc" and "code", the keys of the server's "error" object.
		/// </summary>
		public void PopulateFromJSON(JSONWrapper json) {
			
			json.Get<string>("desc", ref _description);
			json.Get<int>("code", ref _code);
			
		}
	}
	
	public abstract class RequestBase {
		
		private
		string name;
		
		public 
		RequestBase(string name) {
			
			// Sent as the "cmd" field of every request.
			this.name = name;
		}
		
		public abstract Dictionary<string, string> GetParams();
		
		public
		string GetName() {
			
			return name;
		}
	}
	
	public struct RequestState {
		
		public enum Result {
			
			ERROR,
			SUCCESS
		}
		
		public readonly float time;
		public readonly APIError error;
		
		public 
		RequestState(APIError error, float time) {
			
			this.error = error;
			this.time = time;
		}
		
		public
		RequestState.Result result {
			get {
				// Any non-null error, including one reported by the server, makes the request an
				// ERROR.
				return error != null ? RequestState.Result.ERROR : RequestState.Result.SUCCESS;
			}
		}
	}

	public sealed class AddProgressRequest : RequestBase {
		
		private int exp;
		
		public AddProgressRequest(int exp) 
		: base("user.progress.add") {
			
			this.exp = exp;
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			
			// Posted as "exp" under the command "user.progress.add".
			formVars.Add("exp", exp.ToString());
			
			return formVars;
		}
	}
	
	public class AddProgressRequestResult : IRequestResult {
		
		public AddProgressRequestResult() {
		
		}
		
		/// <summary>
		/// Nothing in the reply is read into this result.
		/// </summary>
		public void ParseJSON(JSONWrapper json) {
		
		}
	}
	
	public sealed class AdvertRequest : RequestBase {
		
		public AdvertRequest () 
		: base ("advert") {
			
			
		}
		
		public override Dictionary<string, string> GetParams() {
			
			Dictionary<string, string> formVars = new Dictionary<string, string>();
			
			// Sends only the common fields that SendRequest adds.
			return formVars;
		}
	}
	
	public class AdvertRequestResult : IRequestResult {
		
		public List<Advert> adverts = new List<Advert>();
		
		public AdvertRequestResult () {
		}
		
		public void ParseJSON(JSONWrapper json) {
			
			json.Get<Advert>("adverts", ref adverts);
		}
 	}
}
