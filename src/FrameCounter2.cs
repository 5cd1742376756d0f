/*
 * Shows a smoothed frame time in milliseconds and the frame rate in the screen's lower-left
 * corner.
 */
using UnityEngine;

public class FrameCounter2 : MonoBehaviour
{
	private float deltaTime;

	private void OnGUI()
	{
		int height = Screen.height;
		GUIStyle style = new GUIStyle();
		Rect rect = new Rect(0f, height - 100, Screen.width, 100f);
		style.alignment = TextAnchor.LowerLeft;
		// Font size is 2% of screen height, e.g. 20 at 1000 pixels.
		style.fontSize = height * 2 / 100;
		style.normal.textColor = new Color(0f, 0f, 0.5f, 1f);
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", this.deltaTime * 1000f, 1f / this.deltaTime);
		GUI.Label(rect, text, style);
	}

	private void Update()
	{
		// Each frame moves the average 10% toward the latest frame time: 0.02 toward 0.03 gives
		// 0.021.
		this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
	}
}
