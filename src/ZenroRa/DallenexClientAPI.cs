/*
 * Singleton client for the remote game service: Init creates the instance, and every call goes
 * through HandleRequest, which runs SendRequest as a coroutine on a hidden DallenexClient object.
 * SendRequest posts the request's parameters together with the client's identity and a request
 * counter, validates the JSON reply and parses it into the result type. Replies carrying a session
 * update the session key and local user and raise the login-state and progress events. The counter
 * is bumped on every login-state change, so replies to requests sent before a change are rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZenroRa
{
	
	public class DallenexClientAPI
	{
	
		public enum LoginChangeState
		{
			LOGGED_IN,
			LOGGED_OUT,
			REGISTERED
		}
		
		public enum LoginType
		{
			LOGIN,
			REGISTER
		}
		
		/// <summary>
		/// Callback for every request; the result is always a new U, filled only when the reply is
		/// valid, and state.error is null on success.
		/// </summary>
		public delegate void onRequestComplete<T, U>(T request, U result, RequestState state) where T : RequestBase where U : IRequestResult, new();
        public delegate void onUserLoginStateChange(LoginChangeState change, User user);
		public delegate void onUserLoginEvent(LoginType type, User user);
		public delegate void onClientInit();
		public delegate void onProgressGain();
		
		public static event onUserLoginStateChange OnUserLoginStateChange;
		public static event onUserLoginEvent OnUserLoginEvent;
		public static event onClientInit OnClientInit;
		public static event onProgressGain OnProgressGain;
		
		private const string apiLocation = "https://api.gameservice.example";
		
		public int projectID = -1;
		public int editionID = -1;
		public string projectKey = string.Empty;
		
		/// <summary>
		/// Sent as "v" with each request and used when a reply has no "apiVersion".
		/// </summary>
		public readonly Version clientApiVersion = "1.0.0";
		public Version serverApiVersion = "1.0.0";
		
		/// <summary>
		/// Host object used here only to run request coroutines.
		/// </summary>
		public readonly MonoBehaviour dallenexIO;
		
	    private DataBox dataBox;
		
		public readonly ClientDetails details;
		public readonly UserManager userManager;
		
		/// <summary>
		/// Echoed back by the server and incremented only in OnStateChange.
		/// </summary>
		private int requestID;
	    
	    private static DallenexClientAPI _instance = null;
	    public static DallenexClientAPI instance
	    {
	        get
	        { 
	            return _instance;
	        }
	    }
	   
		public static bool Init(int projectID, int editionID, string projectKey) 
		{
		
			return Init(projectID, editionID, projectKey, new UserProvider());
		}
	   
		public static bool Init(int projectID, int editionID, string projectKey, IUserProvider userProvider) 
		{
	    
			// A second Init leaves the first instance and its settings untouched and returns
			// false.
			if(instance != null)
				return false;
			
			_instance = new DallenexClientAPI(userProvider);
			
			instance.projectID = projectID;
			instance.editionID = editionID;
			instance.projectKey = projectKey;
			
			if(instance.isOnline)
			{
				// OnClientInit fires when the ping finishes, whatever its outcome, or at once when
				// offline.
				instance.HandleRequest<PingRequest, PingRequestResult>(new PingRequest(), (request, result, state) => {
					
					instance.RaiseInitEvent();
				});
			}
			else
			{
				instance.RaiseInitEvent();
			}
			
			return true;
		}
		
		public bool isLoggedIn
		{
			get
			{
				return userManager.localUser.id != -1;
			}
		}
		
		public bool isOnline
		{
			get
			{
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}
		
		public
		DallenexClientAPI() : this(new UserProvider()) {
		}
		
		public 
		DallenexClientAPI(IUserProvider userProvider) {

			details = new ClientDetails();
			userManager = new UserManager(userProvider);
			
			dallenexIO = new GameObject().AddComponent<DallenexClient>();
			
			dataBox = new DataBox(
				"YOUR_DATABOX_KEY",
				"YOUR_DATABOX_SECRET"
			);
		}
		
		private void RaiseInitEvent() {
			
			if(OnClientInit != null)
			 	OnClientInit();			
		}
	    
		public void Login(string username, string auth, onRequestComplete<LoginRequest, LoginRequestResult> onComplete) {
				
			// LOGGED_IN is not raised here; PreprocessResult raises it when the reply's session
			// brings a signed-in user. OnUserLoginEvent fires before the caller's callback.
			HandleRequest<LoginRequest, LoginRequestResult> (new LoginRequest (username, auth), (request, result, state) => {
			
				if (state.result == RequestState.Result.SUCCESS && OnUserLoginEvent != null) {
					OnUserLoginEvent (LoginType.LOGIN, userManager.localUser);
				}
				
				if (onComplete != null) {
					onComplete (request, result, state);
				}
			});
		}
		
		public void Logout() {
		
			// User and session key are cleared before LOGGED_OUT is raised, so listeners already
			// see the signed-out user.
			userManager.ClearUser();
			
			details.sessionKey = string.Empty;
			
			OnStateChange(LoginChangeState.LOGGED_OUT);
		}
		
		public void Register(string username, string password, string email, bool optIn, int age, onRequestComplete<RegisterRequest, RegisterRequestResult> onComplete) {
			
			HandleRequest<RegisterRequest, RegisterRequestResult> (new RegisterRequest (username, password, email, optIn, age), (request, result, state) => {
			
				if (state.result == RequestState.Result.SUCCESS && OnUserLoginEvent != null) {
					OnUserLoginEvent (LoginType.REGISTER, userManager.localUser);
				}
				
				// REGISTERED is raised after OnUserLoginEvent and before the caller's callback,
				// and it also bumps requestID.
				if (state.result == RequestState.Result.SUCCESS)
					OnStateChange(LoginChangeState.REGISTERED);
				
				if (onComplete != null) {
					onComplete (request, result, state);
				}
			});
		}
		
		public void OnNewSession()
		{
			HandleRequest<PingRequest, PingRequestResult> (new PingRequest (), (request, result, state) => {
				
			});
		
			// Runs right after the ping is started, not when its reply arrives.
			PlayerPrefs.Save();
		}
		
		public void HandleRequest<T, U>(T request, onRequestComplete<T, U> onComplete) where T : RequestBase where U : IRequestResult, new()
		{
			// Returns at once; onComplete is invoked later from the coroutine.
			dallenexIO.StartCoroutine(SendRequest(request, onComplete));
		}
		
		private IEnumerator SendRequest<T, U>(T request, onRequestComplete<T, U> onComplete) where T : RequestBase where U : IRequestResult, new() {	
		
			// Remains the error when the HTTP request itself fails, since only the JSON branches
			// replace it.
			APIError error = new APIError(-1, "API FAIL");
			float requestTime = 0;
			
			U result = new U();
			 
			WWWForm form = new WWWForm();
			AuthWWWForm authForm = new AuthWWWForm(form);

			// Offline requests are never sent, but the callback still runs with error code -100.
			if(isOnline == false) {
			
				error = new APIError(-100, "No network connection");
			} else {
			
				Dictionary<string, string> requestParams = request.GetParams();
				
				foreach(KeyValuePair<string, string> entry in requestParams)
				{
			 		authForm.Add(entry.Key, entry.Value);
				}
				
				authForm.Add("guid", details.guid);
				authForm.Add("session", details.sessionKey);
				authForm.Add("project",  projectID.ToString());
				authForm.Add("edition",  editionID.ToString());
				authForm.Add("v", clientApiVersion.ToString());
				// requestID is read here and compared again after the reply arrives; if a login
				// change bumps it from 4 to 5 in between, the reply echoing 4 fails with "Request
				// did not match session".
				authForm.Add("requestID", requestID.ToString());
				authForm.Add("cmd", request.GetName());
				
				authForm.AddAuthKey(projectKey);
				
				WWW www = new WWW(apiLocation, form);
				
				yield return www;
				 
				bool success = (www.error == null || www.error.Length == 0);
				
				if(success) 
				{
					JSONWrapper json = new JSONWrapper(www.text);
					// The server's "time" is kept even when the reply carries an error, and is
					// passed on in RequestState.
					json.Get<float>("time", ref requestTime);
					
					success = json.IsValid();
					
					if(success)
					{
						error = ValidateJSON(json);
						
						// Session and user data are applied whenever the echoed id matches, even
						// if the reply also carries an error object.
						if(json.GetInt("requestID", -1) == requestID)
							PreprocessResult(json);
						
						if(error == null)
						{
							result.ParseJSON(json);
						}
						else
						{
							success = false;
						}
					} 
					else 
					{
						error = new APIError(-1, "JSON Decode error");
					}
				}
			}
			
			RequestState state = new RequestState(error, requestTime);
			
			if(state.result == RequestState.Result.ERROR) {
				
				JSONWrapper dbJSON = new JSONWrapper();
				
				dbJSON.Put("username", userManager.localUser.username);
				dbJSON.Put("errorCode", error.code);
				dbJSON.Put("errorInfo", error.description);
				dbJSON.Put("auth", authForm.ConvertToJSON());
			}
			
			// Runs for every outcome, including offline and HTTP failure.
			if(onComplete != null)
				onComplete(request, result, state);
			
		}
		
		private void OnStateChange(LoginChangeState state) {
			
			// Any request still in flight now fails validation, because its echoed id no longer
			// matches.
			requestID++;
			
			if(state == LoginChangeState.LOGGED_OUT) {
				
				FacebookWrapper.Logout();
			}
				
			if(OnUserLoginStateChange != null) {
				OnUserLoginStateChange(state, userManager.localUser);
			}
		}
		
		private void PreprocessResult(JSONWrapper result) {
	
			serverApiVersion = result.GetString("apiVersion", clientApiVersion);
			
			JSONWrapper session = null;
			
			// Login status, user id and exp are captured before the reply is applied so the
			// changes can be compared afterwards.
			bool isLoggedInPreUpdate = isLoggedIn;
			int pre_userID = userManager.localUser.id;
			int pre_exp = userManager.localUser.progress.exp;
			
			if(result.Get("session", ref session)) {
			
				// Starts from the stored key, so a session without "sessionKey" keeps the current
				// one.
				string sessionKey = details.sessionKey;
				
				session.Get<string>("sessionKey", ref sessionKey);
				
				details.sessionKey = sessionKey;
				
				JSONWrapper userJSON = new JSONWrapper();
				
				if(session.Get<JSONWrapper>("user", ref userJSON)) 
				{
					userManager.localUser.PopulateFromJSON(userJSON);
					
					details.lastKnownUsername = userManager.localUser.username;
					
					// OnProgressGain fires only when exp rises; equal or lower exp stays silent.
					if(userManager.localUser.progress.exp > pre_exp) {
						
						if(OnProgressGain != null) {
							OnProgressGain();
						}
					}
				}
			}
			
			// Losing the login raises LOGGED_OUT, gaining it raises LOGGED_IN, and switching from
			// one signed-in id to another also raises LOGGED_IN; each bumps requestID.
			if(isLoggedInPreUpdate && !isLoggedIn) {
				
				OnStateChange(LoginChangeState.LOGGED_OUT);
				
			} else if(!isLoggedInPreUpdate && isLoggedIn) {
				
				OnStateChange(LoginChangeState.LOGGED_IN);
				
			} else if(pre_userID != userManager.localUser.id) {
				
				OnStateChange(LoginChangeState.LOGGED_IN);
			}
			
		}
		
		private APIError ValidateJSON(JSONWrapper json) {
			
			APIError error = new APIError();
			
			// A server "error" object takes precedence over the request id check.
			if(json.Get<APIError>("error", ref error)) {
				
				return error;
			}
			
			// A reply without "requestID" reads as -1, which never matches the counter while it is
			// zero or above.
			int echoRequestID = json.GetInt("requestID", -1);
			
			if(echoRequestID != requestID) {
				return new APIError(-1, "Request did not match session");
			}
			
			return null;
		}
	
	}

}
