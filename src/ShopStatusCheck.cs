using UnityEngine;

/// <summary>
/// An item in the shop, sold under its purchase key. Its toggle calls Select; a song item plays
/// its preview.
/// </summary>
public class ShopStatusCheck : MonoBehaviour {

    public string itemName;
    public StashSkinType itemType;
    public int price;
    public ShopItem_Map map;
    public AudioClip previewClip;

    public bool Available {
        get { return !UtilityManager.CheckPurchase(itemName); }
    }

    public void Select(bool on){
        if (on){
            PreviewSelect();
        }
    }

    public void PreviewSelect(){
        SurfaceButtons.currentItemChoice = itemName;
        SurfaceButtons.currentItemType = itemType;
        SurfaceButtons.currentItemPrice = price;
        SurfaceButtons.selectedMap = map;
        if (previewClip != null){
            GetComponentInParent<MasterMenuShopUtility>().PreviewMusic(previewClip);
        }
    }
}
