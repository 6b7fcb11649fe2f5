// Stand-in for Prime31's Google IAB plugin (GoogleIAB): a billing service that knows no products
// and answers every purchase unpaid (purchaseFailedEvent, user cancelled). Only a test may set
// testAnswersPaid, and then purchases answer paid (purchaseSucceededEvent). Answers come at once,
// through GoogleIABManager's events.
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIAB
    {
        public static bool testAnswersPaid;

        private static int _orders;

        public static void init(string publicKey)
        {
        }

        public static void queryInventory(string[] skus)
        {
            GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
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
