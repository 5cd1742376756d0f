using UnityEngine;

/// <summary>
/// The dive button of a story menu, or of an arcade menu when endless is set.
/// </summary>
public class MasterMenuDiveButton : MonoBehaviour {

    public bool endless;

    public void TriggerMission(){
        SurfaceButtons surface = FindObjectOfType<SurfaceButtons>();
        if (endless){
            surface.LoadEndlessDive();
        }
        else{
            surface.LoadDiveLevel();
        }
    }
}
