using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the sprite sheet named spriteSheetName out of the sheets it holds.
/// </summary>
public class ReSkin : MonoBehaviour {

    public string spriteSheetName;
    public Sprite[] sheets;

    public void ReloadSheet(){
        foreach (Sprite sheet in sheets){
            if (sheet.name == spriteSheetName){
                GetComponent<Image>().sprite = sheet;
            }
        }
    }
}
