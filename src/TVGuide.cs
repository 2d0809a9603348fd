using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// The guide page: a line for each numbered channel with its current entry's file.
/// </summary>
public class TVGuide : MonoBehaviour
{
    public TextMeshProUGUI text;

    public void Open()
    {
        gameObject.SetActive(true);
        List<string> lines = new List<string>();
        foreach (Channel channel in FindObjectOfType<Channels>().NumberedChannels)
        {
            if (channel != null)
            {
                lines.Add(channel.Number.ToString("00") + " " + channel.Name + " " + (channel.IsEmpty() ? "" : Path.GetFileName(channel.CurrentEntry.FilePath)));
            }
        }
        text.text = string.Join("\n", lines);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
