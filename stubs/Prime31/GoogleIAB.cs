// Stand-in for Prime31's Google IAB plugin (GoogleIAB): a billing service that knows the game's
// products and their prices (plain data the host or a test may change) and answers every purchase
// unpaid (purchaseFailedEvent, user cancelled). Only a test may set testAnswersPaid, and then
// purchases answer paid (purchaseSucceededEvent). Answers come at once, through GoogleIABManager's
// events.
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIAB
    {
        public static bool testAnswersPaid;

        private static int _orders;

        // The products sold, by id, with their price in millionths of a euro.
        public static readonly Dictionary<string, long> prices = new Dictionary<string, long>
        {
            { "com.privavel.tanoo.coinspack1full", 1990000 },
            { "com.privavel.tanoo.coinspack2full", 4990000 },
            { "com.privavel.tanoo.coinspack3full", 9990000 },
            { "com.privavel.tanoo.coinsdoubler", 2990000 },
            { "com.privavel.tanoo.starterpack1", 3990000 }
        };

        public static void init(string publicKey)
        {
        }

        public static void queryInventory(string[] skus)
        {
            var known = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
            {
                long micros;
                if (!prices.TryGetValue(sku, out micros)) continue;
                // As a French Play store shows it: "1,99", a no-break space, then the currency sign.
                string price = micros / 1000000 + "," + (micros / 10000 % 100).ToString("00") + "\u00A0€";
                known.Add(new GoogleSkuInfo { productId = sku, price = price, priceAmountMicros = micros, priceCurrencyCode = "EUR" });
            }
            GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), known);
        }

        public static void purchaseProduct(string sku)
        {
            if (!testAnswersPaid)
            {
                GoogleIABManager.RaisePurchaseFailed("User canceled", 1);
                return;
            }
            _orders++;
            var purchase = new GooglePurchase
            {
                productId = sku,
                orderId = "GPA.TEST-" + _orders,
                purchaseToken = "token-" + _orders,
                signature = "signature-" + _orders
            };
            purchase.originalJson = "{\"orderId\":\"" + purchase.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"" + purchase.purchaseToken + "\"}";
            GoogleIABManager.RaisePurchaseSucceeded(purchase);
        }
    }
}
