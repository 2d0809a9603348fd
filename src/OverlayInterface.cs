/*
 * Runs the on-screen overlay during playback. Each frame, ProcessInput turns input buttons into
 * tuner and current-channel actions, and then timers decide whether the message line and the
 * volume bar are visible. Volume and mute are read from PPrefs in Start. Every SetVolume call
 * writes them back, saves, and restarts the volume display timer. ShowMessage sets Message and
 * restarts its timer; Update shows the message until the timer runs out, then clears it. Aspect
 * ratios cycle through a list loaded from PPrefs JSON, with the aspectRatio field marking the
 * current position.
 */
using System.Collections.Generic;
using TMPro;
using Rewired;
using UnityEngine;
using System.Linq;

public class OverlayInterface : MonoBehaviour
{
    public TextMeshProUGUI channelName;
    public TextMeshProUGUI channelMetrics;
    public TextMeshProUGUI displayVolume;
    public TextMeshProUGUI displayMute;
    public PlaylistEditor playlistEditor;

    public InputLine numbersLine;

    public Metrics metrics;

    /// <summary>
    /// Both timers count down by Time.deltaTime in Update. Each display shows only while its timer
    /// is positive.
    /// </summary>
    float showVolumeTimer = 0;
    float showMessageTimer = 0;
    public string Message = "";
    public bool showName = false;
    private FakeTVTuner tuner;
    private Channels channels;
    public MeshRenderer currentScreen;
    AudioSource audio;

    bool mute;
    float volume = 100;
    /// <summary>
    /// Upper clamp for global volume. Values above 100 change the bar's characters, not its length.
    /// </summary>
    [SerializeField] public float maxVolume = 250;
    /// <summary>
    /// Upward wheel steps from exactly 100 whose size is below this value are dropped. Volume
    /// therefore rests at 100 unless a larger step comes or bodgeVolume is held.
    /// </summary>
    [SerializeField] public float stickyness = 2f;
    /// <summary>
    /// While a non-wheel axis is held, a change applies once every volumeTickRate frames. With 3,
    /// it applies on frames 0, 3, 6 and so on.
    /// </summary>
    [SerializeField] public int volumeTickRate = 3;
    int volumeTimer = 0;
    public List<AspectRatio> aspectRatios = new List<AspectRatio>();
    public AspectRatio aspectRatio = new AspectRatio();

    void Start()
    {
        tuner = FindObjectOfType<FakeTVTuner>();
        channels = FindObjectOfType<Channels>();
        volume = PPrefs.GetFloat("Volume", 100f);
        mute = PPrefs.GetBool("Mute");
        SetVolume(volume, mute);
        showVolumeTimer = PPrefs.GetFloat("ShowMessageTime", 1f);

        // When the key is missing from PPrefs storage, this non-empty default list is stored under
        // it. Start holds no AspectRatio between this list and the aspectRatio field.
        aspectRatios = PPrefs.GetJSON("AspectRatios", new List<AspectRatio>()
        {
            new AspectRatio(),
            new AspectRatio(4, 3),
            new AspectRatio(16, 9),
            new AspectRatio(16, 10),
            new AspectRatio(4, 4),
            new AspectRatio(9, 16)
        });
    }

    // Update is called once per frame
    void Update()
    {
        ProcessInput();

        showVolumeTimer -= Time.deltaTime;
        showMessageTimer -= Time.deltaTime;
        // While its timer is positive the message is redrawn every frame. Once the timer expires,
        // Message itself is cleared.
        if (showMessageTimer > 0)
        {
            channelName.text = Message;
        }
        else
        {
            Message = "";
            channelName.text = Message;
        }

        if (showVolumeTimer > 0)
        {
            string text = "";
            // Builds a bar of at most 100 characters in layers. For example, volume 60 gives 60
            // '|'. Volume 150 gives 50 ':' then 50 '|'. Volume 250 gives 50 '|' then 50 ':'.
            for (int i = 0; i < 100; i++)
            {
                if (i < volume - 200)
                {
                    text += "|";
                }
                else if (i < volume - 100)
                {
                    text += ":";
                }
                else if (i < volume)
                {
                    text += "|";
                }
            }
            displayVolume.text = text;
            displayVolume.color = (mute ? Theme.GetColor("OverlayVolumeMutedText") : Theme.GetColor("OverlayVolumeText"));
            displayVolume.gameObject.SetActive(true);
            displayMute.gameObject.SetActive(mute);
        }
        else
        {
            displayVolume.gameObject.SetActive(false);
            displayMute.gameObject.SetActive(false);
        }
    }

    public void ShowMessage (string message)
    {
        showMessageTimer = PPrefs.GetFloat("ShowMessageTime", 1f);
        Message = message;
    }

    // Called when a new channel is selected
    public void ShowChannel ()
    {
        // Static or unplayable channels show a blank name, but their number still appears on the
        // numbers line.
        if (!tuner.currentChannel.Static && tuner.currentChannel.Playable)
        {
            ShowMessage(tuner.currentChannel.Name);
        }
        else
        {
            ShowMessage("");
        }

        // The "00" format pads single digits, so channel 5 shows as 05.
        numbersLine.ShowMessage(tuner.currentChannelNumber.ToString("00"));
    }

    // Parse input during overlay
    private void ProcessInput ()
    {
        if (RW.Input.GetButtonDown("newChannel"))
        {
            channels.NewChannel();
        }

        if (RW.Input.GetButtonDown("importVideos"))
        {
            tuner.currentChannel.ImportVideos();
        }

        if (RW.Input.GetButtonDown("importDirectory"))
        {
            tuner.currentChannel.ImportDirectory();
        }

        if (RW.Input.GetButtonDown("getData"))
        {
            MetaDataScanner.Scan(tuner.currentChannel.playlist);
        }

        if (RW.Input.GetButtonDown("openChannel"))
        {
            tuner.OpenChannel();
        }

        if (RW.Input.GetButtonDown("saveAs"))
        {
            tuner.currentChannel.SaveAs();
        }

        if (RW.Input.GetButtonDown("save"))
        {
            tuner.currentChannel.Save();
        }

        if (RW.Input.GetButtonDown("scanChannels"))
        {
            channels.ScanForChannels();
        }

        if (RW.Input.GetButtonDown("explorer"))
        {
            if (tuner.currentChannel.Playable)
            {
                ExplorerWindow.Launch(tuner.currentChannel.CurrentEntry.WindowsDirectory);
            }
        }

        if (RW.Input.GetButtonDown("vlc"))
        {
            if (tuner.currentChannel.Playable)
            {
                ExplorerWindow.Launch(tuner.currentChannel.CurrentEntry.WindowsPath);
            }
        }

        if (RW.Input.GetButtonDown("subtitles"))
        {
            // Subtitle tracks wrap to 0 after the last one the player reports.
            int nextTrack = tuner.currentChannel.SubtitleTrack + 1;
            if (nextTrack >= tuner.player.GetSubtitleTracksCount())
            {
                nextTrack = 0;
            }
            ShowMessage(tuner.SetSubtitleTrack(nextTrack));
        }

        if (RW.Input.GetButtonDown("audioTrack"))
        {
            int nextTrack = tuner.currentChannel.AudioTrack + 1;
            // Audio tracks wrap to index 1, not 0 as subtitles do.
            if (nextTrack >= tuner.player.GetAudioTracksCount())
            {
                nextTrack = 1;
            }
            ShowMessage(tuner.SetAudioTrack(nextTrack));
        }
        
        if (RW.Input.GetButtonDown("aspect"))
        {
            SetAspectRatio(NextAspectRatio());
        }

        if (RW.Input.GetButtonDown("freeAspect"))
        {
            SetAspectRatio(new AspectRatio());
        }

        if (RW.Input.GetButtonDown("fit"))
        {
            SetFitMode(FitModes.Next(tuner.currentChannel.FitMode));
        }

        if (RW.Input.GetButtonDown("letterbox"))
        {
            SetFitMode(FitMode.LETTERBOX);
        }

        if (RW.Input.GetButtonDown("crop"))
        {
            SetFitMode(FitMode.CROP);
        }

        if (RW.Input.GetButtonDown("stretch"))
        {
            SetFitMode(FitMode.STRETCH);
        }

        if (RW.Input.GetButtonDown("flag"))
        {
            // The flag toggle is saved to the channel at once, before the message is shown.
            tuner.currentChannel.Flagged = !tuner.currentChannel.Flagged;
            tuner.currentChannel.Save();
            if (tuner.currentChannel.Flagged)
            {
                ShowMessage("FLAGGED");
            }
            else
            {
                ShowMessage("UN-FLAGGED");
            }
        }

        if (RW.Input.GetButtonDown("flagFile"))
        {
            tuner.currentChannel.CurrentEntry.Flagged = !tuner.currentChannel.CurrentEntry.Flagged;
            tuner.currentChannel.Save();
            if (tuner.currentChannel.CurrentEntry.Flagged)
            {
                ShowMessage("FLAGGED FILE");
            }
            else
            {
                ShowMessage("UN-FLAGGED FILE");
            }
        }

        if (RW.Input.GetButtonDown("exportChannel"))
        {
            Exporter.ExportChannel(tuner.currentChannel);
        }

        if (RW.Input.GetButtonDown("mute"))
        {
            mute = !mute;
            SetVolume(volume, mute);
        }

        // An input counts as the wheel when the volume axis and the wheel axis read the same
        // value.
        float axis = RW.Input.GetAxis("volume");
        float wheel = RW.Input.GetAxis("wheel");
        if (axis != 0)
        {
            // Stickiness only applies to upward wheel input at exactly 100. With stickyness 2, an
            // axis of 1 is dropped, while an axis of 3 passes and volume becomes 103.
            if (volume == 100 && (axis > 0 && axis == wheel) && !RW.Input.GetButton("bodgeVolume") && Mathf.Abs(axis) < stickyness)
            {
                axis = 0;
            }
        }

        // Wheel input skips the tick-rate gate, so every wheel step applies. Held axes apply only
        // when volumeTimer is 0.
        if (axis != 0 && (volumeTimer == 0 || axis == wheel))
        {
            if (RW.Input.GetButton("bodgeVolume"))
            {
                // With bodgeVolume held, the axis changes the current channel's percentage instead
                // of global volume. SetChannelVolume clamps the result to 0–300.
                float percent = tuner.currentChannel.VolumePercent + axis;
                SetChannelVolume(percent);
            }
            else
            {
                volume += axis;
                volume = Mathf.Clamp(volume, 0, maxVolume);
                // Rounding keeps volume whole, so the exact check against 100 above can match.
                volume = Mathf.Round(volume);
                SetVolume(volume, mute);
            }
        }

        // While an axis is non-zero, volumeTimer cycles from 0 to volumeTickRate−1. It resets on
        // release, so the next press applies at once.
        if (axis != 0)
        {
            volumeTimer++;
            if (volumeTimer >= volumeTickRate)
            {
                volumeTimer = 0;
            }
        }
        else
        {
            volumeTimer = 0;
        }

    }

    public void SetAspectRatio (AspectRatio aspect)
    {
        foreach (AspectRatio ratio in aspectRatios)
        {
            Debug.Log("AspectRatio: " + ratio.ToVector2().ToString());
        }
        Debug.Log("SetAspectRatio: " + aspect.ToVector2().ToString());
        tuner.SetAspectRatio(aspect);
        if (aspect.x == 0 && aspect.y == 0)
        {
            ShowMessage("Free Aspect");
        }
        else
        {
            ShowMessage(aspect.x.ToString() + " : " + aspect.y.ToString());
        }
    }

    /// <summary>
    /// Looks for the current aspectRatio in the list and returns the next entry, wrapping around.
    /// With six entries, index 5 leads to index 0. If the current value is not found, it returns
    /// the first entry without storing it in aspectRatio. An empty list gives a new AspectRatio.
    /// </summary>
    public AspectRatio NextAspectRatio ()
    {
        for (int i = 0; i < aspectRatios.Count; i++)
        {
            if (aspectRatios[i].Equals(aspectRatio))
            {
                int next = i + 1;
                if (next >= aspectRatios.Count)
                {
                    next = 0;
                }
                aspectRatio = aspectRatios[next];
                return aspectRatios[next];
            }
        }

        if (aspectRatios.Count > 0) {

            return aspectRatios[0];
        }

        return new AspectRatio();
    }

    public void SetVolume (float volume, bool mute)
    {
        // Every volume change restarts the display timer and saves volume and mute to disk at
        // once.
        showVolumeTimer = PPrefs.GetFloat("ShowMessageTime", 1f);
        tuner.SetVolume(volume, mute);
        PPrefs.SetFloat("Volume", volume);
        PPrefs.SetBool("Mute", mute);
        PPrefs.Save();
    }

    public void SetChannelVolume (float volumePercent)
    {
        volumePercent = Mathf.Clamp(volumePercent, 0, 300);
        ShowMessage("Channel Volume " + volumePercent.ToString() + "%");
        tuner.SetChannelVolume(volumePercent);
        // After the channel percentage changes, the global volume and mute are reapplied through
        // the tuner.
        tuner.SetVolume(volume, mute);
    }

    private void SetFitMode(FitMode mode)
    {
        ShowMessage(FitModes.Name(mode));
        tuner.SetFitMode(mode);
    }
}
