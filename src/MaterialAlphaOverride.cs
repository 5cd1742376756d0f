using UnityEngine;

public class MaterialAlphaOverride : MonoBehaviour
{
	[SerializeField]
	private float alphaOverride;

	private Material[] materials;

	private void Awake()
	{
		// Only direct children are visited, and each one must have a renderer.
		foreach (Transform transforms in base.transform)
		{
			// Reading renderer.material gives each child its own material instance, so shared
			// materials elsewhere keep their alpha.
			Material material = transforms.renderer.material;
			Color color = transforms.renderer.material.color;
			float single = color.r;
			Color color1 = transforms.renderer.material.color;
			float single1 = color1.g;
			Color color2 = transforms.renderer.material.color;
			material.color = new Color(single, single1, color2.b, this.alphaOverride);
		}
	}
}
