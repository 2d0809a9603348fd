using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WindowsInput;
using WindowsInput.Native;
using Xunit;

/// <summary>One short test for each job, through the scene.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Each value is saved before Restart, so what is read back after it comes from storage and not
    /// from memory.
    /// </summary>
    [Fact]
    public void Settings_are_kept_across_restarts()
    {
        Run("");
        PPrefs.SetInt("Answer", 42);
        PPrefs.SetJSON("Ratio", new AspectRatio(4, 3));
        PPrefs.Save();
        Restart();
        Run("");
        Assert.Equal(42, PPrefs.GetInt("Answer"));
        Assert.Equal(new AspectRatio(4, 3), PPrefs.GetJSON<AspectRatio>("Ratio"));
        PPrefs.DeleteKey("Answer");
        Assert.False(PPrefs.HasKey("Answer"));
        // Ratio is checked only after a restart, so the assertion covers what DeleteAll left in
        // storage.
        PPrefs.DeleteAll();
        Restart();
        Run("");
        Assert.False(PPrefs.HasKey("Ratio"));
    }

    [Fact]
    public void Themes_colour_the_menus_and_load_save_and_reload()
    {
        Run("", "menu", "menu", "");
        Button controls = Find<Transform>("MainMenuButtons").GetChild(0).GetComponent<Button>();
        Assert.Equal(new Color(0.8f, 0.2f, 0.2f), controls.image.color);
        Assert.Equal(Color.white, controls.GetComponentInChildren<TextMeshProUGUI>().color);

        Theme theme = Scene.Theme;
        theme.SolidTheme();
        theme.SaveThemeAs("Dark");
        Assert.True(File.Exists("Settings/Themes/Dark.thm"));
        Assert.Equal("Dark", PPrefs.GetString("CurrentThemeName"));
        // LoadDefault puts the stored name and the live button colour back, so the later check
        // against MainMenuStripe4 shows that the Dark file itself was applied.
        theme.LoadDefault();
        Assert.Equal("Default", PPrefs.GetString("CurrentThemeName"));
        Assert.Equal(new Color(0.8f, 0.2f, 0.2f), controls.image.color);
        Run("send Theme LoadTheme", Path.GetFullPath("Settings/Themes/Dark.thm"));
        Assert.Equal("Dark", theme.CurrentThemeName);
        Assert.Equal(Theme.GetColor("MainMenuStripe4"), controls.image.color);
        // An empty answer to the file dialog is a cancel, so the theme stays Dark.
        Run("send Theme LoadTheme", "");
        Assert.Equal("Dark", theme.CurrentThemeName);
        // The current theme name survives a restart; the restarted scene has a new Theme, so it is
        // fetched again.
        Assert.Equal("Dark", Restart().Theme.CurrentThemeName);
        theme = Scene.Theme;

        theme.AddColor();
        theme.Alphabetize();
        // Alphabetize must give the same order as a current-culture sort of the names.
        Assert.Equal(theme.ThemeSetting.Colors.Select(c => c.Name).OrderBy(n => n, System.StringComparer.CurrentCulture), theme.ThemeSetting.Colors.Select(c => c.Name));
        theme.RandomizeTheme();
        theme.SaveTheme();
        theme.ReloadCurrent();
        // After randomise, save and reload, the colour in the setting and the colour looked up by
        // name must agree.
        Assert.Equal(theme.ThemeSetting.Colors.First(c => c.Name == "Color 10").Color, Theme.GetColor("Color 10"));

        theme.LoadTheme("Missing");
        // The error names the path built from the theme name.
        Assert.Contains("Theme Not Found: Settings/Themes/Missing.thm", Errors.ToString());
    }

    [Fact]
    public void Menu_pages_open_by_actions_and_main_menu_buttons()
    {
        Run("");
        Assert.Equal(MenuPages.SAME, Menus.CurrentPage);
        Run("menu");
        Assert.False(Scene.Overlay.gameObject.activeSelf);
        Assert.Contains("MainMenuButton: Channels", Run("menu"));
        Run("click Preferences");
        Assert.True(GameObject.Find("Preferences") != null);
        // Pressing a page's own action while on that page goes back to SAME.
        Run("editPreferences");
        Assert.Equal(MenuPages.SAME, Menus.CurrentPage);
        Run("editControls", "closeMenu", "menu", "click Controls");
        Assert.Equal(MenuPages.CONTROLS, Menus.CurrentPage);
        Assert.True(GameObject.Find("Controls") != null);
    }

    [Fact]
    public void Mouse_pointer_follows_auto_show_and_hide()
    {
        Run("");
        Assert.True(Cursor.visible);
        MousePointer.ToggleAuto();
        // With auto on, the pointer hides and locks and the spinner runs.
        Run("menu", "");
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Find<Spinner>("Spinner").enabled);
        MousePointer.Show();
        Run("");
        Assert.True(Cursor.visible);
        Assert.False(Find<Spinner>("Spinner").enabled);
        MousePointer.Hide();
        Assert.False(Cursor.visible);
        Restart();
        Run("");
        Assert.False(Find<MousePointer>("MousePointer").ShowAuto);
    }

    [Fact]
    public void Channels_are_scanned_tuned_opened_and_created()
    {
        // Films has two 50 ms entries; Extra has number 0 and is unlisted.
        SaveChannel("News", 1, false, 1000);
        SaveChannel("Films", 3, false, 50, 50);
        SaveChannel("Extra", 0, true, 1000);
        Tuner.currentChannelNumber = 1;
        string output = Run("");
        // NumberedChannels is indexed by channel number, so slots 0 and 2 stay null.
        Assert.Equal(new[] { null, "News", null, "Films" }, Scene.Channels.NumberedChannels.Select(c => c?.Name));
        Assert.Equal("Extra", Scene.Channels.UnlistedChannels.Single().Name);
        Assert.Contains("ChannelName: News", output);
        Assert.Contains("NumbersLine: 01", output);
        Assert.EndsWith("News0.mp4", Tuner.player.Path);

        Run("openChannel", "Channels/Films.tv");
        Assert.Equal("Films", Tuner.currentChannel.Name);
        // 0.1 s is past the end of the first 50 ms entry, so playback has moved on to entry 1.
        Run("wait 0.1");
        Assert.Equal(1, Tuner.currentChannel.CurrentEntryIndex);
        Assert.EndsWith("Films1.mp4", Tuner.player.Path);
        // A cancelled dialog keeps the channel already open.
        Run("openChannel", "");
        Assert.Equal("Films", Tuner.currentChannel.Name);

        Run("newChannel");
        Assert.True(File.Exists("Channels/New Channel.tv"));
        Assert.Equal("New Channel", Tuner.currentChannel.Name);
        // A second new channel takes the next free name instead of overwriting the first file.
        Run("newChannel");
        Assert.True(File.Exists("Channels/New Channel 2.tv"));
    }

    [Fact]
    public void Channel_is_edited_from_the_overlay()
    {
        SaveChannel("Show", 1);
        Directory.CreateDirectory("Videos");
        WriteWav("Videos/a.wav", 1000);
        File.WriteAllText("Videos/b.mp4", "");
        Tuner.currentChannelNumber = 1;
        // Every dialog here is answered with an empty string and cancelled, so nothing is
        // imported, exported or saved.
        Run("", "importVideos", "", "importDirectory", "", "exportChannel", "", "saveAs", "");
        Assert.Empty(Tuner.currentChannel.playlist);
        Assert.Equal(new[] { "Show.tv" }, Directory.GetFiles("Channels").Select(Path.GetFileName));
        // Several files come in one answer joined by '|'; they are stored relative to the working
        // folder.
        Run("importVideos", Path.GetFullPath("Videos/a.wav") + "|" + Path.GetFullPath("Videos/b.mp4"));
        Channel show = Tuner.currentChannel;
        Assert.Equal(new[] { "Videos/a.wav", "Videos/b.mp4" }, show.playlist.Select(e => e.FilePath));
        // Importing the folder adds both files again, giving four entries; getData reads 1000 ms
        // from the WAV, cannot read the empty MP4 and leaves its length at 0.
        Run("importDirectory", Path.GetFullPath("Videos"), "getData", "save");
        Assert.Equal(new long[] { 1000, 0, 1000, 0 }, Channel.Load("Channels/Show.tv").playlist.Select(e => e.Length));
        Assert.Contains("Couldn't read the length of Videos/b.mp4", Errors.ToString());

        Assert.Contains("ChannelName: FLAGGED", Run("flag"));
        Assert.Contains("ChannelName: FLAGGED FILE", Run("flagFile"));
        Channel saved = Channel.Load("Channels/Show.tv");
        Assert.True(saved.Flagged && saved.playlist[0].Flagged);
        Run("exportChannel", "show.m3u", "saveAs", "Copy.tv");
        Assert.Equal(show.playlist.Select(e => e.FullPath), File.ReadAllLines("show.m3u"));
        Assert.Equal(4, Channel.Load("Copy.tv").playlist.Count);

        // A shell script named explorer.exe appends its arguments to explorer.log, one line per
        // call.
        File.WriteAllText("explorer.exe", "#!/bin/sh\nprintf '%s\\n' \"$*\" >> explorer.log\n");
        // Mode 0755: the owner may write, and everyone may read and run it.
        File.SetUnixFileMode("explorer.exe", (UnixFileMode)0b111_101_101);
        // Folder goes first on PATH so this script is found before any other of that name.
        System.Environment.SetEnvironmentVariable("PATH", Folder + ":" + System.Environment.GetEnvironmentVariable("PATH"));
        Run("explorer", "vlc");
        // The calls run in other processes, so poll up to 100 × 50 ms = 5 s for both lines.
        for (int i = 0; i < 100 && (!File.Exists("explorer.log") || File.ReadAllLines("explorer.log").Length < 2); i++) System.Threading.Thread.Sleep(50);
        // The two calls may finish in either order; sorting by length puts the shorter line first,
        // which is where the directory is expected.
        Assert.Equal(new[] { show.CurrentEntry.WindowsDirectory, show.CurrentEntry.WindowsPath }, File.ReadAllLines("explorer.log").OrderBy(l => l.Length));
    }

    /// <summary>
    /// Writes a silent 16-bit mono PCM WAV at 8000 Hz, so the length reader has a real duration to
    /// find.
    /// </summary>
    static void WriteWav(string path, int milliseconds)
    {
        // Two bytes per sample: 1000 ms gives 8000 × 1000 / 1000 × 2 = 16000 data bytes. rate ×
        // milliseconds must fit in an int, so milliseconds stays below about 268000.
        int rate = 8000, bytes = rate * milliseconds / 1000 * 2;
        using var writer = new BinaryWriter(File.Create(path));
        // The RIFF size counts everything after its own field: 36 header bytes plus the data.
        writer.Write("RIFF"u8); writer.Write(36 + bytes); writer.Write("WAVEfmt "u8); writer.Write(16);
        // Format 1 (PCM), one channel, the sample rate, then the byte rate of rate × 2.
        writer.Write((short)1); writer.Write((short)1); writer.Write(rate); writer.Write(rate * 2);
        // Block align 2 and 16 bits per sample, then the zeroed data.
        writer.Write((short)2); writer.Write((short)16); writer.Write("data"u8); writer.Write(bytes); writer.Write(new byte[bytes]);
    }

    [Fact]
    public void Picture_follows_aspect_ratio_and_fit_mode()
    {
        SaveChannel("Show", 1, false, 1000);
        Tuner.currentChannelNumber = 1;
        Run("");
        // The screen spans 16 × 9. A 4:3 letterbox keeps height 9 and width 9 × 4/3 = 12; crop
        // keeps width 16 and height 16 × 3/4 = 12.
        Transform screen = Tuner.screen.transform;
        Assert.Contains("ChannelName: 4 : 3", Run("aspect"));
        Assert.Equal(new Vector3(12, 9, 1), screen.localScale);
        Assert.Contains("ChannelName: Crop", Run("fit"));
        Assert.Equal(new Vector3(16, 12, 1), screen.localScale);
        Assert.Contains("ChannelName: Stretch", Run("fit"));
        Assert.Equal(new Vector3(16, 9, 1), screen.localScale);
        Assert.Contains("ChannelName: Letterbox", Run("fit"));
        Assert.Equal(FitMode.LETTERBOX, Tuner.currentChannel.FitMode);
        Assert.Contains("ChannelName: 16 : 9", Run("aspect"));
        Assert.Equal(new Vector3(16, 9, 1), screen.localScale);
        Assert.Contains("ChannelName: Free Aspect", Run("freeAspect"));
        Assert.Equal(new Vector3(12, 9, 1), screen.localScale);

        // A saved list of ratios replaces the built-in cycle after a restart, so the first press
        // gives 2:1.
        PPrefs.SetJSON("AspectRatios", new List<AspectRatio> { new AspectRatio(2, 1), new AspectRatio(1, 1) });
        PPrefs.Save();
        Restart();
        Run("");
        Assert.Contains("ChannelName: 2 : 1", Run("aspect"));
    }

    [Fact]
    public void Sound_volume_mute_and_channel_volume()
    {
        SaveChannel("Show", 1, false, 1000);
        Tuner.currentChannelNumber = 1;
        Run("");
        Assert.Equal(100, Tuner.player.Volume);
        Assert.Contains("Volume: :::::|||", Run("volume=5"));
        Assert.Equal(105, Tuner.player.Volume);
        // -5 returns to 100, and a +1 wheel step from 100 does not move it; +3 does.
        Run("wheel=-5", "wheel=1");
        Assert.Equal(100, Tuner.player.Volume);
        Run("wheel=3");
        Assert.Equal(103, Tuner.player.Volume);
        Assert.Contains("Mute: MUTE", Run("mute"));
        Assert.Equal(0, Tuner.player.Volume);
        // Unmuting brings back 103, then the 50% channel volume halves it: 103 × 0.5 = 51.5.
        Run("mute", "bodgeVolume wheel=-50");
        Assert.Equal(50, Channel.Load("Channels/Show.tv").VolumePercent);
        Assert.Equal(51.5f, Tuner.player.Volume);
        Restart();
        Tuner.currentChannelNumber = 1;
        Run("");
        Assert.Equal(51.5f, Tuner.player.Volume);
    }

    [Fact]
    public void Tracks_cycle_and_wrap()
    {
        SaveChannel("Show", 1, false, 1000);
        Tuner.currentChannelNumber = 1;
        Run("");
        Assert.Contains("ChannelName: SUBTITLES 1", Run("subtitles"));
        // Subtitles wrap to 0 after two more presses, while audio tracks wrap to 1.
        Assert.Contains("ChannelName: SUBTITLES 0", Run("subtitles", "subtitles"));
        Assert.Contains("ChannelName: AUDIO 2", Run("audioTrack", "audioTrack"));
        Assert.Contains("ChannelName: AUDIO 1", Run("audioTrack"));
        Assert.Equal(1, Tuner.player.AudioTrack);
    }

    [Fact]
    public void Numbers_editor_renumbers_by_dragging()
    {
        SaveChannel("News", 2, false, 1000);
        SaveChannel("Spare", 0, true);
        Run("", "menu", "menu", "click Channels");
        string output = Run("click Sync");
        // The row count follows the highest number in use: 13 rows when the top number is 2.
        Assert.Equal(13, Find<Transform>("Numbered").childCount);
        Assert.Contains("ChannelRow: 02 News", output);
        Assert.Contains("ChannelRow: Spare", output);
        // Check adds labels to the rows; Spare has no entries.
        Assert.Contains("ChannelRow: Spare  EMPTY  SHORT", Run("click Check"));
        Run("click Save");
        Assert.DoesNotContain("Exception", Errors.ToString());

        // With the tuner already on 5, moving Spare onto 5 makes it the current channel.
        Tuner.currentChannelNumber = 5;
        // Dropping an unlisted channel on a number lists it and saves the number to its file.
        Run("drag Spare Numbered 5", "menu");
        Channel spare = Channel.Load("Channels/Spare.tv");
        Assert.Equal(5, spare.Number);
        Assert.False(spare.Unlisted);
        Assert.Equal("Spare", Tuner.currentChannel.Name);
    }

    [Fact]
    public void Metrics_show_on_the_overlay()
    {
        SaveChannel("News", 5, false, 1000);
        Tuner.currentChannelNumber = 5;
        Run("", "wait 1");
        string[] lines = Scene.Overlay.channelMetrics.text.Split('\n');
        // The first line is the clock; only its four-digit shape is checked, because its value
        // depends on the time.
        Assert.Matches("^[0-9]{4}$", lines[0]);
        Assert.Equal(new[] { "05. News 001/001", "SHORT", "60 FPS" }, lines.Skip(1));
        Find<ClockMetric>("Clock").Save();
        string saved = File.ReadAllText("Settings/Metrics/Clock.met");
        Assert.Contains("\"UnixTimeFormat\": \"ffff\"", saved);
        // Output is runtime text and is not written into the saved metric file.
        Assert.DoesNotContain("Output", saved);
    }

    [Fact]
    public void Tags_are_toggled_cycled_and_edited()
    {
        Channel news = SaveChannel("News", 1, false, 1000);
        news.Tags.AddRange(new[] { "B", "A" });
        news.Save();
        Tuner.currentChannelNumber = 1;
        Run("");
        // AllTags is sorted, and the first tag becomes current.
        Assert.Equal(new[] { "A", "B" }, Tags.AllTags);
        Assert.Equal("A", Tags.CurrentTag);
        // tag toggles the current tag on the current channel and saves the channel file.
        Assert.Contains("ChannelName: REMOVED A", Run("tag", ""));
        Assert.Equal(new[] { "B" }, Channel.Load("Channels/News.tv").Tags);
        Assert.Contains("ChannelName: ADDED A", Run("tag", ""));
        Assert.Contains("ChannelName: TAG B", Run("nextTag", ""));
        Assert.Contains("ChannelName: TAG A", Run("nextTag", ""));
        Assert.Contains("ChannelName: TAG B", Run("getTag", ""));
        Assert.Contains("ChannelName: TAG A", Run("getTag", ""));

        Scene.Tags.AddTag("C");
        Scene.Tags.DeleteTag("A");
        // A rename rewrites the tag in channel files and in the stored current tag.
        Scene.Tags.RenameTag("B", "D");
        Assert.Equal(new[] { "C", "D" }, Tags.AllTags);
        Assert.Equal(new[] { "D" }, Channel.Load("Channels/News.tv").Tags);
        Assert.Equal("D", PPrefs.GetString("currentTag"));
    }

    [Fact]
    public void Screenshots_are_named_and_foldered()
    {
        SaveChannel("News", 1, false, 1000);
        Tuner.currentChannelNumber = 1;
        Run("", "screenshot");
        string shot = Directory.GetFiles("Screenshots").Single();
        // The file name starts with the number, the name and the entry index.
        Assert.StartsWith("1_News_0_", Path.GetFileName(shot));
        // PNG signature bytes.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot).Take(4));
        // A cancelled folder dialog keeps the default folder.
        Run("screenshotFolder", "");
        Assert.Equal("Screenshots", Find<Screenshots>("Screenshots").screenshotPath);
        Run("screenshotFolder", "Shots", "screenshot");
        // The folder is stored as a full path and is still in use after a restart.
        Assert.Equal(Path.GetFullPath("Shots"), PPrefs.GetString("ScreenshotFolder"));
        Assert.Single(Directory.GetFiles("Shots"));
        Restart();
        Run("", "screenshot");
        Assert.Equal(2, Directory.GetFiles("Shots").Length);
    }

    [Fact]
    public void Camera_switch_and_3d_toggles_are_saved()
    {
        Run("", "toggle3dOverlay");
        Assert.True(SwitchCamera.Enable3DOverlay);
        Run("changeCamera", "toggle3dOverlay", "toggle3dGui");
        Assert.True(GameObject.Find("World3D") != null);
        Assert.True(GameObject.Find("World2D") == null);
        Restart();
        Run("");
        Assert.True(SwitchCamera.Enable3DCamera);
        Assert.False(SwitchCamera.Enable3DOverlay);
        Assert.False(SwitchCamera.Enable3DGui);
        Assert.True(GameObject.Find("World3D") != null);
    }

    [Fact]
    public void Player_pool_cycles_and_wire_test_plays_channels()
    {
        SaveChannel("News", 1, false, 1000);
        Run("");
        PlayerPool pool = Scene.Pool;
        PooledPlayer first = pool.PlayVideo("a.mp4", 0);
        PooledPlayer second = pool.PlayVideo("b.mp4", 500);
        // A new video moves the one playing into the recycle pool.
        Assert.Equal(new[] { second }, pool.playPool);
        Assert.Equal(new[] { first }, pool.recyclePool);
        Assert.Equal(30, first.transform.localEulerAngles.z);
        Assert.Equal(500, second.Player.Time);
        // After 1.1 s the recycled player is ready again.
        Run("wait 1.1");
        Assert.Equal(new[] { first }, pool.readyPool);

        Run("send WireTest LoadChannels", "Channels/News.tv", "send WireTest LoadChannels", "");
        Assert.Equal("News", Scene.WireTest.Channels.Single().Name);
        // The wire test takes the ready player from the pool, the same one that was recycled
        // above.
        Run("send WireTest PlayChannel", "");
        PooledPlayer source = Scene.WireTest.Source;
        Assert.Same(first, source);
        Assert.EndsWith("News0.mp4", source.Player.Path);
        Assert.NotNull(Scene.WireTest.Texture);
        Assert.Same(source.Texture, Scene.WireTest.Target.material.mainTexture);
    }

    [Fact]
    public void Speaker_plays_the_pushed_samples()
    {
        Run("");
        Speaker speaker = Scene.Speaker;
        speaker.channel = AudioChannels.Right;
        speaker.muteOtherChannel = true;
        // Interleaved stereo: even indexes are left (0.25), odd ones are right (0.5).
        speaker.PushAudioSamples(Enumerable.Range(0, 2048).Select(i => i % 2 == 0 ? 0.25f : 0.5f).ToArray());
        float[] frame = null;
        System.Action<float[], int> onFrame = (data, channels) => frame = (float[])data.Clone();
        // OnAudioFrame is static, so the handler is removed right after the one frame it is needed
        // for.
        Speaker.OnAudioFrame += onFrame;
        Run("");
        Speaker.OnAudioFrame -= onFrame;
        Assert.Equal(new[] { 0f, 0.5f }, speaker.audioSource.lastBuffer.Take(2));
        Assert.Equal(new[] { 0f, 0.5f }, frame.Take(2));
    }

    [Fact]
    public void File_dialog_samples_open_and_save()
    {
        File.WriteAllText("a.txt", "Hello");
        File.WriteAllText("b.txt", " World");
        Assert.Contains("TextOutput: Hello", Run("", "click OpenText", "a.txt", ""));
        Assert.Contains("TextsOutput: Hello World", Run("click OpenTexts", "a.txt|b.txt", ""));
        // The first SaveText is cancelled and writes nothing.
        Run("click SaveText", "", "click SaveText", "out.txt", "click SaveImage", "red.png");
        Assert.Equal("Example text created by StandaloneFileBrowser", File.ReadAllText("out.txt"));
        Run("click OpenImage", "red.png", "");
        Texture texture = Find<RawImage>("ImageOutput").texture;
        Assert.Equal((100, 100), (texture.width, texture.height));
        // Only a.txt, b.txt, out.txt and red.png exist.
        Assert.Equal(4, Directory.GetFiles(".").Length);
    }

    [Fact]
    public void Build_number_display_toggles()
    {
        Run("");
        Assert.Contains("BuildNumber: <size=100><align=right>1.0</align></size>\nEngine stand-in build", Run("click BuildNumber"));
        Run("click BuildNumber");
        Assert.True(GameObject.Find("BuildNumber").transform.GetChild(0).gameObject.activeSelf == false);
    }

    [Fact]
    public void Keep_awake_presses_a_key_on_windows_only()
    {
        // Pressed is static and has to be emptied before counting.
        KeyboardSimulator.Pressed.Clear();
        Restart();
        PPrefs.SetFloat("KeepAwakeTime", 0.5f);
        PPrefs.Save();
        // A 0.5 s interval allows two presses within 1.1 s, but none are made off Windows.
        Run("", "wait 1.1");
        Assert.Empty(KeyboardSimulator.Pressed);
        Application.platform = RuntimePlatform.WindowsPlayer;
        Restart();
        Run("", "wait 1.1");
        Assert.Equal(new[] { VirtualKeyCode.F15, VirtualKeyCode.F15 }, KeyboardSimulator.Pressed);
    }

    [Fact]
    public void Guide_and_playlist_pages_and_the_small_scripts()
    {
        SaveChannel("News", 1, false, 61000, 1000);
        Tuner.currentChannelNumber = 1;
        Assert.Contains("GuideText: 01 News News0.mp4", Run("", "guide"));
        // 61000 ms shows as 00:01:01, and '>' marks the current entry.
        Assert.Contains("PlaylistText: News\n> 1. Videos/News0.mp4 00:01:01\n  2. Videos/News1.mp4 00:00:01", Run("editChannel"));
        MousePointer.Hide();
        Run("wait 1");
        // The spinner turns about 90 degrees in 1 s while the pointer is hidden; the range allows
        // for frame timing.
        Assert.InRange(Find<Transform>("Spinner").localEulerAngles.z, 89, 92);
        Stopwatch.Start();
        Stopwatch.Stop("took");
        Assert.Contains("Warning: took: ", Errors.ToString());
        Assert.Contains("Error: Starting logging.", Errors.ToString());
    }
}
