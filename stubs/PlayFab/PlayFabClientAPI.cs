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
        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            List<StoreItem> store;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Fail(errorCallback, "Cannot reach the PlayFab server: no internet connection");
            }
            else if (request.StoreId == null || !PlayFabTitle.stores.TryGetValue(request.StoreId, out store))
            {
                Fail(errorCallback, "Store not found: " + request.StoreId);
            }
            else if (resultCallback != null)
            {
                resultCallback(new GetStoreItemsResult { Store = new List<StoreItem>(store) });
            }
        }

        private static void Fail(Action<PlayFabError> errorCallback, string message)
        {
            if (errorCallback != null) errorCallback(new PlayFabError { ErrorMessage = message });
        }
    }
}
