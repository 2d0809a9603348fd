using SFB;

/// <summary>
/// File dialogs of the own classes, handed on to the standalone file browser.
/// </summary>
public static class FileBrowser
{
    public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
    {
        return StandaloneFileBrowser.OpenFilePanel(title, directory, extension, multiselect);
    }

    public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
    {
        return StandaloneFileBrowser.OpenFolderPanel(title, directory, multiselect);
    }

    public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
    {
        return StandaloneFileBrowser.SaveFilePanel(title, directory, defaultName, extension);
    }
}
