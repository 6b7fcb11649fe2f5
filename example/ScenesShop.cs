/*
 * Builds the shop in code on the menu's three shop pages: index 0 holds skins, 1 upgrades and 2
 * coins, with the free-coins panel nested inside the coins page. BuildShop first prepares the
 * loader's no-internet pop-up, which the free-coins page needs. It then fills the coins page,
 * links the skins and upgrades controllers to their tile and row prefabs, and adds the store's
 * coins animation. There is one coin pack button for each entry in _packIds, matched by index to
 * its PurchaseData, so both lists must keep the same length and order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part for the shop: the coins page (coin packs and free coins), the skin tiles, the
/// upgrade rows, the no-internet pop-up and the store's coins animation.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Store ids of the coin packs, in the same order as the pack buttons and the PurchaseData
    /// entries that CoinsPage creates.
    /// </summary>
    private static readonly string[] _packIds =
    {
        "com.privavel.tanoo.coinspack1full",
        "com.privavel.tanoo.coinspack2full",
        "com.privavel.tanoo.coinspack3full",
        "com.privavel.tanoo.coinsdoubler"
    };

    private static void BuildShop(MenuController menu, GameLoader loader, StoreItemsManager store)
    {
        // This is the loader's existing pop-up object, given its components here and shared with
        // the free-coins page.
        GameObject noInternet = PopupNoInternet(loader.noInternetPopup);

        CoinsPage(menu.shopPages[2]);
        // The free-coins panel is a child of the coins page, so both show on the same shop page.
        FreeCoinsPage(Build.Panel("shop_free_coins", menu.shopPages[2]), noInternet);

        // The skins page must already carry ShopCustomizationController, since it is fetched
        // rather than added as the upgrades one is. Otherwise skins is null and the next line
        // throws.
        ShopCustomizationController skins = menu.shopPages[0].GetComponent<ShopCustomizationController>();
        skins.container = skins.gameObject;
        skins.prefab = SkinTile();
        // Passing true also finds a PopupNoCoin that is inactive. If there is none under the menu,
        // reading .gameObject throws.
        skins.popupNoCoin = menu.GetComponentInChildren<PopupNoCoin>(true).gameObject;
        skins.starterPack = store.starterpackManager.gameObject;

        ShopUpgradesController upgrades = menu.shopPages[1].AddComponent<ShopUpgradesController>();
        upgrades.container = upgrades.gameObject;
        upgrades.prefab = UpgradeRow();

        // AnimWinCoinsController is added to the same object as this Animator, so it receives the
        // WinCoin clip's EndAnimation event.
        store.animCoins = Build.Add<Animator>("store_win_coins", store.gameObject, false).gameObject;
        store.animCoins.GetComponent<Animator>().AddEvent("WinCoin", "EndAnimation", 2f);
        store.animCoins.AddComponent<AnimWinCoinsController>();
        store.soundCollectCoins = new AudioClip { name = "collect_coins" };
    }

    /// <summary>The coin packs, in the order of the PlayFab store; the data each shows before the store answers.</summary>
    private static void CoinsPage(GameObject page)
    {
        ShopCoinsController shop = page.AddComponent<ShopCoinsController>();
        // Entry i goes with _packIds[i]. For example, entry 1 uses the second id and shows "4,99"
        // for 1500 coins, with offer 20 and marked as best buy.
        shop.purchaseDatas = new[]
        {
            new PurchaseData { id = _packIds[0], name = "1", price = "1,99", value = "200" },
            new PurchaseData { id = _packIds[1], name = "2", price = "4,99", value = "1500", offer = 20, isBestBuy = true },
            new PurchaseData { id = _packIds[2], name = "3", price = "9,99", value = "4000", offer = 40, isBestOffer = true },
            new PurchaseData { id = _packIds[3], name = "doubler", price = "2,99", value = "x2" }
        };
        // The array is sized from _packIds, so coinsControllerInstances[i], purchaseDatas[i] and
        // _packIds[i] all describe the same pack.
        shop.coinsControllerInstances = new CoinsItemController[_packIds.Length];
        for (int i = 0; i < _packIds.Length; i++)
        {
            // The button is made without a handler because its handler lives on the controller
            // added next, which is then bound to item.ItemClicked.
            Button button = Build.Btn("coins_pack", page, null);
            CoinsItemController item = button.gameObject.AddComponent<CoinsItemController>();
            button.onClick.AddPersistentListener(item.ItemClicked);
            item.itemId = _packIds[i];
            item.icon = Build.Picture("coins_pack_icon", item.gameObject);
            item.priceValue = Build.Label("coins_pack_price", item.gameObject);
            item.coinsValue = Build.Label("coins_pack_coins", item.gameObject);
            item.priceTag = Build.Picture("coins_pack_tag", item.gameObject);
            // The promo label is built inside the price tag and the best-offer label inside its
            // picture, so each label sits under its image.
            item.priceTagValue = Build.Label("coins_pack_promo", item.priceTag.gameObject);
            item.bestOffer = Build.Picture("coins_pack_best", item.gameObject);
            item.bestOfferLabel = Build.Label("coins_pack_best_label", item.bestOffer.gameObject);
            shop.coinsControllerInstances[i] = item;
        }
    }

    private static void FreeCoinsPage(GameObject page, GameObject noInternet)
    {
        // The title label also carries a FreeCoinsButton, whose label is its own Text.
        FreeCoinsButton title = Build.Label("shop_free_title", page).gameObject.AddComponent<FreeCoinsButton>();
        title.label = title.GetComponent<Text>();

        ShopFreeCoinsController free = page.AddComponent<ShopFreeCoinsController>();
        free.noInternetPopup = noInternet;
        // There are six entries with ids 1 to 6. Offerwall carries 0 coins and each other entry
        // carries 50.
        free.datas = new[]
        {
            new FreeCoinsData { id = 1, name = "facebook", coins = 50 },
            new FreeCoinsData { id = 2, name = "twitter", coins = 50 },
            new FreeCoinsData { id = 3, name = "youtube", coins = 50 },
            new FreeCoinsData { id = 4, name = "share", coins = 50 },
            new FreeCoinsData { id = 5, name = "rate", coins = 50 },
            new FreeCoinsData { id = 6, name = "offerwall", coins = 0 }
        };
        // Inactive, so that an item is enabled only once it has its data.
        free.prefab = Host.MakePrefab(Build.Panel("free_coins_item", null, false));
        // The prefab root gets an Image, an Animator that starts disabled, the item controller and
        // a Button bound to the controller's ItemClicked.
        free.prefab.AddComponent<Image>();
        free.prefab.AddComponent<Animator>().enabled = false;
        FreeCoinsItemController item = free.prefab.AddComponent<FreeCoinsItemController>();
        free.prefab.AddComponent<Button>().onClick.AddPersistentListener(item.ItemClicked);
        item.icon = Build.Picture("free_coins_icon", free.prefab);
        item.coinsValue = Build.Label("free_coins_value", free.prefab);
        item.actionValue = Build.Label("free_coins_action", free.prefab);
    }

    private static GameObject SkinTile()
    {
        GameObject tile = Build.Prefab("skin_tile");
        tile.AddComponent<Image>();
        // UnlockByAnimationCompleted reaches CustomizationItemController because the controller
        // sits on the same tile as the Animator.
        tile.AddComponent<Animator>().AddEvent("UnlockCusto", "UnlockByAnimationCompleted", 1f);
        CustomizationItemController item = tile.AddComponent<CustomizationItemController>();
        // The Button is added after the controller so that ItemClicked can be bound to it.
        tile.AddComponent<Button>().onClick.AddPersistentListener(item.ItemClicked);
        item.animImage = Build.Picture("skin_anim", tile);
        item.animTopLeft = Build.Picture("skin_anim_top_left", tile);
        item.animTopRight = Build.Picture("skin_anim_top_right", tile);
        item.animCenter = Build.Picture("skin_anim_center", tile);
        item.animBottom = Build.Picture("skin_anim_bottom", tile);
        item.iconBig = Build.Picture("skin_icon", tile);
        item.iconSmall = Build.Picture("skin_icon_small", tile);
        item.panelCoin = Build.Panel("skin_coin", tile);
        // The coin and level values are children of their panels, so deactivating a panel hides
        // its value as well.
        item.coinValue = Build.Label("skin_coin_value", item.panelCoin);
        item.panelLevel = Build.Panel("skin_level", tile);
        item.levelValue = Build.Label("skin_level_value", item.panelLevel);
        return tile;
    }

    private static GameObject UpgradeRow()
    {
        GameObject row = Build.Prefab("upgrade_row");
        // The row has no Button or Animator, unlike the skin tile.
        UpgradeItemController item = row.AddComponent<UpgradeItemController>();
        item.icon = Build.Picture("upgrade_icon", row);
        item.nameValue = Build.Label("upgrade_name", row);
        item.upgradeValue = Build.Label("upgrade_value", row);
        item.panelLevel = Build.Panel("upgrade_level", row);
        item.levelValue = Build.Label("upgrade_level_value", item.panelLevel);
        return row;
    }

    /// <summary>The loader's no-internet pop-up (shared by the store and the free coins page).</summary>
    private static GameObject PopupNoInternet(GameObject p)
    {
        // Reuses the quit pop-up's clip and event names on the loader's object.
        p.AddComponent<Animator>().AddEvent("PopupQuitConfirmClose", "PopupQuitFirstFrame");
        PopupNoInternet popup = p.AddComponent<PopupNoInternet>();
        popup.title = Build.Label("no_internet_title", p);
        popup.message = Build.Label("no_internet_message", p);
        // OK calls ClosePopup(true). The pop-up keeps only the button's Text, and the same object
        // is returned to the caller.
        popup.okButton = Build.Btn("bt_no_internet_ok", p, () => popup.ClosePopup(true)).GetComponentInChildren<Text>(true);
        return p;
    }
}
