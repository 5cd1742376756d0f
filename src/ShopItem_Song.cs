/// <summary>
/// Identifiers for the six song items offered in the shop.
/// </summary>
public enum ShopItem_Song
{
    Red1,
    TWWP1,
    CC1,
    Planet1Song,
    Planet2Song,
    Planet3Song
}
