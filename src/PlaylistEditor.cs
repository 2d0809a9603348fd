using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The playlist page: the tuner's current channel and its entries, the current one marked.
/// </summary>
public class PlaylistEditor : MonoBehaviour
{
    public TextMeshProUGUI text;

    public void SyncOpen()
    {
        Channel channel = FindObjectOfType<FakeTVTuner>().currentChannel;
        List<string> lines = new List<string> { channel.Name };
        for (int i = 0; i < channel.playlist.Count; i++)
        {
            Entry entry = channel.playlist[i];
            lines.Add((i == channel.CurrentEntryIndex ? "> " : "  ") + (i + 1) + ". " + entry.FilePath + " "
                + FormatTimespan.CustomFormat(entry.Length, @"hh\:mm\:ss") + (entry.Flagged ? " FLAGGED" : ""));
        }
        text.text = string.Join("\n", lines);
    }
}
