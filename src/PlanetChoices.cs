/// <summary>
/// The three planet choices: AlphaCentauri, AlphaCalypso and AlphaLoki.
/// </summary>
public enum PlanetChoices
{
    AlphaCentauri,
    AlphaCalypso,
    AlphaLoki
}
