/// <summary>
/// Story missions; UIStoryOption stores the chosen value's name as current mission.
/// </summary>
public enum MissionName
{
    NULL,
    MissionCentauri1,
    MissionCentauri2,
    MissionCalypso1,
    MissionCalypso2,
    MissionLoki1,
    MissionLoki2
}
