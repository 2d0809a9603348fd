using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// A playlist of video files, saved as an indented JSON ".tv" file.
/// </summary>
[Serializable]
public class Channel
{
    public string Name = "";
    public int Number;
    public bool Unlisted;
    public bool Flagged;
    public List<Entry> playlist = new List<Entry>();
    public int CurrentEntryIndex;
    public int SubtitleTrack;
    public int AudioTrack;
    public FitMode FitMode;
    public float VolumePercent = 100;
    public List<string> Tags = new List<string>();

    /// <summary>
    /// Where the channel was loaded from or saved to; null until then.
    /// </summary>
    [NonSerialized]
    public string FilePath;
    /// <summary>
    /// The tuner's placeholder while no channel plays; never saved.
    /// </summary>
    [NonSerialized]
    public bool Static;

    public bool Playable
    {
        get
        {
            return !Static && !IsEmpty();
        }
    }

    public Entry CurrentEntry
    {
        get
        {
            return IsEmpty() ? null : playlist[CurrentEntryIndex];
        }
    }

    public void Save()
    {
        if (Static)
        {
            return;
        }
        if (FilePath == null)
        {
            FilePath = Paths.Channels + Name + ".tv";
        }
        Serializer.WriteTextFile(FilePath, Serializer.SerializeToString(this));
    }

    public void SaveAs()
    {
        string path = FileBrowser.SaveFilePanel("Save Channel", Paths.Channels, Name, "tv");
        if (!string.IsNullOrEmpty(path))
        {
            FilePath = path;
            Save();
        }
    }

    public static Channel Load(string path)
    {
        Channel channel = Serializer.DeserializeFromString<Channel>(File.ReadAllText(path));
        channel.FilePath = path;
        return channel;
    }

    public void ImportVideos()
    {
        foreach (string path in FileBrowser.OpenFilePanel("Import Videos", "", "", true))
        {
            AddEntry(path);
        }
    }

    public void ImportDirectory()
    {
        foreach (string folder in FileBrowser.OpenFolderPanel("Import Directory", "", false))
        {
            foreach (string path in Directory.GetFiles(folder).OrderBy(path => path, StringComparer.Ordinal))
            {
                AddEntry(path);
            }
        }
    }

    /// <summary>
    /// A path inside the working folder is kept relative to it.
    /// </summary>
    private void AddEntry(string path)
    {
        string relative = Path.GetRelativePath(Directory.GetCurrentDirectory(), path);
        if (!relative.StartsWith("..") && !Path.IsPathRooted(relative))
        {
            path = relative;
        }
        playlist.Add(new Entry { FilePath = path });
    }

    public bool IsEmpty()
    {
        return playlist.Count == 0;
    }

    public bool HasBadPaths()
    {
        return playlist.Any(entry => !File.Exists(entry.FullPath));
    }

    public bool HasMissingLengths()
    {
        return playlist.Any(entry => entry.Length == 0);
    }

    public bool HasAbsolutePaths()
    {
        return playlist.Any(entry => Path.IsPathRooted(entry.FilePath));
    }

    /// <summary>
    /// The known lengths add up to less than an hour.
    /// </summary>
    public bool IsShort()
    {
        return playlist.Sum(entry => entry.Length) < 60 * 60 * 1000;
    }

    /// <summary>
    /// Adds the tag (true) or removes it (false), and saves the channel.
    /// </summary>
    public bool ToggleTag(string tag)
    {
        bool added = !Tags.Remove(tag);
        if (added)
        {
            Tags.Add(tag);
        }
        Save();
        return added;
    }

    public void RemoveTag(string tag)
    {
        if (Tags.Remove(tag))
        {
            Save();
        }
    }

    public void RenameTag(string oldTag, string newTag)
    {
        if (Tags.Remove(oldTag))
        {
            if (!Tags.Contains(newTag))
            {
                Tags.Add(newTag);
            }
            Save();
        }
    }
}
