/*
 * On Click, shows a random BuddyText entry in this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuddyTextGenerator : MonoBehaviour {

    public string[] BuddyText;
    private Text textBox;

    public void Click() {

        textBox = GetComponent<Text>();
        if ((textBox != null)) {
            if ((BuddyText.Length > 0)) {
                // Integer Random.Range excludes its upper bound, so indices span 0 to Length-1.
                textBox.text = BuddyText[Random.Range(0, BuddyText.Length)];
            }
        }

    }
}
