/*
 * Base class for the store. The static constructor creates a single instance as a
 * StoreManagerGoogle component on a new GameObject; it holds the product list given to Init and
 * reports results through static events that subclasses raise. The purchase and restore methods
 * here do nothing or return false, leaving the work to subclasses. Subclasses also get
 * HandleNewSession on Start and on each SessionHandler new-session event. Two static properties
 * report whether external receipt validation and local duplicate checks are on.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class StoreManager : StaticScript {

    // check https://developer.android.com/google/play/billing/billing_reference.html for error codes
    public static event Action<StorePurchase> OnPurchaseSuccess;
	public static event Action<StorePurchase, string> OnPurchaseFailed;
	public static event Action OnRestorePurchasesSuccess;
	public static event Action OnRestorePurchasesFailed;
    public static event Action<List<StoreProduct>> OnProductsUpdated;

    protected List<StoreProduct> products;

    public static readonly StoreManager instance;

    /// <summary>
    /// When this is set, both validation properties report false whatever the game settings say.
    /// </summary>
    public static bool forceDisableValidation = false;

    public static bool useExternalReceiptValidation{
        get { return forceDisableValidation ? false : (bool)GameSettings.instance.definition.usePurchaseValidationExternal; }
    }

    public static bool useLocalDuplicateValidation{
        get { return forceDisableValidation ? false : (bool)GameSettings.instance.definition.usePurchaseValidationLocalDuplication; }
    }

    static StoreManager () {
		// This runs once on first use of the type, so reading StoreManager.instance is what
		// creates the store object.
		instance = new GameObject("StoreManager").AddComponent<StoreManagerGoogle>();
	}

	public virtual void Init (List<StoreProduct> products) {
		this.products = products;
	}

	protected override void Awake () {
		base.Awake();
        gameObject.name = GetType().Name;
	}

    protected virtual void Start () {
        HandleNewSession();
	}

	protected virtual void OnEnable () {
		SessionHandler.onNewSession += HandleNewSession;
	}
	
	protected virtual void OnDisable () {
		SessionHandler.onNewSession -= HandleNewSession;
	}

	protected virtual void HandleNewSession () {
        
	}

	public virtual bool CanMakePurchases () {
		return false;
	}

	public virtual bool MakePurchase (string id) {
		var product = GetProduct(id);
		// An id that is not in the product list fails without reaching the product overload.
		return product == null ? false : MakePurchase(product);
	}

	public virtual bool MakePurchase (StoreProduct product) {
		return false;
	}

	public virtual bool CanRestorePurchases () {
		return false;
	}

	public virtual void RestorePurchases () {

	}

	protected void RaiseUpdateEvent () {
		if (OnProductsUpdated != null) {
			OnProductsUpdated(products);
		}
	}

	protected void RaisePurchaseSuccessEvent (StorePurchase purchase) {
		if (OnPurchaseSuccess != null) {
			OnPurchaseSuccess(purchase);
		}
	}

	protected void RaisePurchaseFailedEvent (StorePurchase purchase, string reason) {
		if (OnPurchaseFailed != null) {
			OnPurchaseFailed(purchase, reason);
		}
	}

	protected void RaiseRestorePurchasesSuccessEvent () {
		if (OnRestorePurchasesSuccess != null) {
			OnRestorePurchasesSuccess();
		}
	}
	
	protected void RaiseRestorePurchasesFailedEvent () {
		if (OnRestorePurchasesFailed != null) {
			OnRestorePurchasesFailed();
		}
	}

	public StoreProduct GetProduct (string id) {
		// Returns null when no product has the id; Init must have supplied the list before this is
		// called.
		return products.Find(product => product.id == id);
	}

	public string [] GetProductIds () {
		string [] list = new string[products.Count]; int i = 0;
		foreach (StoreProduct product in products) {
			list[i++] = product.id;
		}
		return list;
	}

}
