/*
 * Loads the mission scene named by the string through Application.LoadLevel.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

    public void LoadMission(string mission){
        Application.LoadLevel(mission);
    }
}
