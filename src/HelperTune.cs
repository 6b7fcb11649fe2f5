using UnityEngine;

using TuneSDK;

/// <summary>
/// Reports sessions, logins, purchases, shop visits and spent credits to Tune; every measure call
/// is wrapped so a failing SDK call only logs an error.
/// </summary>
public class HelperTune : MonoBehaviour {
    public static string appID = "YOUR_TUNE_APP_ID";
	public static string advertiserID = "YOUR_TUNE_ADVERTISER_ID";
	public static string convertionKey = "YOUR_TUNE_CONVERSION_KEY";
    public static string packageName = "com.example.tanoojump";
	
	/// <summary>
	/// Init must run before any measure call, so session and login events are only sent after it.
	/// </summary>
	private void Awake() {
        // Init on Android and iOS
        Tune.Init(advertiserID, convertionKey);

        // Set before the first session is measured, so that session carries the package name.
        Tune.SetPackageName(packageName);

        try {
            // Measure a session on Android
            Tune.MeasureSession();
        }
        catch {
            Debug.LogError("HelperTune MesureSession()");
        }
        
        // Measure a login event
        TuneEvent loginEvent = new TuneEvent("LOGIN");

        try {
            Tune.MeasureEvent(loginEvent);
        }
        catch {
            Debug.LogError("HelperTune Awake::MesureEvent()");
        }
    }
	
	/// <summary>
	/// Only the resume case (pauseStatus false) counts as a new session; going to background sends
	/// nothing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
        // Check to see if the app is opening from the background
        if (pauseStatus == false) {
            try {
                // Measure the session again on Android
                Tune.MeasureSession();
            }
            catch {
                Debug.LogError("HelperTune OnApplicationPause::MesureSession()"); 
            }
        }
    }
    
    /// <summary>
    /// price is in hundredths of the currency unit, e.g. 199 becomes 1.99 for unitPrice, item
    /// revenue and event revenue.
    /// </summary>
    public static void CompletePurchaseEvent(int price, string currencyCodeISO, string productID, string receipt, string signature) {
        // Set the event items
        TuneItem[] eventItems = { new TuneItem(productID) {
            // Integer times float gives a float, so 199 * 0.01f is about 1.99 with float rounding.
            unitPrice = price * 0.01f,
            quantity = 1,
            revenue = price * 0.01f * 1 // unitPrice * quantity
                
        }};

        // Set up event parameters
        TuneEvent purchaseEvent = new TuneEvent("PURCHASE");
        purchaseEvent.eventItems = eventItems;
        purchaseEvent.receipt = receipt;
        purchaseEvent.receiptSignature = signature;
        purchaseEvent.revenue = price * 0.01f;
        purchaseEvent.currencyCode = currencyCodeISO;

        try {
            // Measure the event on Android
            Tune.MeasureEvent(purchaseEvent);
        }
        catch {
            Debug.LogError("HelperTune CompletePurchaseEvent::MesureEvent()"); 
        }
    }

    public static void OpenShop() {
        // Logs in Tune that a user has opened the shop
        TuneEvent openShopEvent = new TuneEvent("OPEN_SHOP");
        
        try {
            // Measure the event on Android
            Tune.MeasureEvent(openShopEvent);
        }
        catch {
            Debug.LogError("HelperTune OpenShop::MesureEvent()"); 
        }
    }
    
    public static void SpentCredits(int quantity, string type) {
        TuneEvent spentCreditsEvent = new TuneEvent("SPENT_CREDITS");
        spentCreditsEvent.quantity = quantity;
        spentCreditsEvent.contentType = type;

        try {
            // Measure the event on Android
            Tune.MeasureEvent(spentCreditsEvent);
        }
        catch {
            Debug.LogError("HelperTune SpentCredits::MesureEvent()"); 
        }
    }
}
