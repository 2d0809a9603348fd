using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the channel numbers editor: the row's number (its position in the numbered list), the
/// channel's name and the labels the last check found, or nothing for a blank row; a mark when
/// selected.
/// </summary>
public class ChannelDisplay : MonoBehaviour
{
    public Channel channel;
    public bool selected;
    public TextMeshProUGUI text;
    private ChannelNumberEditor editor;
    private Channel checkedChannel;
    private string labels = "";

    void Start()
    {
        // Update reads the editor every frame, so an active ChannelNumberEditor must exist when
        // the row starts.
        editor = FindObjectOfType<ChannelNumberEditor>();
        GetComponent<Button>().onClick.AddListener(() => editor.HandleEntryClick(this));
    }

    void Update()
    {
        string line = "";
        if (channel != null)
        {
            // A row is numbered only when it sits directly under the numbered list: sibling index
            // 3 gives "03 ".
            line = transform.parent == editor.numberedChannelsList.Content ? transform.GetSiblingIndex().ToString("00") + " " : "";
            // Labels show only while this channel is the one last checked. Assigning another
            // channel hides them until the next check.
            line += channel.Name + (checkedChannel == channel ? labels : "");
        }
        text.text = line + (selected ? " <" : "");
    }

    public void CheckAll()
    {
        Check(true, true, true);
    }

    public void CheckErrors()
    {
        Check(true, false, false);
    }

    public void CheckWarnings()
    {
        Check(false, true, false);
    }

    public void CheckFlags()
    {
        Check(false, false, true);
    }

    private void Check(bool errors, bool warnings, bool flags)
    {
        checkedChannel = channel;
        if (channel == null)
        {
            return;
        }
        List<string> found = new List<string>();
        if (errors && channel.IsEmpty()) found.Add("EMPTY");
        if (errors && channel.HasBadPaths()) found.Add("BAD PATHS");
        if (errors && channel.HasMissingLengths()) found.Add("MISSING LENGTHS");
        if (warnings && channel.HasAbsolutePaths()) found.Add("NON-ROOT");
        if (warnings && channel.IsShort()) found.Add("SHORT");
        if (flags && channel.Flagged) found.Add("FLAGGED");
        if (flags && channel.playlist.Any(entry => entry.Flagged)) found.Add("FLAGGED FILE");
        // Each label gets two leading spaces, as in "  EMPTY  SHORT". When nothing is found, the
        // result is an empty string.
        labels = string.Concat(found.Select(label => "  " + label));
    }
}
