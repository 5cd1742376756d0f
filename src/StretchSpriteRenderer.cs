/*
 * Tiles and scrolls textures on a MeshRenderer. Awake caches the renderer and its material in
 * textureToAnimate. LateUpdate reapplies tileScale every frame. When animate is set, it also
 * advances one shared UV offset by uvAnimationRate per second and writes that offset to each
 * material in texturesToAnimate. The Reset overloads change tileScale and reapply it through
 * OnEnable.
 */
using UnityEngine;

public class StretchSpriteRenderer : MonoBehaviour
{
	protected Vector2 uvOffset;

	public Vector2 uvAnimationRate;

	public string textureName;

	protected Material textureToAnimate;

	public Material[] texturesToAnimate;

	public Vector2 tileScale;

	public bool animate;

	protected MeshRenderer backgroundMeshRenderer;

	[SerializeField]
	protected bool resetPositionToZero;

	/// <summary>
	/// Defaults: scroll 0.3 UV per second on both axes, use the main texture property, unit tiling,
	/// and move to the world origin in Awake.
	/// </summary>
	public StretchSpriteRenderer()
	{
		this.uvOffset = Vector2.zero;
		this.uvAnimationRate = new Vector2(0.3f, 0.3f);
		this.textureName = "_MainTex";
		this.tileScale = new Vector2(1f, 1f);
		this.resetPositionToZero = true;
	}

	protected void Awake()
	{
		this.backgroundMeshRenderer = base.GetComponent<MeshRenderer>();
		if (this.backgroundMeshRenderer != null)
		{
			if (this.resetPositionToZero)
			{
				this.backgroundMeshRenderer.transform.position = Vector3.zero;
			}
			this.textureToAnimate = this.backgroundMeshRenderer.material;
		}
	}

	protected void LateUpdate()
	{
		this.backgroundMeshRenderer.material.SetTextureScale(this.textureName, this.tileScale);
		if (this.animate && this.textureToAnimate != null)
		{
			// Each axis wraps to 0 once it reaches 1, and the check runs before the step, so an
			// applied offset can slightly exceed 1: 0.99 plus 0.3 × 0.05 gives 1.005, and the next
			// frame restarts from 0.
			if (this.uvOffset.x >= 1f)
			{
				this.uvOffset.x = 0f;
			}
			if (this.uvOffset.y >= 1f)
			{
				this.uvOffset.y = 0f;
			}
			this.uvOffset = this.uvOffset + this.uvAnimationRate * Time.deltaTime;
			// Only the materials listed in texturesToAnimate scroll; textureToAnimate only decides
			// whether animation runs.
			foreach (Material material in this.texturesToAnimate)
			{
				material.mainTextureOffset = this.uvOffset;
			}
		}
	}

	private void OnEnable()
	{
		this.textureToAnimate.SetTextureScale(this.textureName, this.tileScale);
	}

	public void Reset(int x = 0, int y = 0)
	{
		// Both values must be positive to change the scale; otherwise the current scale is just
		// reapplied.
		if (x > 0 && y > 0)
		{
			this.tileScale.x = x;
			this.tileScale.y = y;
		}
		this.OnEnable();
	}

	/// <summary>
	/// Unlike the int overload, this always overwrites the scale, so a zero vector sets the tiling
	/// to zero.
	/// </summary>
	public void Reset(Vector2 newScale = default(Vector2))
	{
		this.tileScale.x = newScale.x;
		this.tileScale.y = newScale.y;
		this.OnEnable();
	}
}
