/// <summary>
/// Holds no state or behaviour beyond its constructor.
/// </summary>
public class PlanetDiverCommandCenter
{
	public PlanetDiverCommandCenter()
	{
	}
}
