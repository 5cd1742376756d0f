using UnityEngine;

/// <summary>
/// The dive level: its biome, its lanes and the wall layout.
/// </summary>
public class BaseLevelManager : MonoBehaviour {

	public class Biome
	{
		public BiomeType biomeType;
	}

	public class Wall
	{
		public float RowXPos;
	}

	public class LayoutManager
	{
		public Wall LatestWall = new Wall();
	}

	public static float laneWidth = 10f;

	public Biome CurrentBiome = new Biome();
	public int totalLanes = 4;
	public LayoutManager layoutManager = new LayoutManager();

	/// <summary>
	/// The world x of a lane; lane 0 is at x 0.
	/// </summary>
	public static float CalculatedLane(int lane)
	{
		return lane * laneWidth;
	}
}
