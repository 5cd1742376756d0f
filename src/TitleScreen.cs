using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The first launch's title screen: a click on it is announced and removes it.
/// </summary>
public class TitleScreen : MonoBehaviour, IPointerClickHandler {

    public delegate void TitleScreenClicked();
    public static event TitleScreenClicked OnTitleScreenClicked;

    public void OnPointerClick(PointerEventData eventData){
        if (OnTitleScreenClicked != null){
            OnTitleScreenClicked();
        }
        Destroy(gameObject);
    }
}
