using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the scene, then runs one frame of 1/60 s for each line of standard input and
/// prints every visible text that changed as "object: text". A file dialog reads the next line.
/// </summary>
public static class Program
{
    /// <summary>
    /// An unknown PLATFORM name makes Enum.Parse throw before any scene is built.
    /// </summary>
    public static int Main()
    {
        string platform = Environment.GetEnvironmentVariable("PLATFORM");
        if (!string.IsNullOrEmpty(platform))
        {
            Application.platform = Enum.Parse<RuntimePlatform>(platform);
        }
        Run(new Scene(), Console.In, Console.Out);
        return 0;
    }

    public static void Run(Scene scene, TextReader input, TextWriter output)
    {
        // This is set before the loop, so a dialog opened by the first line already reads from the
        // same input.
        StandaloneFileBrowser.Input = input;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Step(line.Trim());
            RW.Input.Clear();
            Print(scene, output);
        }
    }

    /// <summary>
    /// Words press actions, name=value sets an axis (wheel also drives volume); or one of
    /// click TEXT, drag TEXT LIST INDEX, send OBJECT METHOD [ARG], wait SECONDS.
    /// </summary>
    static void Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        string rest = string.Join(" ", words.Skip(1));
        if (command == "wait")
        {
            // The frame count is seconds × 60, rounded: "wait 0.5" runs 30 frames and "wait 0.005"
            // runs none. A missing or non-numeric value throws out of Run.
            for (int i = 0; i < Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 60); i++) Engine.Frame();
        }
        else if (command == "click")
        {
            Engine.Frame(() =>
            {
                // A button is matched by the start of its shown text first, then by its object
                // name. An empty rest matches the first button. If neither matches, First throws
                // inside the frame's input, which is logged, and the run goes on.
                Button[] buttons = Object.FindObjectsOfType<Button>();
                (buttons.FirstOrDefault(b => Text(b.gameObject).StartsWith(rest)) ?? buttons.First(b => b.name.StartsWith(rest))).Click();
            });
        }
        else if (command == "drag")
        {
            // This takes every word except the command and the last two. "drag Foo Bar Numbered 3"
            // moves the row whose text starts with "Foo Bar" to index 3 of Numbered.
            string text = string.Join(" ", words.Skip(1).SkipLast(2));
            Engine.Frame(() =>
            {
                // Texts outside any reorderable list give null rows and are passed over.
                Transform row = Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text.StartsWith(text)).Select(t => RowOf(t.transform)).First(r => r != null);
                row.SetParent(GameObject.Find(words[^2]).GetComponent<ReorderableList>().Content);
                // An index past the end puts the row last.
                row.SetSiblingIndex(int.Parse(words[^1]));
            });
        }
        else if (command == "send")
        {
            // The words after the method are joined into one string and passed to a one-parameter
            // method. With no words left, the parameterless method is called.
            Engine.Frame(() => GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null));
        }
        else
        {
            // An empty line lands here and runs one frame with nothing pressed.
            foreach (string word in words)
            {
                string[] axis = word.Split('=');
                // A word without '=' is pressed. "wheel=-1" also sets volume to -1. Text after a
                // second '=' is ignored.
                if (axis.Length == 1) RW.Input.Press(word);
                else
                {
                    float value = float.Parse(axis[1], CultureInfo.InvariantCulture);
                    RW.Input.SetAxis(axis[0], value);
                    if (axis[0] == "wheel") RW.Input.SetAxis("volume", value);
                }
            }
            Engine.Frame();
        }
    }

    static string Text(GameObject button)
    {
        // This never returns null, so StartsWith in click always has a string to test.
        return button.GetComponentInChildren<TextMeshProUGUI>()?.text ?? button.GetComponentInChildren<Text>()?.text ?? "";
    }

    /// <summary>
    /// Returns the ancestor (or t itself) whose parent holds a ReorderableList, or null when there
    /// is none.
    /// </summary>
    static Transform RowOf(Transform t)
    {
        while (t.parent != null && t.parent.GetComponent<ReorderableList>() == null) t = t.parent;
        return t.parent == null ? null : t;
    }

    static void Print(Scene scene, TextWriter output)
    {
        // Only text graphics are kept. A text that is null counts as not shown.
        var visible = Object.FindObjectsOfType<Graphic>()
            .Select(g => (graphic: g, text: g is TextMeshProUGUI tmp ? tmp.text : (g as Text)?.text))
            .Where(g => g.text != null).ToList();
        foreach (var (graphic, text) in visible)
        {
            // A graphic seen last time prints when its text changed. A new graphic prints only
            // when its text is not empty.
            if (scene.Shown.TryGetValue(graphic, out string shown) ? shown != text : text != "")
            {
                output.WriteLine(graphic.name + ": " + text);
            }
        }
        // This is rebuilt from scratch, so a graphic that was hidden and comes back counts as new.
        scene.Shown.Clear();
        foreach (var (graphic, text) in visible) scene.Shown[graphic] = text;
    }
}
