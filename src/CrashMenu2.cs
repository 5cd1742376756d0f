using UnityEngine;

/// <summary>
/// The dive's pause menu: its control-type option stores the choice where Player_Control reads
/// it, and tells the live controls.
/// </summary>
public class CrashMenu2 : MonoBehaviour {

	public delegate void ControlTypeChange(Player_Control.ControlType controlType);
	public static event ControlTypeChange OnControlTypeChange;

	public static int superMode_failNumCur = 1;

	public void SetTapControls(bool tap)
	{
		Player_Control.ControlType type = tap ? Player_Control.ControlType.Tap : Player_Control.ControlType.Swipe;
		PlayerPrefs.SetString("controlType", type.ToString());
		PlayerPrefs.Save();
		if(OnControlTypeChange != null)
			OnControlTypeChange(type);
	}
}
