/*
 * Public parameterless methods that show or hide this object or its parent, or destroy this
 * object, so animation events or UnityEvents can trigger them.
 */
using System;
using UnityEngine;

public class AnimationUtility : MonoBehaviour
{
	public void ActivateObject()
	{
		this.gameObject.SetActive(true);
	}

	public void ActivateParentObject()
	{
		this.transform.parent.gameObject.SetActive(true);
	}

	public void DeactivateObject()
	{
		this.gameObject.SetActive(false);
	}

	public void DeactivateParentObject()
	{
		this.transform.parent.gameObject.SetActive(false);
	}

	public void SelfDestruct()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
