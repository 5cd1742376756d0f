/*
 * On Awake, caches the row's sibling index and a second Text under each label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreListItem : MonoBehaviour {

    public Text userName;
    public Text highscore;
	private Text userName3D;
	private Text highscore3D;
	private int indexOrder;

	// Use this for initialization
	void Awake () {
		indexOrder = transform.GetSiblingIndex();
				
		if (userName != null) {
			// Element 0 is the label's own Text, so element 1 is the first descendant Text.
			userName3D = userName.GetComponentsInChildren<Text> () [1];
		}

		if (highscore != null) {
			highscore3D = highscore.GetComponentsInChildren<Text> () [1];
		}
	}
}
