using UMP;
using UnityEngine;

/// <summary>
/// Plays the current channel on the screen: its current entry from where it was left, with its
/// tracks, volume and picture. Static stands in while no channel plays.
/// </summary>
public class FakeTVTuner : MonoBehaviour
{
    public Channel currentChannel = new Channel { Name = "Static", Static = true };
    public int currentChannelNumber;
    public UniversalMediaPlayer player;
    public MeshRenderer screen;

    private Channel staticChannel;
    private Channels channels;
    private OverlayInterface overlay;
    /// <summary>
    /// The screen's scale at Awake, the area every fit mode sizes the picture in.
    /// </summary>
    private Vector3 area;
    private AspectRatio aspectRatio = new AspectRatio();
    private float volume = 100;
    private bool mute;

    void Awake()
    {
        staticChannel = currentChannel;
        channels = FindObjectOfType<Channels>();
        overlay = FindObjectOfType<OverlayInterface>();
        area = screen.transform.localScale;
    }

    void Update()
    {
        Entry entry = currentChannel.CurrentEntry;
        if (entry == null || !player.IsPlaying)
        {
            return;
        }
        entry.CurrentTime = player.Time;
        if (entry.Length > 0 && entry.CurrentTime >= entry.Length)
        {
            currentChannel.CurrentEntryIndex = (currentChannel.CurrentEntryIndex + 1) % currentChannel.playlist.Count;
            currentChannel.CurrentEntry.CurrentTime = 0;
            Play(currentChannel);
        }
    }

    /// <summary>
    /// Plays the channel numbered currentChannelNumber, or static where there is none.
    /// </summary>
    public void Tune()
    {
        Channel channel = null;
        if (currentChannelNumber >= 0 && currentChannelNumber < channels.NumberedChannels.Count)
        {
            channel = channels.NumberedChannels[currentChannelNumber];
        }
        Play(channel ?? staticChannel);
    }

    public void PlayUnlistedChannel(Channel channel)
    {
        Play(channel);
    }

    public void OpenChannel()
    {
        string[] paths = FileBrowser.OpenFilePanel("Open Channel", Paths.Channels, "tv", false);
        if (paths.Length > 0)
        {
            Play(Channel.Load(paths[0]));
        }
    }

    private void Play(Channel channel)
    {
        currentChannel = channel;
        if (channel.Playable)
        {
            player.Path = channel.CurrentEntry.FullPath;
            player.AudioTrack = channel.AudioTrack;
            player.SubtitleTrack = channel.SubtitleTrack;
            player.Play();
            player.Time = channel.CurrentEntry.CurrentTime;
            SetVolume(volume, mute);
            FitScreen();
        }
        else
        {
            player.Stop();
        }
        overlay.ShowChannel();
    }

    public string SetSubtitleTrack(int track)
    {
        currentChannel.SubtitleTrack = track;
        player.SubtitleTrack = track;
        return "SUBTITLES " + track;
    }

    public string SetAudioTrack(int track)
    {
        currentChannel.AudioTrack = track;
        player.AudioTrack = track;
        return "AUDIO " + track;
    }

    public void SetVolume(float volume, bool mute)
    {
        this.volume = volume;
        this.mute = mute;
        player.Volume = mute ? 0 : volume * currentChannel.VolumePercent / 100;
    }

    public void SetChannelVolume(float volumePercent)
    {
        currentChannel.VolumePercent = volumePercent;
        currentChannel.Save();
    }

    public void SetAspectRatio(AspectRatio ratio)
    {
        aspectRatio = ratio;
        FitScreen();
    }

    public void SetFitMode(FitMode mode)
    {
        currentChannel.FitMode = mode;
        FitScreen();
    }

    /// <summary>
    /// Sizes the screen to the picture's aspect, the ratio's or for free aspect the video's:
    /// LETTERBOX fits it inside the area, CROP covers the area and STRETCH fills it.
    /// </summary>
    private void FitScreen()
    {
        Vector2 size = aspectRatio.x == 0 && aspectRatio.y == 0 ? player.GetTextureSize() : aspectRatio.ToVector2();
        float areaAspect = area.x / area.y;
        float aspect = size.x > 0 && size.y > 0 ? size.x / size.y : areaAspect;
        Vector3 scale = area;
        bool wider = aspect > areaAspect;
        if ((currentChannel.FitMode == FitMode.LETTERBOX && wider) || (currentChannel.FitMode == FitMode.CROP && !wider))
        {
            scale.y = area.x / aspect;
        }
        else if (currentChannel.FitMode != FitMode.STRETCH)
        {
            scale.x = area.y * aspect;
        }
        screen.transform.localScale = scale;
    }
}
