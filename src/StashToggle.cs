using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// An item in the stash. An owned item shows its default image and is equipped by a click or by
/// Submit; the choice is stored and announced. An item with a purchase key is owned once bought.
/// </summary>
public class StashToggle : MonoBehaviour, IPointerClickHandler {

    public delegate void SkinUpdate(StashSkinType type, string modName, string filename);
    public static event SkinUpdate OnSkinUpdate;

    public string Name;
    public string fileName;
    public StashSkinType type;
    public Sprite defaultImage;
    public string purchaseKey;

    private bool Owned {
        get { return string.IsNullOrEmpty(purchaseKey) || UtilityManager.CheckPurchase(purchaseKey); }
    }

    public static string RetrievePlayerSkinPref(StashSkinType type, bool filename = false){
        return PlayerPrefs.GetString("Stash_" + type + (filename ? "_File" : ""), "default");
    }

    void Awake(){
        GetComponent<Image>().sprite = Owned ? defaultImage : null;
    }

    public void OnPointerClick(PointerEventData eventData){
        if (Owned){
            RegisterEffect();
        }
    }

    public void RegisterEffect(){
        PlayerPrefs.SetString("Stash_" + type, Name);
        PlayerPrefs.SetString("Stash_" + type + "_File", fileName);
        PlayerPrefs.Save();
        if (OnSkinUpdate != null){
            OnSkinUpdate(type, Name, fileName);
        }
    }
}
