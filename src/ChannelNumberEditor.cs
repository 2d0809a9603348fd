/*
 * Builds the channel-ordering editor. Start creates a toolbar of buttons whose actions either
 * rescan channels, hand a channel to the tuner and switch menu pages, or run save, check, import
 * or export work. Sync rebuilds two reorderable lists of ChannelDisplay rows from the Channels
 * component: the numbered list gets extra empty slots, and the unlisted list is sized exactly. The
 * Channels list field holds every row in both lists, and selection and the bulk buttons iterate
 * over it. When the editor is hidden, PushToChannels writes each row's list position back into its
 * channel. A rescan follows unless a button already switched pages.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChannelNumberEditor : MonoBehaviour
{
    public ChannelDisplay prefab;
    public Button buttonPrefab;
    public UnityEngine.UI.Extensions.ReorderableList numberedChannelsList;
    public UnityEngine.UI.Extensions.ReorderableList unlistedChannelsList;
    public UnityEngine.UI.Extensions.ReorderableList buttonList;
    private FakeTVTuner tuner;
    private OverlayInterface ui;
    private Channels channels;
    /// <summary>
    /// Holds the rows of both lists. The Add and Remove entry methods keep it in step with the
    /// children they create and destroy.
    /// </summary>
    public List<ChannelDisplay> Channels = new List<ChannelDisplay>();
    public ChannelDisplay selected;
    /// <summary>
    /// Sets how many empty rows Sync keeps after the numbered channels. For example, 12 numbered
    /// channels give 22 rows, so an entry can be dragged to a number past the last one in use.
    /// </summary>
    public int extraNumberedChannels = 10;
    /// <summary>
    /// OnEnable resets this to true. Buttons that rescan themselves and then leave the page set it
    /// to false, so OnDisable skips its own ScanForChannels.
    /// </summary>
    private bool scanOnDisable = true;

    // Start is called before the first frame update
    void Start()
    {
        tuner = FindObjectOfType<FakeTVTuner>();
        ui = FindObjectOfType<OverlayInterface>();
        channels = FindObjectOfType<Channels>();

        AddButton("Sync", () =>
        {
            Sync();
        });

        AddButton("New", () =>
        {
            channels.ScanForChannels();
            channels.NewChannel();
            scanOnDisable = false;
            Menus.SwitchPage(MenuPages.PLAYLIST);
        });

        AddButton("Open", () =>
        {
            channels.ScanForChannels();
            tuner.OpenChannel();
            scanOnDisable = false;
            Menus.SwitchPage(MenuPages.PLAYLIST);
        });

        // A blank label with an empty action makes a spacer in the toolbar. It is still an enabled
        // button because the action is not null.
        AddButton("", () =>
        {

        });

        AddButton("Edit", () =>
        {
            if (selected != null && selected.channel != null)
            {
                // Unlisted channels are passed to the tuner as objects. Numbered ones are chosen
                // through currentChannelNumber, which is set before the rescan.
                if (selected.channel.Unlisted)
                {
                    channels.ScanForChannels();
                    tuner.PlayUnlistedChannel(selected.channel);
                }
                else
                {
                    tuner.currentChannelNumber = selected.channel.Number;
                    channels.ScanForChannels();
                }

                scanOnDisable = false;
                Menus.SwitchPage(MenuPages.PLAYLIST);
            }
        });

        // Uses the same selection logic as Edit, but switches to MenuPages.SAME instead of the
        // playlist page.
        AddButton("Play", () =>
        {
            if (selected != null && selected.channel != null)
            {
                if (selected.channel.Unlisted)
                {
                    channels.ScanForChannels();
                    tuner.PlayUnlistedChannel(selected.channel);
                }
                else
                {
                    tuner.currentChannelNumber = selected.channel.Number;
                    channels.ScanForChannels();
                }
                scanOnDisable = false;
                Menus.SwitchPage(MenuPages.SAME);
            }
        });

        AddButton("", () =>
        {

        });

        AddButton("Save", () =>
        {
            foreach (ChannelDisplay channelDisplay in Channels)
            {
                // The null-conditional is needed because padding rows in the numbered list carry
                // no channel.
                channelDisplay.channel?.Save();
            }
        });

        AddButton("", () =>
        {

        });

        AddButton("Check", () =>
        {
            foreach (ChannelDisplay channelDisplay in Channels)
            {
                channelDisplay.CheckAll();
            }
        });

        AddButton("Errors", () =>
        {
            foreach (ChannelDisplay channelDisplay in Channels)
            {
                channelDisplay.CheckErrors();
            }
        });

        AddButton("Warnings", () =>
        {
            foreach (ChannelDisplay channelDisplay in Channels)
            {
                channelDisplay.CheckWarnings();
            }
        });

        AddButton("Flags", () =>
        {
            foreach (ChannelDisplay channelDisplay in Channels)
            {
                channelDisplay.CheckFlags();
            }
        });
        AddButton("", () =>
        {

        });

        AddButton("Export", () =>
        {
            FindObjectOfType<Channels>().ExportListFile();
        });

        AddButton("Export Num", () =>
        {
            FindObjectOfType<Channels>().ExportNumberedListFile();
        });

        AddButton("Import", () =>
        {
            FindObjectOfType<Channels>().ImportListFile();
        });

        AddButton("Import Num", () =>
        {
            FindObjectOfType<Channels>().ImportNumberedListFile();
        });
    }

    private Button AddButton (string name, System.Action action)
    {
        // Each button is parented to the button list's content, so buttons lay out in the order
        // Start creates them.
        Button button = Instantiate(buttonPrefab, buttonList.Content);
        button.image.color = Theme.GetColor("NumbersEditorBackground");
        // Only a null action leaves the button disabled. Every call in Start passes a lambda.
        button.enabled = (action != null);
        TextMeshProUGUI text = button.GetComponentInChildren<TextMeshProUGUI>();
        text.text = name;
        text.color = Theme.GetColor("NumbersEditorText");
        // The call is wrapped in a lambda because onClick takes a UnityAction, not a
        // System.Action.
        button.onClick.AddListener(() => { action(); });
        return button;
    }

    private void OnEnable()
    {
        scanOnDisable = true;
    }

    public void OnDisable()
    {
        // Writes the list order back into the channels each time the editor is hidden, then rescans
        // unless an action already switched the page itself.
        PushToChannels();
        if (scanOnDisable)
        {
            channels.ScanForChannels();
        }
    }

    public void PushToChannels ()
    {
        // Child order in the numbered list becomes the numbering: the row at position i gets
        // Number i and is marked listed. For example, dragging an entry to the fourth row makes it
        // channel 3. Empty rows are skipped, so the channels after a gap keep their positions as
        // numbers.
        for (int i = 0; i < numberedChannelsList.Content.childCount; i++)
        {
            ChannelDisplay display = numberedChannelsList.Content.GetChild(i).GetComponent<ChannelDisplay>();
            if (display.channel != null)
            {
                display.channel.Number = i;
                display.channel.Unlisted = false;
                display.channel.Save();
            }
        }

        // Unlisted rows keep their existing Number; only the Unlisted flag is set.
        for (int i = 0; i < unlistedChannelsList.Content.childCount; i++)
        {
            ChannelDisplay display = unlistedChannelsList.Content.GetChild(i).GetComponent<ChannelDisplay>();
            if (display.channel != null)
            {
                display.channel.Unlisted = true;
                display.channel.Save();
            }
        }
    }

    public void Sync()
    {
        // The rescan runs first, so NumberedChannels and UnlistedChannels match the current files
        // before the list sizes are fitted to them.
        channels.ScanForChannels();

        // One counter is shared by all four resize loops, so together they stop after 1,000,000
        // additions or removals.
        int safetyCounter = 0;

        // Rows are removed from the front until the count equals numbered channels plus padding.
        // Which rows go does not matter, because every row's channel is reassigned below.
        while (numberedChannelsList.Content.childCount > (channels.NumberedChannels.Count + extraNumberedChannels) && safetyCounter < 1000000)
        {
            safetyCounter++;
            RemoveNumberedEntry();
        } 
        
        while (numberedChannelsList.Content.childCount < channels.NumberedChannels.Count + extraNumberedChannels && safetyCounter < 1000000)
        {
            safetyCounter++;
            AddNumberedEntry();
        }

        for (int i = 0; i < numberedChannelsList.Content.childCount; i++)
        {
            ChannelDisplay display = numberedChannelsList.Content.GetChild(i).GetComponent<ChannelDisplay>();
            // Rows beyond the numbered channel count become empty padding slots.
            if (i < channels.NumberedChannels.Count)
            {
                display.channel = channels.NumberedChannels[i];
                // Marks the row holding the tuner's current channel, so the highlight follows
                // playback.
                display.selected = (tuner.currentChannel == display.channel);
            }
            else
            {
                display.channel = null;
            }
        }

        while (unlistedChannelsList.Content.childCount > channels.UnlistedChannels.Count && safetyCounter < 1000000)
        {
            safetyCounter++;
            RemoveUnlistedEntry();
        }
        while (unlistedChannelsList.Content.childCount < channels.UnlistedChannels.Count && safetyCounter < 1000000)
        {
            safetyCounter++;
            AddUnlistedEntry();
        }
        for (int i = 0; i < unlistedChannelsList.Content.childCount; i++)
        {
            ChannelDisplay display = unlistedChannelsList.Content.GetChild(i).GetComponent<ChannelDisplay>();
            if (i < channels.UnlistedChannels.Count)
            {
                display.channel = channels.UnlistedChannels[i];
                display.selected = (tuner.currentChannel == display.channel);
            }
            else
            {
                display.channel = null;
            }
        }

        // The selection is rebuilt from the rows' flags. If several rows are flagged, the last one
        // in Channels wins.
        selected = null;
        foreach (ChannelDisplay display in Channels)
        {
            if (display.selected)
            {
                selected = display;
            }
        }
    }

    private void AddNumberedEntry()
    {
        ChannelDisplay display = Instantiate(prefab, numberedChannelsList.Content);
        Channels.Add(display);
    }

    private void RemoveNumberedEntry()
    {
        Transform child = numberedChannelsList.Content.GetChild(0);
        // The child is detached before Destroy because Destroy only takes effect at the end of the
        // frame. Without this, childCount would not drop, and the loops in Sync would keep getting
        // the same child at index 0.
        child.SetParent(null);
        Destroy(child.gameObject);
        // GetComponent still works here because the object is not yet destroyed within this frame.
        Channels.Remove(child.GetComponent<ChannelDisplay>());
    }

    private void AddUnlistedEntry()
    {
        ChannelDisplay display = Instantiate(prefab, unlistedChannelsList.Content);
        Channels.Add(display);
    }

    private void RemoveUnlistedEntry()
    {
        Transform child = unlistedChannelsList.Content.GetChild(0);
        child.SetParent(null);
        Destroy(child.gameObject);
        Channels.Remove(child.GetComponent<ChannelDisplay>());
    }

    public void HandleEntryClick (ChannelDisplay channel)
    {
        SelectSingle(channel);
    }

    /// <summary>
    /// Toggles the clicked entry and clears every other row. Clicking the selected entry again
    /// therefore leaves nothing selected and sets selected to null.
    /// </summary>
    private void SelectSingle (ChannelDisplay entry)
    {
        foreach (ChannelDisplay display in Channels)
        {
            if (display == entry)
            {
                display.selected = !display.selected;
                if (display.selected)
                {
                    selected = entry;
                }
                else
                {
                    selected = null;
                }
            }
            else
            {
                display.selected = false;
            }
        }
    }
}
