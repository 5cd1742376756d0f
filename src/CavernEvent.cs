using UnityEngine;

/// <summary>
/// A cavern section that takes over the camera's zoom and framing while it is enabled.
/// </summary>
public class CavernEvent : MonoBehaviour {

	public delegate void CavernEventChange(CavernEvent cavernEvent);
	public static event CavernEventChange OnEventStarted;
	public static event CavernEventChange OnEventFinished;

	public bool OverrideCameraSize;
	public float OverrideCameraSizeValue;
	public bool OverrideCameraPosition;
	public LevelCameraScript.TargetY OverrideCameraPositionValue;

	void OnEnable()
	{
		if(OnEventStarted != null)
			OnEventStarted(this);
	}

	void OnDisable()
	{
		if(OnEventFinished != null)
			OnEventFinished(this);
	}
}
