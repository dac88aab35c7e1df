// Stand-in for the Steamworks wrapper's SteamManager (absent here): there is no Steam client on
// this machine, so it is never initialized.
public static class SteamManager
{
    public static bool Initialized { get { return false; } }
}
