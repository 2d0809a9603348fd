using System.IO;
using System.Linq;

public static class Exporter
{
    /// <summary>
    /// Writes the playlist as an .m3u file, a full path a line.
    /// </summary>
    public static void ExportChannel(Channel channel)
    {
        string path = FileBrowser.SaveFilePanel("Export Channel", "", channel.Name, "m3u");
        if (!string.IsNullOrEmpty(path))
        {
            File.WriteAllLines(path, channel.playlist.Select(entry => entry.FullPath));
        }
    }
}
