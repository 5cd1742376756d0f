using UnityEngine;

/// <summary>
/// Marks a hazard that kills the player on contact, hitting from its direction.
/// </summary>
public class DamagingTrait : MonoBehaviour {

	public enum DamageDirection { Left, Right }

	public DamageDirection direction = DamageDirection.Right;
}
