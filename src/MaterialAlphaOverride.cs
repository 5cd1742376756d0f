/*
 * On Awake, sets the alpha of each direct child's material color to alphaOverride and keeps its
 * RGB.
 */
using UnityEngine;

public class MaterialAlphaOverride : MonoBehaviour
{
	[SerializeField]
	private float alphaOverride;

	private Material[] materials;

	private void Awake()
	{
		foreach (Transform child in base.transform)
		{
			// Unity's renderer.material returns a per-renderer material instance, so other users
			// of the shared material keep their alpha.
			Material material = child.renderer.material;
			material.color = new Color(material.color.r, material.color.g, material.color.b, this.alphaOverride);
		}
	}
}
