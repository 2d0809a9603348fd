using System.Diagnostics;

public static class ExplorerWindow
{
    /// <summary>
    /// Opens the path with Windows Explorer.
    /// </summary>
    public static void Launch(string path)
    {
        Process.Start(new ProcessStartInfo("explorer.exe", "\"" + path + "\"") { UseShellExecute = false });
    }
}
