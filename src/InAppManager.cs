using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

//InApp Purchase Manager
public class InAppManager : MonoBehaviour, IStoreListener {
	/// <summary>
	/// Static so that a later duplicate object, which Start would also run on, sees the store as
	/// already initialized and does not start it again.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	public static InAppManager instance;
	
	void Awake () {
		DontDestroyOnLoad (gameObject);
		// DontDestroyOnLoad runs before the duplicate check, so a duplicate is marked persistent
		// and then destroyed at once.
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
			return;
		}
		
		if (!instance) {
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start() {
		if (m_StoreController == null) {
			InitializePurchasing();
		}
	}

	#region " In APP "
	
	
	//Product IDs for your apps
	//Update it everytime you add a new product in Unity -> Window -> Services -> InApp Purchsing -> Features
	public static string kProductIDConsumable_15000_Coins = "iap_15000_coins";
	public static string kProductIDConsumable_45000_Coins = "iap_45000_coins";
	public static string kProductIDConsumable_95000_Coins = "iap_95000_coins";
	public static string kProductIDNonConsumable = "nonconsumable";

	public static string kProductIDSubscription = "subscription";
	
	//Google Play Console
	private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original";
	private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";
	
	/// <summary>
	/// Registers the three coin packs only; the non-consumable and subscription IDs are never added
	/// to the builder, so buying them finds no product and only logs a failure.
	/// </summary>
	public void InitializePurchasing() {
		if (IsInitialized()) {
			return;
		}
		
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		builder.AddProduct(kProductIDConsumable_15000_Coins, ProductType.Consumable);
		builder.AddProduct(kProductIDConsumable_45000_Coins, ProductType.Consumable);
		builder.AddProduct(kProductIDConsumable_95000_Coins, ProductType.Consumable);
		
		UnityPurchasing.Initialize(this, builder);
	}
	
	/// <summary>
	/// Both references are set together in OnInitialized, so either being null means the store is
	/// not ready yet.
	/// </summary>
	private bool IsInitialized() {
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Only the exact amounts 15000, 45000 and 95000 start a purchase; any other value does
	/// nothing, with no log.
	/// </summary>
	public void BuyConsumable( int coins) {

		if(coins == 15000) {
		    BuyProductID(kProductIDConsumable_15000_Coins);
		} else if (coins == 45000) {
			BuyProductID(kProductIDConsumable_45000_Coins);
		} else if (coins == 95000) {
			BuyProductID(kProductIDConsumable_95000_Coins);
		}
		
	}		                         
	
	public void BuyNonConsumable() {
		BuyProductID(kProductIDNonConsumable);
	}
	
	public void BuySubscription() {
		BuyProductID(kProductIDSubscription);
	}
	
	/// <summary>
	/// Every failure here is only logged; the caller gets no result back, and the outcome of a
	/// started purchase arrives later in ProcessPurchase or OnPurchaseFailed.
	/// </summary>
	private void BuyProductID(string productId) {
		// If Purchasing has been initialized ...
		if (IsInitialized()) {
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase) {
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else {
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else {
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	
	/// <summary>
	/// Restore is only attempted on Apple platforms; everywhere else it just logs, and restored
	/// items come back through ProcessPurchase.
	/// </summary>
	public void RestorePurchases() {
		// If Purchasing has not yet been set up ...
		if (!IsInitialized()) {
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		   Application.platform == RuntimePlatform.OSXPlayer) {
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");
			
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else {
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	
	
	//  
	// --- IStoreListener
	//
	
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}
	
	
	/// <summary>
	/// Failure is only logged, so m_StoreController stays null and every later buy or restore logs
	/// "Not initialized".
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error) {
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	
	/// <summary>
	/// Each coin pack adds its coins to the user and saves them; the other known IDs are only
	/// logged. Returning Complete for every
	/// product, unknown ones included, tells the store that the purchase has been fully handled and
	/// need not be reported again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_15000_Coins, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GAME.instance.user.coins += 15000;
			GAME.instance.SaveUser();
		}
		// A consumable product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_45000_Coins, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GAME.instance.user.coins += 45000;
			GAME.instance.SaveUser();
		}
		// A consumable product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_95000_Coins, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GAME.instance.user.coins += 95000;
			GAME.instance.SaveUser();
		}
		// Or ... a non-consumable product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... a subscription product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... an unknown product has been purchased by this user.
		else {
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}
	
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	#endregion
}
