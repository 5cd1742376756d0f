using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings menu: loads the saved VFX setting and stores the player's change to it.
/// </summary>
public class SettingButtons : MonoBehaviour {

    public delegate void VFXSettingsChanged(bool active);
    public static event VFXSettingsChanged OnVFXSettingsChanged;

    public static bool VFXEnabled = true;

    public Toggle vfxToggle;

    public void Awake(){
        VFXEnabled = PlayerPrefs.GetInt("Settings_VFXEnabled", 1) == 1;
        if (vfxToggle != null){
            vfxToggle.isOn = VFXEnabled;
        }
    }

    public void SetVFX(bool active){
        VFXEnabled = active;
        PlayerPrefs.SetInt("Settings_VFXEnabled", active ? 1 : 0);
        PlayerPrefs.Save();
        if (OnVFXSettingsChanged != null){
            OnVFXSettingsChanged(active);
        }
    }
}
