/// <summary>
/// The values are the unlock codes that SurfaceButtons.Start compares.
/// </summary>
public enum ShopItem_Map
{
    NULL = 0,
    CalypsoMap = 2,
    LokiMap = 3,
    GanymedeMap = 4
}
