using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission in a story menu. Its toggle calls Select; the mission last turned on is the one a dive
/// loads, and a locked one disables the dive button.
/// </summary>
public class UIStoryOption : MonoBehaviour {

    static string currentMission = "";

    public MissionName missionName;
    public MissionName prereqMissionName;
    public Image lockImage;
    public Text missionText;
    public Button diveButton;

    public static string GetCurrentMission(){
        return currentMission;
    }

    public void Select(bool on){
        if (on){
            currentMission = missionName.ToString();
            diveButton.interactable = !lockImage.enabled;
        }
    }

    public void SetText(){
        missionText.text = missionName.ToString();
    }
}
