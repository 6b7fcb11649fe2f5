// Stand-in for the Tune (MobileAppTracking) Unity plugin: keeps what it is sent, one readable
// entry each, in log; a session entry carries the package name set at that time.
using System.Collections.Generic;
using System.Globalization;

namespace TuneSDK
{
    public static class Tune
    {
        public static readonly List<string> log = new List<string>();
        public static string packageName;

        public static void Init(string advertiserId, string conversionKey)
        {
            log.Add("init " + advertiserId + " " + conversionKey);
        }

        public static void SetPackageName(string name)
        {
            packageName = name;
        }

        public static void MeasureSession()
        {
            log.Add("session " + packageName);
        }

        public static void MeasureEvent(TuneEvent tuneEvent)
        {
            string entry = "event " + tuneEvent.name;
            if (tuneEvent.revenue.HasValue) entry += " revenue=" + Amount(tuneEvent.revenue) + " " + tuneEvent.currencyCode;
            if (tuneEvent.quantity.HasValue) entry += " quantity=" + tuneEvent.quantity;
            if (tuneEvent.contentType != null) entry += " contentType=" + tuneEvent.contentType;
            if (tuneEvent.receipt != null) entry += " receipt=" + tuneEvent.receipt + " signature=" + tuneEvent.receiptSignature;
            if (tuneEvent.eventItems != null)
            {
                foreach (TuneItem item in tuneEvent.eventItems)
                {
                    entry += " item=" + item.name + " x" + item.quantity + " @" + Amount(item.unitPrice) + " revenue=" + Amount(item.revenue);
                }
            }
            log.Add(entry);
        }

        private static string Amount(double? value)
        {
            // Log amounts use invariant culture with at most two decimals, so 3.0 gives "3" and
            // 4.99 gives "4.99", and a null amount gives an empty string; nothing is sent to the
            // Tune service.
            return value.HasValue ? value.Value.ToString("0.##", CultureInfo.InvariantCulture) : "";
        }
    }

    public struct TuneEvent
    {
        public string name;
        public double? revenue;
        public int? quantity;
        public string contentType;
        public string currencyCode;
        public string receipt;
        public string receiptSignature;
        public TuneItem[] eventItems;

        public TuneEvent(string name)
        {
            this.name = name;
        }
    }

    public struct TuneItem
    {
        public string name;
        public double? unitPrice;
        public int? quantity;
        public double? revenue;

        public TuneItem(string name)
        {
            this.name = name;
        }
    }
}
