using UnityEngine;

/// <summary>
/// Holds no behaviour beyond its constructor.
/// </summary>
public class SearchForComponents : MonoBehaviour
{
	public SearchForComponents()
	{
	}
}
