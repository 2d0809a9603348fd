using System.Collections.Generic;
using Rewired.UI.ControlMapper;
using TMPro;
using UMP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using WindowsInput.Native;

/// <summary>
/// Does what loading the scene does in the engine: one object for each component of the scripts,
/// their inspector fields wired, the menu pages inactive, then everything awakes in this order.
/// </summary>
public class Scene
{
    public readonly GameObject Root;
    public readonly PPrefs PPrefs;
    public readonly Theme Theme;
    public readonly FakeTVTuner Tuner;
    public readonly OverlayInterface Overlay;
    public readonly Channels Channels;
    public readonly Menus Menus;
    public readonly ChannelNumberEditor NumbersEditor;
    public readonly Tags Tags;
    public readonly PlayerPool Pool;
    public readonly WireTest WireTest;
    public readonly Speaker Speaker;
    /// <summary>The visible texts as last printed.</summary>
    internal readonly Dictionary<Object, string> Shown = new Dictionary<Object, string>();

    /// <summary>
    /// Engine.Reset must come first, or objects of an earlier scene would still be found by
    /// FindObjectsOfType and GameObject.Find.
    /// </summary>
    public Scene()
    {
        Engine.Reset();
        Root = new GameObject("Scene");
        // Root stays inactive while fields are wired, so no Awake or OnEnable sees an unset field.
        // AddComponent only wakes scripts on active objects.
        Root.SetActive(false);
        // Templates sit under an inactive node, so they are never found and never awake. The
        // templates themselves stay active, so copies placed under an active parent start active.
        GameObject prefabs = Node("Prefabs", Root, false);

        PPrefs = Add<PPrefs>("PPrefs");
        Theme = Add<Theme>("Theme");

        Tuner = Add<FakeTVTuner>("Tuner");
        Tuner.screen = Add<MeshRenderer>("Screen", Tuner.gameObject);
        Tuner.screen.transform.localScale = new Vector3(16, 9, 1);
        Tuner.player = Add<UniversalMediaPlayer>("Player", Tuner.gameObject);
        Tuner.player.RenderingObjects = new[] { Tuner.screen.gameObject };
        Tuner.player.AudioTracksCount = 3;
        Tuner.player.SubtitleTracksCount = 3;

        Overlay = Add<OverlayInterface>("Overlay");
        Overlay.currentScreen = Tuner.screen;
        Overlay.channelName = Label("ChannelName", Overlay.gameObject);
        Overlay.channelMetrics = Label("ChannelMetrics", Overlay.gameObject);
        Overlay.displayVolume = Label("Volume", Overlay.gameObject);
        Overlay.displayMute = Label("Mute", Overlay.gameObject, "MUTE");
        Overlay.numbersLine = Add<InputLine>("NumbersLine", Overlay.gameObject);
        Overlay.numbersLine.text = Overlay.numbersLine.gameObject.AddComponent<TextMeshProUGUI>();
        Overlay.metrics = Add<Metrics>("Metrics", Overlay.gameObject);
        // The metrics write into the same label as channelMetrics.
        Overlay.metrics.text = Overlay.channelMetrics;
        Add<ClockMetric>("Clock", Overlay.metrics.gameObject).TickRate = 1;
        Add<ChannelNameMetric>("ChannelNameMetric", Overlay.metrics.gameObject).TickRate = 0.5f;
        Add<ErrorMetric>("ErrorMetric", Overlay.metrics.gameObject).TickRate = 0.5f;
        Add<FPSMetric>("FPS", Overlay.metrics.gameObject).TickRate = 0.5f;

        Channels = Add<Channels>("Channels");

        Menus = Add<Menus>("Menus");
        Menus.overlayGUI = Overlay.gameObject;
        Menus.controlsEditor = Add<ControlMapper>("Controls", Menus.gameObject);
        Overlay.playlistEditor = Add<PlaylistEditor>("Playlist", Menus.gameObject);
        Overlay.playlistEditor.text = Label("PlaylistText", Overlay.playlistEditor.gameObject);
        Menus.playlistEditor = Overlay.playlistEditor.gameObject;
        NumbersEditor = Add<ChannelNumberEditor>("Numbers", Menus.gameObject);
        NumbersEditor.numberedChannelsList = NewList("Numbered", NumbersEditor.gameObject);
        NumbersEditor.unlistedChannelsList = NewList("Unlisted", NumbersEditor.gameObject);
        NumbersEditor.buttonList = NewList("NumbersButtons", NumbersEditor.gameObject);
        NumbersEditor.buttonPrefab = NewButton("NumbersButton", prefabs);
        NumbersEditor.prefab = NewButton("ChannelRow", prefabs).gameObject.AddComponent<ChannelDisplay>();
        // GetChild(0) is the label that NewButton adds.
        NumbersEditor.prefab.text = NumbersEditor.prefab.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        Menus.numbersEditor = NumbersEditor.gameObject;
        Menus.prefencesEditor = Node("Preferences", Menus.gameObject);
        Menus.cheatsEditor = Node("Cheats", Menus.gameObject);
        MainMenu mainMenu = Add<MainMenu>("MainMenu", Menus.gameObject);
        mainMenu.buttonList = NewList("MainMenuButtons", mainMenu.gameObject);
        mainMenu.buttonPrefab = NewButton("MainMenuButton", prefabs);
        mainMenu.buttonPrefab.gameObject.AddComponent<SetColor>();
        Menus.mainMenu = mainMenu.gameObject;
        Menus.guide = Add<TVGuide>("Guide", Menus.gameObject);
        Menus.guide.text = Label("GuideText", Menus.guide.gameObject);
        // The pages start inactive. Activation only recurses into children that are active
        // themselves, so their scripts first wake when a page is shown.
        foreach (Transform page in new[] { Menus.controlsEditor.transform, Overlay.playlistEditor.transform, NumbersEditor.transform,
            Menus.prefencesEditor.transform, Menus.cheatsEditor.transform, mainMenu.transform, Menus.guide.transform })
            page.gameObject.SetActive(false);

        Add<MousePointer>("MousePointer").fakeTVInterface = Overlay;
        Spinner spinner = Add<Spinner>("Spinner");
        spinner.Spin = new Vector3(0, 0, 90);
        Add<OnlyWhenMouseHidden>("OnlyWhenMouseHidden").target = spinner;
        Tags = Add<Tags>("Tags");
        Add<Screenshots>("Screenshots").tuner = Tuner;
        SwitchCamera switchCamera = Add<SwitchCamera>("SwitchCamera");
        switchCamera.World2D = Node("World2D", switchCamera.gameObject);
        switchCamera.World3D = Node("World3D", switchCamera.gameObject);
        Add<InputSimulatorTest>("InputSimulator").code = VirtualKeyCode.F15;

        BuildScript build = Add<BuildScript>("Build");
        build.majorVersion = 1;
        build.buildNotes = "Engine stand-in build";
        NewButton("BuildNumber", Root).gameObject.AddComponent<BuildNumberDisplay>();

        PooledPlayer player = Add<PooledPlayer>("PooledPlayer", prefabs);
        player.Player = player.gameObject.AddComponent<UniversalMediaPlayer>();
        player.AudioSource = player.gameObject.AddComponent<AudioSource>();
        player.AudioOutput = player.gameObject.AddComponent<PooledAudioOutput>();
        player.PreviewScreen = Add<MeshRenderer>("Preview", player.gameObject);
        player.Player.RenderingObjects = new[] { player.PreviewScreen.gameObject };
        // Instantiate copies activeSelf, so copies of this template start inactive as well.
        player.gameObject.SetActive(false);
        Pool = Add<PlayerPool>("PlayerPool");
        Pool.prefab = player;
        Pool.gridSpacing = new Vector2(2, 2);
        Pool.gridSize = new Vector2Int(3, 2);
        WireTest = Add<WireTest>("WireTest");
        WireTest.Pool = Pool;
        WireTest.Target = Add<MeshRenderer>("TargetScreen", WireTest.gameObject);
        WireTest.AudioTarget = Speaker = Add<Speaker>("Speaker", WireTest.gameObject);

        Add<ThrowAnError>("ThrowAnError");

        GameObject samples = Node("Samples", Root);
        Node("OpenImage", samples).AddComponent<CanvasSampleOpenFileImage>().output = Add<RawImage>("ImageOutput", samples);
        Node("OpenText", samples).AddComponent<CanvasSampleOpenFileText>().output = Add<Text>("TextOutput", samples);
        Node("OpenTexts", samples).AddComponent<CanvasSampleOpenFileTextMultiple>().output = Add<Text>("TextsOutput", samples);
        Node("SaveImage", samples).AddComponent<CanvasSampleSaveFileImage>().output = Add<Text>("SaveImageOutput", samples);
        Node("SaveText", samples).AddComponent<CanvasSampleSaveFileText>().output = Add<Text>("SaveTextOutput", samples);

        // Activating Root wakes every active script depth first, in order of creation: Awake then
        // OnEnable for each script. Start waits for the first frame.
        Root.SetActive(true);
    }

    /// <summary>
    /// The node is parented before any component is added, so components added under an inactive
    /// parent wait for activation.
    /// </summary>
    GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject node = new GameObject(name);
        node.transform.SetParent(parent.transform);
        node.SetActive(active);
        return node;
    }

    /// <summary>
    /// A null parent means Root.
    /// </summary>
    T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Node(name, parent ?? Root).AddComponent<T>();
    }

    TextMeshProUGUI Label(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    ReorderableList NewList(string name, GameObject parent)
    {
        ReorderableList list = Add<ReorderableList>(name, parent);
        // Rows go straight under the list's own object. ChannelDisplay's numbering and
        // Program.RowOf rely on that.
        list.Content = list.transform;
        return list;
    }

    Button NewButton(string name, GameObject parent)
    {
        // The label child shares the button's name. GameObject.Find returns the button because it
        // was created first.
        Button button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        Label(name, button.gameObject);
        return button;
    }
}
