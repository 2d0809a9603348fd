using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using TMPro;
using System;

public class MainMenu : MonoBehaviour
{
    public Button ControlsButton;
    public Button PreferencesButton;
    public Button ChannelsButton;
    public Button EditButton;
    public Button CheatsButton;
    public Button buttonPrefab;
    public ReorderableList buttonList;
    OverlayInterface ui;

    void Start()
    {
        ui = FindObjectOfType<OverlayInterface>();
        // The order of these calls sets the order of the buttons in the list. Channels opens the
        // NUMBERS page and Edit opens PLAYLIST.
        ControlsButton = AddButton("Controls", "MainMenuStripe1", () => Menus.SwitchPage(MenuPages.CONTROLS));
        PreferencesButton = AddButton("Preferences", "MainMenuStripe2", () => Menus.SwitchPage(MenuPages.PREFERENCES));
        ChannelsButton = AddButton("Channels", "MainMenuStripe3", () => Menus.SwitchPage(MenuPages.NUMBERS));
        EditButton = AddButton("Edit", "MainMenuStripe4", () => Menus.SwitchPage(MenuPages.PLAYLIST));
    }

    private Button AddButton(string name, string colorName, Action action)
    {
        var button = Instantiate(buttonPrefab, buttonList.Content);
        button.GetComponent<SetColor>().ColorName = colorName;
        // A null action leaves the button disabled.
        button.enabled = action != null;
        var text = button.GetComponentInChildren<TextMeshProUGUI>();
        text.text = name;
        // Text colour comes from the theme entry "MainMenuText", and the stripe colour from
        // colorName.
        text.color = Theme.GetColor("MainMenuText");
        button.onClick.AddListener(() => action());
        return button;
    }
}
