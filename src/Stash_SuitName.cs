/// <summary>
/// Names of the three stash suits: Centauri, Calypso and Loki.
/// </summary>
public enum Stash_SuitName
{
    Centauri,
    Calypso,
    Loki
}
