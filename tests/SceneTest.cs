using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in a fresh working folder with Default.thm copied in, on a scene built as the start
/// builds it, driven with the start's input lines.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected static readonly string RepoRoot = FindRoot();
    protected readonly string Folder = Directory.CreateTempSubdirectory("tv").FullName;
    protected readonly StringWriter Errors = new StringWriter();
    protected Scene Scene;

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Settings/Themes/Default.thm"))) dir = Path.GetDirectoryName(dir);
        Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
        return dir;
    }

    protected SceneTest()
    {
        Directory.CreateDirectory(Path.Combine(Folder, "Settings/Themes"));
        File.Copy(Path.Combine(RepoRoot, "Settings/Themes/Default.thm"), Path.Combine(Folder, "Settings/Themes/Default.thm"));
        Directory.SetCurrentDirectory(Folder);
        Console.SetError(Errors);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>Builds the scene again, as a restart of the program does.</summary>
    protected Scene Restart() => Scene = new Scene();

    /// <summary>One frame a line; returns what the start prints.</summary>
    protected string Run(params string[] lines)
    {
        var output = new StringWriter();
        Program.Run(Scene ?? Restart(), new StringReader(string.Join("\n", lines) + "\n"), output);
        return output.ToString();
    }

    protected FakeTVTuner Tuner => (Scene ?? Restart()).Tuner;

    /// <summary>A channel in Channels/ with an existing (empty) video file for each length.</summary>
    protected static Channel SaveChannel(string name, int number, bool unlisted = false, params long[] lengths)
    {
        var channel = new Channel { Name = name, Number = number, Unlisted = unlisted };
        Directory.CreateDirectory("Videos");
        for (int i = 0; i < lengths.Length; i++)
        {
            File.WriteAllText("Videos/" + name + i + ".mp4", "");
            channel.playlist.Add(new Entry { FilePath = "Videos/" + name + i + ".mp4", Length = lengths[i] });
        }
        channel.Save();
        return channel;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Engine.Reset();
        Directory.SetCurrentDirectory(RepoRoot);
        Directory.Delete(Folder, true);
    }
}
