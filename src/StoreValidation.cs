/*
 * Keeps a history of store purchases for server-side receipt validation, saved as JSON in
 * PlayerPrefs and shared through a static field. Add records a purchase and saves. Each Process
 * call sends at most one request, picking an incomplete entry whose last attempt is over 30
 * seconds old. The response handler passes the server's answer to the purchase through
 * SetReceiptValidationReponse, raises OnValidation and saves again.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StoreValidation <T> : MonoBehaviour where T : StorePurchase, new() {
	
	public event Action<T> OnValidation;
    /// <summary>
    /// The field is static in a generic class, so each purchase type T has its own history, shared
    /// by every instance for that type.
    /// </summary>
    static List<ValidationState<T>> purchaseHistory = new List<ValidationState<T>>();

    static string cache{
        get {
            // Falls back to an empty JSON object when nothing has been stored.
            return PlayerPrefs.GetString("StoreValidationCache", "{}");
        }
        set {
            PlayerPrefs.SetString("StoreValidationCache", value);
            PlayerPrefs.Save();
        }
    }

	const int ERROR_CODE_INVALID_PARAMS = 1;
	const int ERROR_CODE_INVALID_SECURITY_KEY = 104;

    const int MAX_ATTEMPTS_BEFORE_SUCCESS = 3;
    const int TIME_BETWEEN_ATTEMPTS = 30;

    const string EXTERNAL_VALIDATOR_HOST = "http://receipts.example";
    const string EXTERNAL_VALIDATOR_SECURITY_KEY = "YOUR_VALIDATOR_SECURITY_KEY";

    class ValidationState<U> : IJSONEncodable, IJSONEntity where U : StorePurchase, new() {

		public U data;
		public bool complete            = false;
		public int attempts             = 0;
		/// <summary>
		/// Starts a day in the past so a new entry passes the 30-second wait at once; the value is
		/// not saved, so reloaded entries are also eligible straight away.
		/// </summary>
		public DateTime lastAttempt     = DateTime.Now.AddDays(-1);

		public ValidationState (){
			this.data = new U();
		}

		public ValidationState (U data) {
			this.data = data;
		}
		
		public void PopulateFromJSON (JSONWrapper json) {
			json.Get<U>("data", ref data);
			json.Get("complete", ref complete);
			json.Get("attempts", ref attempts);
		}
		
		public string ConvertToJSON () {
			JSONWrapper json = new JSONWrapper();
			json.Put("data", (IJSONEncodable)data);
			json.Put("complete", complete);
			json.Put("attempts", attempts);
			return json.ToString();
		}

	}

	ValidationState<T> current;
	AuthWWW www;

	public StoreValidation () {
        ForceLoad();
	}

    public bool Exists (T purchase) {
        // Duplicates are matched by GenerateUniqueHash, which for GoogleStorePurchase is the order
        // id.
        return purchaseHistory.Find(obj => obj.data.GenerateUniqueHash() == purchase.GenerateUniqueHash()) != null;
    }

    public void Add(T purchase, bool validate) {
        // Entries that need no validation are stored already complete, so Process never sends
        // them, but Exists still finds them.
        purchaseHistory.Add (new ValidationState<T>(purchase){complete = !validate});
        ForceSave();
    }

    void RaiseValidationCompleteEvent (T data) {
		if (OnValidation != null) {
			OnValidation(data);
		}
	}

	public void Process () {

		if (current != null) {
			return;
		}

        // get validations that need verifying
        List<ValidationState<T>> validations = purchaseHistory.FindAll(obj => !obj.complete && (DateTime.Now - obj.lastAttempt).TotalSeconds > TIME_BETWEEN_ATTEMPTS);
        if (validations.Count == 0) {
            return;
        }

        // sort by most recent attempt first so that we can be certain we don't spam
        validations.Sort((x, y) => x.lastAttempt < y.lastAttempt ? 1 : -1);

        // set the current as this
        current = validations[0];
        current.lastAttempt = DateTime.Now;
        current.attempts++;

        // do server request
        www = new AuthWWW(EXTERNAL_VALIDATOR_HOST, EXTERNAL_VALIDATOR_SECURITY_KEY);
        www.form.Add("cmd", "validate");
        www.form.Add("receipt", current.data.rawReceipt);
        www.Send(HandleValidationResponse);

	}

	void HandleValidationResponse (AuthWWW.Result response) {

        // successful response
        if (response.error == null) {

            // set to completed
            CompleteCurrent(response.json, false);

        } else {

            // we have an in-game error so set as complete
            if (response.error.IsControlledError()) {

                CompleteCurrent(response.json, false);

            } else {

                // we have hit the maximum number of attempts
                if (current.attempts > MAX_ATTEMPTS_BEFORE_SUCCESS) {
                    CompleteCurrent(response.json, true);
                } else {
                    CompleteCurrent(response.json, false);
                }

            }

        }

        current = null;

        ForceSave();

	}

	void CompleteCurrent (JSONWrapper json, bool forceSuccess) {
		current.complete = true;
		// A null response body is replaced by an empty wrapper, so SetReceiptValidationReponse
		// always gets an object to read.
		current.data.SetReceiptValidationReponse(json ?? new JSONWrapper(), forceSuccess);
		RaiseValidationCompleteEvent(current.data);
	    current = null;
	}

	public void ForceLoad () {
        purchaseHistory.Clear();
        JSONWrapper list = new JSONWrapper(cache);
        list.Get<ValidationState<T>>("history", ref purchaseHistory);
	}

	public void ForceSave () {
        // Starts from the stored JSON and replaces only the history key, so any other keys in the
        // cached object are kept.
        JSONWrapper json = new JSONWrapper(cache);
        json.Put<ValidationState<T>>("history", purchaseHistory);
        cache = json.ToString();
	}

}
