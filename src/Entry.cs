using System;
using System.IO;

/// <summary>
/// A playlist item: a video file with its length and the time reached, both in milliseconds.
/// </summary>
[Serializable]
public class Entry
{
    /// <summary>
    /// A relative path resolves against the working folder.
    /// </summary>
    public string FilePath;
    /// <summary>
    /// 0 while the length is unknown.
    /// </summary>
    public long Length;
    public long CurrentTime;
    public bool Flagged;

    public string FullPath
    {
        get
        {
            return Path.GetFullPath(FilePath);
        }
    }

    public string WindowsPath
    {
        get
        {
            return FullPath.Replace('/', '\\');
        }
    }

    public string WindowsDirectory
    {
        get
        {
            return Path.GetDirectoryName(FullPath).Replace('/', '\\');
        }
    }
}
