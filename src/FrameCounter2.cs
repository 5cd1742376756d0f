using UnityEngine;

public class FrameCounter2 : MonoBehaviour
{
	private float deltaTime;

	private void OnGUI()
	{
		int num = Screen.width;
		int num1 = Screen.height;
		GUIStyle gUIStyle = new GUIStyle();
		Rect rect = new Rect(0f, (float)(num1 - 100), (float)num, 100f);
		gUIStyle.alignment = TextAnchor.LowerLeft;
		// Font scales with screen height, e.g. 1080 pixels gives a font size of 21.
		gUIStyle.fontSize = num1 * 2 / 100;
		gUIStyle.normal.textColor = new Color(0f, 0f, 0.5f, 1f);
		float single = this.deltaTime * 1000f;
		string str = string.Format("{0:0.0} ms ({1:0.} fps)", single, 1f / this.deltaTime);
		GUI.Label(rect, str, gUIStyle);
	}

	private void Update()
	{
		// Exponential moving average weighting each new frame by 10%, which smooths the displayed
		// figure against single-frame spikes.
		this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
	}
}
