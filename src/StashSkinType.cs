/// <summary>
/// Item categories, used for shop item types and in stash keys like Stash_Diver.
/// </summary>
public enum StashSkinType
{
    Diver,
    Buddy,
    Music,
    Map
}
