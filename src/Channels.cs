using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The channels found in Paths.Channels: numbered ones by number, with null where no channel has a
/// number, and unlisted ones.
/// </summary>
public class Channels : MonoBehaviour
{
    public List<Channel> NumberedChannels = new List<Channel>();
    public List<Channel> UnlistedChannels = new List<Channel>();
    /// <summary>
    /// Null before the first scan.
    /// </summary>
    public List<Channel> AllScannedChannels;
    private FakeTVTuner tuner;

    void Awake()
    {
        tuner = FindObjectOfType<FakeTVTuner>();
    }

    void Start()
    {
        ScanForChannels();
    }

    /// <summary>
    /// Of two files with one number, the first by file name keeps it and the other is listed as
    /// unlisted. The tuner tunes again afterwards.
    /// </summary>
    public void ScanForChannels()
    {
        Directory.CreateDirectory(Paths.Channels);
        AllScannedChannels = Directory.GetFiles(Paths.Channels, "*.tv").OrderBy(path => path, StringComparer.Ordinal).Select(Channel.Load).ToList();
        NumberedChannels = new List<Channel>();
        UnlistedChannels = new List<Channel>();
        foreach (Channel channel in AllScannedChannels)
        {
            if (channel.Unlisted || channel.Number < 0 || (channel.Number < NumberedChannels.Count && NumberedChannels[channel.Number] != null))
            {
                UnlistedChannels.Add(channel);
                continue;
            }
            while (NumberedChannels.Count <= channel.Number)
            {
                NumberedChannels.Add(null);
            }
            NumberedChannels[channel.Number] = channel;
        }
        tuner.Tune();
    }

    /// <summary>
    /// Saves, lists and plays an empty unlisted channel under a free name.
    /// </summary>
    public void NewChannel()
    {
        string name = "New Channel";
        for (int i = 2; File.Exists(Paths.Channels + name + ".tv"); i++)
        {
            name = "New Channel " + i;
        }
        Channel channel = new Channel { Name = name, Unlisted = true };
        channel.Save();
        AllScannedChannels.Add(channel);
        UnlistedChannels.Add(channel);
        tuner.PlayUnlistedChannel(channel);
    }

    /// <summary>
    /// The .tv path of every scanned channel, one a line.
    /// </summary>
    public void ExportListFile()
    {
        WriteListFile(AllScannedChannels.Select(channel => Path.GetFullPath(channel.FilePath)));
    }

    /// <summary>
    /// "number TAB path" for each numbered channel.
    /// </summary>
    public void ExportNumberedListFile()
    {
        WriteListFile(NumberedChannels.Where(channel => channel != null).Select(channel => channel.Number + "\t" + Path.GetFullPath(channel.FilePath)));
    }

    /// <summary>
    /// Each listed channel not yet in Paths.Channels is saved there as unlisted.
    /// </summary>
    public void ImportListFile()
    {
        foreach (string line in ReadListFile())
        {
            if (!File.Exists(Paths.Channels + Path.GetFileName(line)))
            {
                Channel channel = ImportChannel(line);
                channel.Unlisted = true;
                channel.Save();
            }
        }
        ScanForChannels();
    }

    /// <summary>
    /// Each listed channel gets its number and is saved in Paths.Channels as listed.
    /// </summary>
    public void ImportNumberedListFile()
    {
        foreach (string line in ReadListFile())
        {
            string[] parts = line.Split('\t');
            Channel channel = ImportChannel(parts[1]);
            channel.Number = int.Parse(parts[0]);
            channel.Unlisted = false;
            channel.Save();
        }
        ScanForChannels();
    }

    private Channel ImportChannel(string path)
    {
        Channel channel = Channel.Load(path);
        channel.FilePath = Paths.Channels + Path.GetFileName(path);
        return channel;
    }

    private void WriteListFile(IEnumerable<string> lines)
    {
        string path = FileBrowser.SaveFilePanel("Export Channel List", "", "channels", "txt");
        if (!string.IsNullOrEmpty(path))
        {
            File.WriteAllLines(path, lines);
        }
    }

    private IEnumerable<string> ReadListFile()
    {
        string[] paths = FileBrowser.OpenFilePanel("Import Channel List", "", "txt", false);
        return paths.Length == 0 ? new string[0] : File.ReadAllLines(paths[0]).Where(line => line.Trim() != "");
    }
}
