/// <summary>
/// The dive biomes; BuildDive chooses Calypso, Loki or Centauri by level name.
/// </summary>
public enum BiomeType
{
	Centauri,
	Calypso,
	Loki,
	Loki_Space
}
