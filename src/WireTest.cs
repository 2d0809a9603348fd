using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FrostweepGames.VoicePro.Codecs;
using FrostweepGames.VoicePro;
using UnityEngine;

public class WireTest : MonoBehaviour
{
    public PlayerPool Pool;
    public PooledPlayer Source;
    public Speaker AudioTarget;
    public MeshRenderer Target;
    public List<Channel> Channels = new List<Channel>();
    public string Path;
    public long StartTime;
    public float SwitchTime = 1f;
    public Texture Texture;

    void Start()
    {
        // The target screen and speaker are registered with the pool once, at start.
        Pool.Screens.Add(Target);
        Pool.Speakers.Add(AudioTarget);
    }

    void Update()
    {
        if (Source != null) {
            Texture = Source.Texture;
        }
    }

    void PlayPath()
    {
        if (!Application.isPlaying) { return; }
        // Each play replaces Source, and Update then mirrors the new player's texture.
        Source = Pool.PlayVideo(Path, StartTime);
    }

    public void LoadChannels()
    {
        // Several .tv files may be chosen. The channel list is cleared only when at least one file
        // was picked, so cancelling keeps the current channels.
        var paths = FileBrowser.OpenFilePanel("Load Channels", "", "tv", true);
        if (paths.Length > 0) {
            Channels.Clear();
            foreach (var path in paths)
            {
                var json = File.ReadAllText(path);
                // Each file holds one Channel as JSON.
                var obj = (Channel)JsonUtility.FromJson(json, typeof(Channel));
                Channels.Add(obj);
            }
        }
    }

    void PlayChannel()
    {
        // The int overload of Random.Range excludes the maximum, so any loaded channel can be
        // picked.
        var entry = Channels[UnityEngine.Random.Range(0, Channels.Count)].CurrentEntry;
        Path = entry.FilePath;
        StartTime = entry.CurrentTime;
        PlayPath();
    }

    void PlayChannelCrashTest()
    {
        StartCoroutine(CrashTestCOR());
    }

    /// <summary>
    /// Switches channel up to 10000 times, SwitchTime seconds apart, logging each step.
    /// </summary>
    IEnumerator CrashTestCOR()
    {
        int i = 0;
        while (i < 10000)
        {
            Debug.Log("Crash Test: " + i);
            PlayChannel();
            yield return new WaitForSeconds(SwitchTime);
            i++;
        }
    }
}
