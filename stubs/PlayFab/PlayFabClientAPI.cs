// Stand-in for the PlayFab client SDK's PlayFabClientAPI: each call is answered at once from the
// in-memory title (PlayFabTitle), or with an error while the device is offline.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            // The callback runs before this call returns and no login is asked for, while the SDK
            // needs a logged-in player and calls back later, once its web request has ended.
            if (Offline(errorCallback)) return;
            if (resultCallback != null) resultCallback(new GetTitleDataResult { Data = new Dictionary<string, string>(PlayFabTitle.titleData) });
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            List<CatalogItem> catalog;
            if (Offline(errorCallback)) return;
            // A null CatalogVersion fails here, unlike PlayFab, which then uses the title's
            // primary catalog.
            if (request.CatalogVersion == null || !PlayFabTitle.catalogs.TryGetValue(request.CatalogVersion, out catalog))
            {
                Fail(errorCallback, "Catalog not found: " + request.CatalogVersion);
            }
            else if (resultCallback != null)
            {
                resultCallback(new GetCatalogItemsResult { Catalog = new List<CatalogItem>(catalog) });
            }
        }

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            List<StoreItem> store;
            if (Offline(errorCallback)) return;
            if (request.StoreId == null || !PlayFabTitle.stores.TryGetValue(request.StoreId, out store))
            {
                Fail(errorCallback, "Store not found: " + request.StoreId);
            }
            else if (resultCallback != null)
            {
                resultCallback(new GetStoreItemsResult { Store = new List<StoreItem>(store) });
            }
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            ModifyVirtualCurrency(request.VirtualCurrency, request.Amount, resultCallback, errorCallback);
        }

        // As on PlayFab, a subtraction may take the balance below zero.
        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            ModifyVirtualCurrency(request.VirtualCurrency, -request.Amount, resultCallback, errorCallback);
        }

        private static void ModifyVirtualCurrency(string currency, int change, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (Offline(errorCallback)) return;
            if (currency == null || !PlayFabTitle.virtualCurrency.ContainsKey(currency))
            {
                Fail(errorCallback, "Invalid virtual currency: " + currency);
                return;
            }
            PlayFabTitle.virtualCurrency[currency] += change;
            if (resultCallback != null)
            {
                resultCallback(new ModifyUserVirtualCurrencyResult { VirtualCurrency = currency, Balance = PlayFabTitle.virtualCurrency[currency], BalanceChange = change });
            }
        }

        private static bool Offline(Action<PlayFabError> errorCallback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable) return false;
            Fail(errorCallback, "Cannot reach the PlayFab server: no internet connection");
            return true;
        }

        private static void Fail(Action<PlayFabError> errorCallback, string message)
        {
            if (errorCallback != null) errorCallback(new PlayFabError { ErrorMessage = message });
        }
    }
}
