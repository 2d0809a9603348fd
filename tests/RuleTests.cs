using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void PPrefs_defaults_json_values_and_unsaved_count()
    {
        Run("");
        PPrefs.Save();
        // GetInt with a default stores that default, yet it is not counted as an unsaved change.
        Assert.Equal(7, PPrefs.GetInt("Missing", 7));
        Assert.True(PPrefs.HasKey("Missing"));
        Assert.Equal(0, Scene.PPrefs.UnsavedChanges);
        // GetJSON without a default returns null and creates no key.
        Assert.Null(PPrefs.GetJSON<List<AspectRatio>>("None"));
        Assert.False(PPrefs.HasKey("None"));
        // GetJSON with a default stores it and does count as one unsaved change.
        PPrefs.GetJSON("Ratios", new List<AspectRatio> { new AspectRatio(1, 2) });
        Assert.Equal(1, Scene.PPrefs.UnsavedChanges);
        Assert.Equal(new AspectRatio(1, 2), PPrefs.GetJSON<List<AspectRatio>>("Ratios").Single());
        PPrefs.SetString("Name", "x");
        // Keys are listed in the order they changed, each followed by ", ".
        Assert.Equal("Ratios, Name, ", Scene.PPrefs.UnsavedKeys);
        PPrefs.Save();
        Assert.Equal(0, Scene.PPrefs.UnsavedChanges);
    }

    [Fact]
    public void Theme_colours_fall_back_to_Default_then_magenta()
    {
        Run("");
        Assert.Equal(new Color(0.8f, 0.2f, 0.2f), Theme.GetColor("MainMenuStripe1"));
        // Theme.GetColor gives white for an unknown name, while a bare ThemeSetting gives magenta.
        Assert.Equal(Color.white, Theme.GetColor("NoSuchColour"));
        Assert.Equal(Color.magenta, new ThemeSetting().GetColor("NoSuchColour"));
    }

    [Fact]
    public void Menus_toggle_pages_and_follow_MainMenuClose()
    {
        Run("", "editControls menu");
        Assert.Equal(MenuPages.CONTROLS, Menus.CurrentPage);
        // Pressing a page's own action again goes back to SAME.
        Run("editControls");
        Assert.Equal(MenuPages.SAME, Menus.CurrentPage);
        // With MainMenuClose on, menu from SAME gives NONE; with it off, menu alternates between
        // MAIN and SAME.
        Run("menu");
        Assert.Equal(MenuPages.NONE, Menus.CurrentPage);
        Scene.Menus.MainMenuClose = false;
        Run("menu");
        Assert.Equal(MenuPages.MAIN, Menus.CurrentPage);
        Run("menu");
        Assert.Equal(MenuPages.SAME, Menus.CurrentPage);
        Run("menu");
        Assert.Equal(MenuPages.MAIN, Menus.CurrentPage);
    }

    [Fact]
    public void Volume_sticks_at_100_for_small_wheel_steps_and_clamps()
    {
        // From exactly 100, an upward wheel step under 2 is held at 100, while a downward step of
        // 1 goes through: 100 → 100 → 99.
        Run("", "wheel=1.9", "wheel=-1");
        Assert.Equal(99, Tuner.player.Volume);
        // 99 + 1 = 100, then +1.9 is held at 100, then +2 = 102.
        Run("wheel=1", "wheel=1.9", "wheel=2");
        Assert.Equal(102, Tuner.player.Volume);
        // volume= steps are not held, so four steps of +1 give 104.
        Run("", "volume=1", "volume=1", "volume=1", "volume=1");
        Assert.Equal(104, Tuner.player.Volume);
        // The player volume clamps to 0..250, and the channel volume clamps to 300%.
        Run("", "wheel=-500");
        Assert.Equal(0, Tuner.player.Volume);
        Run("wheel=500");
        Assert.Equal(250, Tuner.player.Volume);
        Assert.Contains("ChannelName: Channel Volume 300%", Run("bodgeVolume wheel=500", ""));
    }

    [Fact]
    public void Next_aspect_ratio_wraps_and_starts_over_from_an_unknown_ratio()
    {
        Run("");
        OverlayInterface overlay = Scene.Overlay;
        overlay.aspectRatios = new List<AspectRatio> { new AspectRatio(1, 1), new AspectRatio(2, 1) };
        overlay.aspectRatio = new AspectRatio(7, 7);
        // An unknown current ratio starts again at the first entry.
        Assert.Equal(new AspectRatio(1, 1), overlay.NextAspectRatio());
        Assert.Equal(new AspectRatio(1, 1), overlay.NextAspectRatio());
        overlay.aspectRatio = new AspectRatio(2, 1);
        // From the last entry the cycle wraps to the first.
        Assert.Equal(new AspectRatio(1, 1), overlay.NextAspectRatio());
        Assert.Equal(new AspectRatio(2, 1), overlay.NextAspectRatio());
        overlay.aspectRatios.Clear();
        // An empty list gives the default AspectRatio.
        Assert.Equal(new AspectRatio(), overlay.NextAspectRatio());
    }

    [Fact]
    public void Channel_name_metric_format_switches()
    {
        Run("");
        ChannelNameMetric metric = Find<ChannelNameMetric>("ChannelNameMetric");
        Channel news = new Channel { Name = "News", Number = 5, CurrentEntryIndex = 2 };
        news.playlist.AddRange(Enumerable.Range(0, 12).Select(i => new Entry { FilePath = i + ".mp4" }));
        // Index 2 shows as episode 003 of 012: one-based and padded to three digits.
        Assert.Equal("05. News 003/012", metric.UpdateOutput(news));
        metric.EpisodesStartFromZero = true;
        metric.ShowTotalEpisodes = false;
        // Counting from zero gives 002 for the same index.
        Assert.Equal("05. News 002", metric.UpdateOutput(news));
        metric.ShowEpisodeNumber = false;
        metric.ShowChannelNumber = false;
        Assert.Equal("News", metric.UpdateOutput(news));
        // A channel with no entries gives an empty string.
        Assert.Equal("", metric.UpdateOutput(new Channel { Name = "Empty" }));
        Assert.Equal("", metric.UpdateOutput(Tuner.currentChannel));
    }

    [Fact]
    public void Clock_metric_shows_the_system_clock()
    {
        Run("");
        ClockMetric clock = Find<ClockMetric>("Clock");
        clock.UnixTime = false;
        clock.ShowSeconds = true;
        clock.ShowAmPm = true;
        clock.BlinkySeperators = false;
        // The expected texts are built from times read before and after the call, so a second or
        // minute turning over in between still passes.
        Func<DateTime, string> twelve = t => $"{(t.Hour % 12 == 0 ? 12 : t.Hour % 12):00}:{t.Minute:00}:{t.Second:00} {(t.Hour >= 12 ? "PM" : "AM")}";
        DateTime before = DateTime.Now;
        string output = clock.UpdateOutput();
        Assert.Contains(output, new[] { twelve(before), twelve(DateTime.Now) });
        clock.TwelveHourSystemTime = false;
        clock.ShowSeconds = false;
        clock.ShowAmPm = false;
        clock.BlinkySeperators = true;
        before = DateTime.Now;
        output = clock.UpdateOutput();
        // Blinking separators show either a colon or a space.
        Assert.Contains(output, new[] { before, DateTime.Now }.SelectMany(t => new[] { $"{t.Hour:00}:{t.Minute:00}", $"{t.Hour:00} {t.Minute:00}" }));
    }

    [Fact]
    public void Error_metric_labels_come_in_order_or_OK()
    {
        Run("");
        ErrorMetric metric = Find<ErrorMetric>("ErrorMetric");
        Channel bad = new Channel { Flagged = true };
        bad.playlist.Add(new Entry { FilePath = "/missing/a.mp4", Flagged = true });
        // Labels come in a fixed order, two spaces apart.
        Assert.Equal("FLAGGED  BAD PATHS  MISSING LENGTHS  NON-ROOT  SHORT  FLAGGED FILE", metric.UpdateOutput(bad));
        // An empty label text drops that label.
        metric.BadPaths = "";
        Assert.Equal("FLAGGED  MISSING LENGTHS  NON-ROOT  SHORT  FLAGGED FILE", metric.UpdateOutput(bad));
        // 2 × 3600 × 1000 = 7,200,000 ms is long enough to avoid SHORT; a clean channel reads "OK"
        // followed by the separator.
        Assert.Equal("OK  ", metric.UpdateOutput(SaveChannel("Good", 1, false, 2 * 3600 * 1000)));
        Assert.Equal("", metric.UpdateOutput(new Channel()));
    }

    [Fact]
    public void Channels_keep_their_fields_and_a_shared_number_goes_to_the_first_file()
    {
        Channel a = SaveChannel("A", 2, false, 1000);
        a.Tags.Add("x");
        a.Save();
        SaveChannel("B", 2, false, 1000);
        string json = File.ReadAllText("Channels/A.tv");
        // Channel.Load and plain JsonUtility must read the same fields.
        foreach (Channel loaded in new[] { Channel.Load("Channels/A.tv"), JsonUtility.FromJson<Channel>(json) })
        {
            Assert.Equal((2, "x", "Videos/A0.mp4", 1000L), (loaded.Number, loaded.Tags.Single(), loaded.playlist.Single().FilePath, loaded.playlist[0].Length));
        }
        Run("");
        // A and B both claim number 2; A keeps it and B becomes unlisted.
        Assert.Equal("A", Scene.Channels.NumberedChannels[2].Name);
        Assert.Equal("B", Scene.Channels.UnlistedChannels.Single().Name);
    }

    [Fact]
    public void Numbers_editor_click_selects_one_row_and_sync_resizes()
    {
        SaveChannel("A", 4, false, 1000);
        SaveChannel("U1", 0, true);
        SaveChannel("U2", 0, true);
        Run("", "menu", "menu", "click Channels", "click Sync");
        // With the top number 4 there are 15 numbered rows.
        Assert.Equal((15, 2), (Find<Transform>("Numbered").childCount, Find<Transform>("Unlisted").childCount));
        Assert.Contains("ChannelRow: 04 A <", Run("click 04 A"));
        Assert.Contains("ChannelRow: U1 <", Run("click U1"));
        Assert.Equal("U1", Scene.NumbersEditor.selected.channel.Name);
        // Only one row is selected at a time across both lists.
        Assert.Equal(1, Scene.NumbersEditor.Channels.Count(row => row.selected));
        // Clicking the selected row again clears the selection.
        Run("click U1");
        Assert.Null(Scene.NumbersEditor.selected);
        File.Delete("Channels/A.tv");
        File.Delete("Channels/U1.tv");
        Run("click Sync");
        // Once A is deleted, 10 numbered rows remain.
        Assert.Equal((10, 1), (Find<Transform>("Numbered").childCount, Find<Transform>("Unlisted").childCount));
        Assert.Equal(11, Scene.NumbersEditor.Channels.Count);

    }

    [Fact]
    public void Numbers_editor_buttons_play_edit_create_open_export_and_import()
    {
        SaveChannel("News", 1, false, 1000);
        SaveChannel("Spare", 0, true, 1000);
        Directory.CreateDirectory("Outside");
        new Channel { Name = "Far", FilePath = "Outside/Far.tv" }.Save();
        new Channel { Name = "Near", FilePath = "Outside/Near.tv" }.Save();
        Run("", "menu", "menu", "click Channels", "click Sync", "click 01 News", "click Play");
        Assert.Equal((MenuPages.SAME, "News"), (Menus.CurrentPage, Tuner.currentChannel.Name));
        Run("editNumbers", "click Sync", "click Spare", "click Edit");
        Assert.Equal((MenuPages.PLAYLIST, "Spare"), (Menus.CurrentPage, Tuner.currentChannel.Name));

        // Export Num writes "number<TAB>full path" for numbered channels only, Export writes every
        // channel, and the last dialog is cancelled.
        Run("editNumbers", "click Export Num", "numbered.txt", "click Export", "all.txt", "click Export", "");
        Assert.Equal(new[] { "1\t" + Path.GetFullPath("Channels/News.tv") }, File.ReadAllLines("numbered.txt"));
        Assert.Equal(2, File.ReadAllLines("all.txt").Length);
        // A line without a number imports the channel as unlisted; "7<TAB>path" imports it on
        // number 7.
        File.WriteAllText("far.txt", Path.GetFullPath("Outside/Far.tv"));
        File.WriteAllText("near.txt", "7\t" + Path.GetFullPath("Outside/Near.tv"));
        Run("click Import", "far.txt", "click Import Num", "near.txt", "click Import", "");
        // The imported channel is saved into Channels.
        Assert.True(Channel.Load("Channels/Far.tv").Unlisted);
        Assert.Equal("Near", Scene.Channels.NumberedChannels[7].Name);

        Run("click New");
        Assert.Equal((MenuPages.PLAYLIST, "New Channel"), (Menus.CurrentPage, Tuner.currentChannel.Name));
        Run("editNumbers", "click Open", "Channels/News.tv");
        Assert.Equal((MenuPages.PLAYLIST, "News"), (Menus.CurrentPage, Tuner.currentChannel.Name));
    }

    [Fact]
    public void Pool_players_take_free_spots_and_ignore_calls_out_of_state()
    {
        Run("");
        PlayerPool pool = Scene.Pool;
        // The seventh player finds no free spot and sits at (-2, -2, 0); spot (1, 0) lies at x =
        // 2.
        List<PooledPlayer> players = Enumerable.Range(0, 7).Select(i => pool.PlayVideo(i + ".mp4", 0)).ToList();
        Assert.Equal(new Vector2Int(1, 0), players[1].Spot);
        Assert.Equal(new Vector3(2, 0, 0), players[1].transform.localPosition);
        Assert.Null(players[6].Spot);
        Assert.Equal(new Vector3(-2, -2, 0), players[6].transform.localPosition);
        // Playing a player that is already playing, or recycling one already recycled, is ignored,
        // so the counts stay at 0 ready, 1 playing and 6 recycling.
        players[6].StatePlay();
        players[0].StateRecycle();
        Assert.Equal((0, 1, 6), (pool.readyPool.Count, pool.playPool.Count, pool.recyclePool.Count));
        // Only the playing player holds the pool's speakers.
        Assert.Null(players[0].Speakers);
        Assert.Same(pool.Speakers, players[6].Speakers);
    }

    [Fact]
    public void Speaker_routes_left_right_and_both()
    {
        Run("");
        Speaker speaker = Scene.Speaker;
        Func<AudioChannels, bool, float[]> play = (channel, mute) =>
        {
            speaker.channel = channel;
            speaker.muteOtherChannel = mute;
            speaker.PushAudioSamples(new[] { 0.25f, 0.5f });
            Run("");
            return speaker.audioSource.lastBuffer.Take(2).ToArray();
        };
        // A single channel without mute is copied to both sides; with mute the other side is 0;
        // Both leaves the pair as pushed.
        Assert.Equal(new[] { 0.25f, 0.25f }, play(AudioChannels.Left, false));
        Assert.Equal(new[] { 0.25f, 0f }, play(AudioChannels.Left, true));
        Assert.Equal(new[] { 0.5f, 0.5f }, play(AudioChannels.Right, false));
        Assert.Equal(new[] { 0.25f, 0.5f }, play(AudioChannels.Both, true));
        // With clearAfter on, a frame with nothing pushed plays silence.
        Run("");
        Assert.Equal(new[] { 0f, 0f }, speaker.audioSource.lastBuffer.Take(2));
        // With clearAfter off, the last samples repeat.
        speaker.clearAfter = false;
        play(AudioChannels.Both, false);
        Run("");
        Assert.Equal(new[] { 0.25f, 0.5f }, speaker.audioSource.lastBuffer.Take(2));
        // With allowCapture off, pushed samples are dropped and the previous ones keep playing.
        speaker.allowCapture = false;
        speaker.PushAudioSamples(new[] { 1f, 1f });
        Run("");
        Assert.Equal(new[] { 0.25f, 0.5f }, speaker.audioSource.lastBuffer.Take(2));
    }
}
