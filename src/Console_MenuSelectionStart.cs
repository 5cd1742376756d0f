using UnityEngine;

/// <summary>
/// Marks the object a gamepad selects first when its menu opens.
/// </summary>
public class Console_MenuSelectionStart : MonoBehaviour {
}
