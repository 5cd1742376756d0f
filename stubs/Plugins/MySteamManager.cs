// Stand-in for the Steam client: no Steam client runs here, so it never initialises.
public static class MySteamManager
{
    public static bool Initialized { get { return false; } }
}
