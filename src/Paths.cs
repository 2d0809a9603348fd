/// <summary>
/// Folders the settings and channels are kept in, relative to the working folder.
/// </summary>
public static class Paths
{
    public static string Settings = "Settings/";
    public static string Channels = "Channels/";
}
