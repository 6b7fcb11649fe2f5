using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Sends coin spending and purchases to Facebook app events.
/// </summary>
public class HelperFacebookTracking : Singleton<HelperFacebookTracking>
{
    /// <summary>
    /// value is the amount spent, a positive number.
    /// </summary>
    public void LogSpentCredits(int value, string type)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_type"] = type;

        FB.LogAppEvent("fb_mobile_spent_credits", value, parameters);
    }

    /// <summary>
    /// price is in hundredths of the currency unit, e.g. 199 is logged as 1.99.
    /// </summary>
    public void LogPurchase(int price, string currencyCodeISO, string productId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = productId;

        FB.LogPurchase(price * 0.01f, currencyCodeISO, parameters);
    }
}
