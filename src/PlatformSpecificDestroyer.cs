/*
 * On Start, destroys mobileObject if one is assigned.
 */
using System;
using UnityEngine;

public class PlatformSpecificDestroyer : MonoBehaviour
{
	public GameObject mobileObject;

	public GameObject pcObject;

	private void Start()
	{
		if (this.mobileObject != null)
		{
			UnityEngine.Object.Destroy(this.mobileObject);
		}
	}
}
