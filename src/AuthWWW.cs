/*
 * Posts a form to a URL with an auth key added, and turns the reply into a Result of parsed JSON
 * and an optional error. Send starts the request and a coroutine hosted on one shared object made
 * by the static constructor. The coroutine polls each frame until the request finishes, then
 * classifies the outcome and invokes the callback once.
 */
using System;
using UnityEngine;
using System.Collections;

public class AuthWWW
{
    public class Result{
        public readonly JSONWrapper json;
        public readonly ErrorResponse error;
        public Result(JSONWrapper json, ErrorResponse error){
            this.json = json;
            this.error = error;
        }

        public override string ToString()
        {
            return string.Format("[Result json:{0} error:{1}]", json, error);
        }
    }

    public readonly AuthWWWForm form;
    public readonly string url;
    public readonly string key;
    public readonly string signatureKey;
    private Result result;
    
    /// <summary>
    /// With no key and no signature key, replies are not signature-checked.
    /// </summary>
    public AuthWWW(string url):this(url, string.Empty)
    {

    }
    
    public AuthWWW(string url, string key):this(url, key, null)
    {
    }
    private readonly WWWForm _form = new WWWForm();
    public AuthWWW(string url, string key, string signatureKey)
    { 
        this.url = url;
        this.key = key;
        this.signatureKey = signatureKey;
        form = new AuthWWWForm(_form);
    }

    public class ErrorResponse : IJSONEncodable, IJSONEntity
    {
        public string desc;
        public int code;
        /// <summary>
        /// True for any code other than the connection code 900 and the server code 500; for
        /// example, code 42 counts as controlled.
        /// </summary>
        public bool IsControlledError(){
            return code != AuthWWW.connectionError.code && code != AuthWWW.serverError.code;
        }

        public bool IsConnectionError(){
            return code == AuthWWW.connectionError.code;
        }

        public void PopulateFromJSON(JSONWrapper json)
        {
            json.Get("desc", ref desc);
            json.Get("code", ref code);
        }

        public override string ToString()
        {
            return string.Format("[ErrorResponse code:{0} desc:{1}]", code, desc);
        }

        public string ConvertToJSON()
        {
            JSONWrapper result = new JSONWrapper();
            result.Put("desc", desc);
            result.Put("code", code);
            return result.ConvertToJSON();
        }
    }

    public readonly static AuthWWW.ErrorResponse connectionError = new ErrorResponse(){ code = 900, desc = "No internet connection" };
    public readonly static AuthWWW.ErrorResponse serverError = new ErrorResponse(){ code = 500, desc = "Server error" };
    
    /// <summary>
    /// Shared by all instances as the coroutine host.
    /// </summary>
    private static MonoBehaviour io;
    
    static AuthWWW(){
        io = new GameObject("AuthWWIO").AddComponent<StaticScript>();
    }
    private HTTP.Request request;
    
    public void Send(Action<Result> onComplete)
    {
        // Fields added through form before Send are posted along with the key.
        form.AddAuthKey (key);
        result = null;
        SendThreaded ();
        io.StartCoroutine (WaitForThreadResult (onComplete));
    }

    private void SendThreaded ()
    {
        request = new HTTP.Request("POST", url, _form.data);
        request.maximumRetryCount = 2;
        request.useCache = false;
        request.SetHeader ("Content-type", "application/x-www-form-urlencoded");
        request.Send ();
    }
    
    private IEnumerator WaitForThreadResult (Action<Result> onComplete)
    {
        while(true){
            // Completion is read under a lock on the request object.
            lock (request) {
                if (request.isDone) {
                    if (request.response == null) {
                        // No response at all is reported as connectionError with null JSON.
                        result = new Result (null, connectionError);
                    } else if (request.response.status >= 500 || request.response.status >= 400) {
                    // Any status of 400 or above becomes serverError with null JSON, so 404 and
                    // 503 are treated alike.
                    result = new Result (null, serverError);
                    } else {
                        JSONWrapper json = new JSONWrapper (request.response.Text.Trim ());
                        ErrorResponse error = new ErrorResponse ();
                        if (json.IsValid ()) {
                            // With a signature key, the payload is accepted only if its signature
                            // checks out. A bad signature puts serverError into the outer JSON and
                            // reports it as the error.
                            if(signatureKey != null){
                                SignedJSON<JSONWrapper> signedJSON = new SignedJSON<JSONWrapper>(new JSONWrapper());
                                signedJSON.PopulateFromJSON(json);

                                if(signedJSON.IsSignatureValid(signatureKey)){
                                    json = signedJSON.signedData;
                                    if(!json.Get("error", ref error)){
                                        // A reply without an "error" key counts as success, so
                                        // error is null.
                                        error = null;
                                    }
                                }else{
                                    json.Put("error", serverError);
                                    error = serverError;
                                }
                            }else{
                                if(!json.Get("error", ref error)){
                                    error = null;
                                }
                            }
                        } else {
                            // Unparseable text still returns its wrapper, alongside serverError.
                            error = serverError;
                        }
                        result = new Result (json, error);
                    }
                }
            }
            // Until the request finishes, result stays null and the loop waits another frame.
            if(result == null){
                yield return new WaitForEndOfFrame ();
            }else{
                break;
            }
        }
        if(onComplete != null){
            // Called on the main thread from the coroutine; json may be null.
            onComplete(result);
        }
    }
}
