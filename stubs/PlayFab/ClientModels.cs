// Stand-in for the PlayFab client SDK's PlayFab.ClientModels: only the models the game uses.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class CatalogItem
    {
        public string ItemId;
        public string DisplayName;
        public CatalogItemBundleInfo Bundle;
        public Dictionary<string, uint> VirtualCurrencyPrices;
    }

    public class CatalogItemBundleInfo
    {
        public Dictionary<string, uint> BundledVirtualCurrencies;
    }

    public class StoreItem
    {
        public string ItemId;
        public Dictionary<string, uint> VirtualCurrencyPrices;
    }

    public class GetStoreItemsRequest
    {
        public string CatalogVersion;
        public string StoreId;
    }

    public class GetStoreItemsResult
    {
        public List<StoreItem> Store;
    }

    /// <summary>
    /// No Keys field here, so every title data entry is asked for, while the SDK's request can
    /// limit the answer to the keys it lists.
    /// </summary>
    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    public class AddUserVirtualCurrencyRequest
    {
        public int Amount;
        public string VirtualCurrency;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public int Amount;
        public string VirtualCurrency;
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public string VirtualCurrency;
        public int Balance;
        public int BalanceChange;
    }
}
