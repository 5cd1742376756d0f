/*
 * On Awake, gives this particle system's renderer the sorting layer and order set in the
 * serialized fields.
 */
using UnityEngine;

public class ParticleLayer : MonoBehaviour
{
	[SerializeField]
	private SortingLayers layerName;

	[SerializeField]
	private int layerOrder;

	private void Awake()
	{
		// The enum member's name becomes the sorting layer name, so each name must match a layer
		// defined in the project.
		base.particleSystem.renderer.sortingLayerName = this.layerName.ToString();
		base.particleSystem.renderer.sortingOrder = this.layerOrder;
	}

	public enum SortingLayers
	{
		Default,
		FarBG,
		MidBG,
		CloseBG,
		Collectibles,
		EnemyProjectile,
		Enemy,
		PlayerParticlesBG,
		Player,
		PlayerParticlesFG,
		Obstacle,
		PreWall,
		Wall,
		AboveWall,
		PreUI
	}
}
