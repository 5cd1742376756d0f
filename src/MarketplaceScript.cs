using UnityEngine;

/// <summary>
/// The store for the paid extras. It is reached through Steam; the purchase callbacks are what the
/// store calls when it confirms a purchase.
/// </summary>
public class MarketplaceScript : MonoBehaviour {

    public delegate void StoreEvent();
    public static event StoreEvent OnStoreAvailable;
    public static event StoreEvent OnPurchaseValid;
    public delegate void PlanetUnlock(ShopItem_Map map);
    public static event PlanetUnlock OnUnlockPlanet;

    public static int goldCompletion_centauri;
    public static int goldCompletion_calypso;
    public static int goldCompletion_loki;

    public static bool HasItemDoubler { get; private set; }

    public static bool ItemDoublerActive {
        get { return PlayerPrefs.GetInt("item_doubler_enabled_and_active", 0) == 1; }
    }

    public void Initialize(){
        if (MySteamManager.Initialized){
            if (OnStoreAvailable != null){
                OnStoreAvailable();
            }
        }
        else{
            Debug.Log("Store unavailable: Steam is not running");
        }
    }

    public void OnItemDoublerPurchased(){
        HasItemDoubler = true;
        if (OnPurchaseValid != null){
            OnPurchaseValid();
        }
    }

    public void OnMapPurchased(ShopItem_Map map){
        UtilityManager.RegisterPurchase("ShopItem.Map." + map);
        if (OnUnlockPlanet != null){
            OnUnlockPlanet(map);
        }
        if (OnPurchaseValid != null){
            OnPurchaseValid();
        }
    }

    /// <summary>
    /// Counts the shop purchases of each type.
    /// </summary>
    public static void RegisterShopPurchase(StashSkinType type){
        string key = "ShopPurchaseCount_" + type;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        PlayerPrefs.Save();
    }
}
