using System.Collections;
using UnityEngine;

/// <summary>
/// Pans the menu view aside while a menu is open and back when it closes; a newer pan takes over.
/// </summary>
public class MasterMenuCamera : MonoBehaviour {

    public Vector3 menuOffset = new Vector3(-10f, 0f, 0f);
    public float panSpeed = 40f;

    private Vector3 home;
    private int pan;

    void Awake(){
        home = transform.position;
    }

    public IEnumerator PanCamera(SurfaceButtons.MenuType menuType){
        int thisPan = ++pan;
        Vector3 target = menuType == SurfaceButtons.MenuType.NULL ? home : home + menuOffset;
        while (thisPan == pan && transform.position != target){
            transform.position = Vector3.MoveTowards(transform.position, target, panSpeed * Time.deltaTime);
            yield return null;
        }
    }
}
