using UnityEngine;
using UnityEngine.UI;

public class StashToggleWrapper : MonoBehaviour {

    /// <summary>
    /// Turns on the toggle of each equipped item in the list.
    /// </summary>
    public void RenderStashList(){
        foreach (StashToggle item in GetComponentsInChildren<StashToggle>()){
            if (item.Name == StashToggle.RetrievePlayerSkinPref(item.type)){
                item.GetComponent<Toggle>().isOn = true;
            }
        }
    }
}
