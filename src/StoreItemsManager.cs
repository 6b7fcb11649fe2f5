/*
 * Ties shop packs to store product ids and handles purchases. InitStore sizes productIdentifiers
 * one larger than the product count. ProductIDInitialization copies each pack's idStore by index,
 * puts the starter pack id in the last slot and then queries Google inventory. ItemsInitialization
 * later fills each pack's shop entry by the same index with its name, type, promo, offer badges
 * and formatted price. Purchase either starts a store purchase or, when the store is not
 * initialized, starts billing setup. CompletePurchase grants and reports a finished purchase
 * according to whether it is a starter pack, a coin pack or a doubler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using Prime31;

public class StoreItemsManager : MonoBehaviour
{
	public static StoreItemsManager instance;
	public enum ItemType {coins, doubler};

	[System.Serializable]
	public class Pack
	{
		public string name;
		public int idPbg;
	    public bool isConsumable;
		public string idStore;
		public int count;
		public int promo;
		public bool isBestOffer;
		public bool isBestBuy;
		public ItemType type;

		/// <summary>
		/// Not stored in the pack: reads and writes ShopCoinsController's controller array at
		/// idPbg, so idPbg must be a valid index there.
		/// </summary>
		public CoinsItemController item
		{
			get
			{
				return ShopCoinsController.instance.coinsControllerInstances[idPbg];
			} 
			set
			{
				ShopCoinsController.instance.coinsControllerInstances[idPbg] = value;
			}
		}
	}

	private static StorePlatformManager storeManager;
	[HideInInspector] public List<Pack> items;
	[HideInInspector] public string[] productIdentifiers;
	public string currencyCodeISO = string.Empty;

	public bool isStoreInited;
	public GameObject loader;
	[HideInInspector] public GameObject loaderAnim;
	public GameObject noInternetPopup;
	public GameObject animCoins;
	public AudioClip soundCollectCoins;
	public StarterPackManager starterpackManager;

	void Awake()
	{
		instance = this;
		storeManager = GetComponent<StorePlatformManager>();
	}
	//-------------------INIT ITEMS FROM PlayFab /STORES -------------------------
	public void InitStore (int nbOfProducts)
	{
        // The extra slot holds the starter pack id, so nbOfProducts should be at least items.Count
        // to keep the pack ids and that slot apart.
        int nbTotalOfProducts = nbOfProducts + 1;

        productIdentifiers = new string[nbTotalOfProducts];


        ProductIDInitialization (nbTotalOfProducts);
	}
		
	public static string GetPrice(string productID)
	{
		// Static, but relies on storeManager, which Awake sets on an instance.
		return storeManager.GetFormattedPrice(productID);
	}

	public static long GetMicroPrice(string productID)
	{
		return storeManager.GetMicroPrice(productID);
	}

	public void ItemsInitialization ()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].item.itemId = items[i].idStore;
		    items[i].item.coinsValue.text = items[i].name;
			// The type is reset to coins on each call and becomes doubler only when the store id
			// contains coinsdoubler.
			items[i].type = ItemType.coins;
			if (items[i].item.itemId.Contains("coinsdoubler") )
			{
				items[i].type = ItemType.doubler;
			}

		    if (items[i].promo > 0)
		    {
                items[i].item.DisplayPromo(items[i].promo);
		    }

			try
			{
			// ProductIDInitialization must already have filled productIdentifiers in the same
			// index order as items; a failure is logged and the price text is left unchanged.
			items[i].item.priceValue.text = GetPrice(productIdentifiers[i]);
			}
			catch
			{
				Debug.LogError("Problem happens with store prices :: " + productIdentifiers[i]);
			}
		    

		    if (items[i].isBestOffer || items[i].isBestBuy)
		    {
                items[i].item.DisplayOffer(items[i].isBestOffer, items[i].isBestBuy);
		    }
		}
	}

	private void ProductIDInitialization(int nbOfProducts)
	{
        for (int i = 0; i < items.Count; i++)
		{
			productIdentifiers[i] = items[i].idStore;
		}

		productIdentifiers[nbOfProducts - 1] = HelperPlayFab.instance.starterPackInstance.starterPackId;

		GoogleIAB.queryInventory(productIdentifiers);
	}

	//---------------------PURCHASE METHODS---------------------
	public void Purchase(string idStore) 
	{
		// When the store is not initialized, this branch does not call InitPurchase: it starts
		// billing setup and shows the loader for 15 seconds, or it shows the no-internet popup.
		if(isStoreInited)
		{
			StorePlatformManager.instance.InitPurchase(idStore);
		}
		else
		{
			if (GameLoader.instance.CheckInternetConnection())
			{
				StartCoroutine(GameLoader.instance.InitializeBilling());
				StartCoroutine(ActiveLoader());
			}
			else
			{
				noInternetPopup.SetActive(true);
			}
		}	
	}
	public IEnumerator ActiveLoader()
	{
		Debug.Log("active loader");
		loader.SetActive(true);

		yield return new WaitForSeconds(15f);

		loader.SetActive(false);
	}
	public IEnumerator UnactiveLoader()
	{
		loader.SetActive(false);
		yield return null;
	}

	//-------------GESTION DES PURCHASE REUSSIT-------------------------
    public void CompletePurchase(string productId, bool isRestored = false, string receipt = "", string signature = "")
    {
		long microPrice  = GetMicroPrice(productId);
		// Micro prices are millionths of the currency unit, so dividing by 10000 gives hundredths:
		// 3990000 becomes 399.
		int price = (int)(microPrice / 10000);

		Debug.Log(">> Complete purchase " + productId + " **#"+ price  + "##" + currencyCodeISO + "#");
    	// Restored starter packs go only to RestorePack, without the analytics and tracking calls
    	// made for new purchases.
    	if(productId.Contains("starterpack1")) //It's a starterpack
    	{
            if (!isRestored)
            {
                HelperPlayFab.instance.StartPlayFabPurchaseHack(productId, "StarterPackStore");
				HelperGameAnalytics.NewBusinessEvent(currencyCodeISO, price, "StarterPack", productId, "store",receipt,signature);
				Singleton<HelperFacebookTracking>.Instance.LogPurchase(price,currencyCodeISO, productId);
				HelperTune.CompletePurchaseEvent(price,currencyCodeISO, productId, receipt, signature);
            }

            else
            {
                HelperPlayFab.instance.RestorePack(productId);

            }
    	}
    	else
    	{
			// If no pack matches productId, this fresh Pack keeps type coins, the enum default, so
			// the coins branch runs; with duplicate ids, the last match wins.
			Pack actualPack = new Pack();

			foreach(Pack p in items)
			{
				if (p.idStore == productId)
				{
					actualPack = p;
				}
			}

			if (actualPack.type == ItemType.coins)
			{
	    		animCoins.SetActive(true);
				
				animCoins.GetComponent<Animator>().SetTrigger("WinCoin");
				Singleton<SoundManager>.Instance.PlaySound(soundCollectCoins);
				HelperPlayFab.instance.StartPlayFabPurchaseHack(productId, "BranotroStore");
				HelperGameAnalytics.NewBusinessEvent(currencyCodeISO, price, "CoinsPack", productId, "store",receipt,signature);
				Singleton<HelperFacebookTracking>.Instance.LogPurchase(price,currencyCodeISO, productId);
				HelperTune.CompletePurchaseEvent(price, currencyCodeISO,productId, receipt, signature);
	    	}
    		else if(actualPack.type == ItemType.doubler)
    		{
    			// The doubler is recorded locally as 2 under ppKeyCoinsDoubler, with no coin
    			// animation or sound.
    			PlayerPrefs.SetInt("ppKeyCoinsDoubler",2);

				HelperPlayFab.instance.StartPlayFabPurchaseHack(productId, "BranotroStore");
				HelperGameAnalytics.NewBusinessEvent(currencyCodeISO, price, "DoublerPack", productId, "store",receipt,signature);
				Singleton<HelperFacebookTracking>.Instance.LogPurchase(price,currencyCodeISO, productId);
				HelperTune.CompletePurchaseEvent(price,currencyCodeISO, productId, receipt, signature);
    		}
		}
	}
}
