using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop menu: plays song previews, announcing them so the radio stays silent meanwhile, and
/// opens and closes the purchase popup.
/// </summary>
public class MasterMenuShopUtility : MonoBehaviour {

    public delegate void PreviewingMusic(bool active);
    public static event PreviewingMusic OnPreviewingMusic;

    public GameObject purchasePopUp;
    public AudioSource previewAudio;

    private bool previewing;

    public void PreviewMusic(AudioClip clip){
        previewAudio.clip = clip;
        previewAudio.Play();
        previewing = true;
        if (OnPreviewingMusic != null){
            OnPreviewingMusic(true);
        }
    }

    // Opens the popup only for the chosen item while it is still available.
    public void RequestPurchase(){
        foreach (ShopStatusCheck s in GetComponentsInChildren<ShopStatusCheck>()){
            if (s.GetComponent<Toggle>().isOn && s.Available){
                purchasePopUp.SetActive(true);
            }
        }
    }

    public void ClosePurchasePopUp(){
        purchasePopUp.SetActive(false);
    }

    void OnDestroy(){
        if (previewing){
            previewAudio.Stop();
            if (OnPreviewingMusic != null){
                OnPreviewingMusic(false);
            }
        }
    }
}
