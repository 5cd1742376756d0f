/*
 * Empty OnEnable, Start and Update handlers; the component does nothing.
 */
using UnityEngine;

public class CollisionIgnore : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
