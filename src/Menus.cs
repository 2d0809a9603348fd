using UnityEngine;
using Rewired;
using Rewired.UI.ControlMapper;
using TMPro;

/// <summary>
/// Shows one menu page at a time. Current is the most recently started instance, and the static
/// members go through it.
/// </summary>
public class Menus : MonoBehaviour
{
    public GameObject overlayGUI;
    public ControlMapper controlsEditor;
    public GameObject playlistEditor;
    public GameObject numbersEditor;
    public GameObject prefencesEditor;
    public GameObject cheatsEditor;
    public GameObject mainMenu;
    public TVGuide guide;
    /// <summary>
    /// This throws before any Menus has started, while SwitchPage just does nothing then.
    /// </summary>
    public static MenuPages CurrentPage { get { return Current.page; } set { Current.page = value; } }
    public MenuPages page;
    public static Menus Current;
    public bool MainMenuClose = false;

    // Start is called before the first frame update
    void Start()
    {
        Current = this;
        // Start hides everything, then shows the overlay through SAME.
        HideMenus();
        SetMenuPage(MenuPages.SAME);
        MainMenuClose = PPrefs.GetBool("MainMenuClosesOtherMenus", true);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateMenuPage();
    }

    public static void SwitchPage(MenuPages newPage)
    {
        Current?.SetMenuPage(newPage);
    }

    public void SetMenuPage(MenuPages newPage)
    {
        page = newPage;
        // Everything is hidden before the new page opens, so at most one page is visible. NONE
        // matches no case and leaves everything hidden, including the overlay.
        HideMenus();
        switch (page)
        {
            case MenuPages.SAME:
            overlayGUI.SetActive(true);
            break;
            case MenuPages.CONTROLS:
            controlsEditor.Open();
            break;
            case MenuPages.PLAYLIST:
            playlistEditor.SetActive(true);
            playlistEditor.GetComponent<PlaylistEditor>().SyncOpen();
            break;
            case MenuPages.NUMBERS:
            numbersEditor.SetActive(true);
            break;
            case MenuPages.PREFERENCES:
            prefencesEditor.SetActive(true);
            break;
            case MenuPages.CHEATS:
            cheatsEditor.SetActive(true);
            break;
            case MenuPages.MAIN:
            mainMenu.SetActive(true);
            break;
            case MenuPages.GUIDE:
            guide.Open();
            break;
        }
        // Pointer visibility is refreshed after every page change.
        MousePointer.Auto();
    }

    public void HideMenus()
    {
        controlsEditor.Close(true);
        playlistEditor.SetActive(false);
        numbersEditor.SetActive(false);
        prefencesEditor.SetActive(false);
        cheatsEditor.SetActive(false);
        mainMenu.SetActive(false);
        guide.Close();
        overlayGUI.SetActive(false);
    }

    MenuPages HandleMenuPageInput()
    {
        // Buttons are checked in this order and the first one down wins. Pressing editControls and
        // menu in one frame gives CONTROLS.
        if (RW.Input.GetButtonDown("editControls"))
            return MenuPages.CONTROLS;
        if (RW.Input.GetButtonDown("editChannel"))
            return MenuPages.PLAYLIST;
        if (RW.Input.GetButtonDown("editNumbers"))
            return MenuPages.NUMBERS;
        if (RW.Input.GetButtonDown("editPreferences"))
            return MenuPages.PREFERENCES;
        if (RW.Input.GetButtonDown("editCheats"))
            return MenuPages.CHEATS;
        if (RW.Input.GetButtonDown("menu"))
            return MenuPages.MAIN;
        if (RW.Input.GetButtonDown("guide"))
            return MenuPages.GUIDE;
        if (RW.Input.GetButtonDown("closeMenu"))
            return MenuPages.NONE;

        // SAME here means no menu input this frame.
        return MenuPages.SAME;
    }

    void UpdateMenuPage()
    {
        MenuPages newPage = HandleMenuPageInput();
        if (newPage == MenuPages.SAME)
            return;

        // Pressing the button of the open page toggles back to the overlay.
        if (newPage == page)
            newPage = MenuPages.SAME;

        // With MainMenuClose set, the menu button opens MAIN only from NONE. From any other page,
        // the overlay included, it closes everything instead.
        if (MainMenuClose && newPage == MenuPages.MAIN && page != MenuPages.NONE)
            newPage = MenuPages.NONE;

        SetMenuPage(newPage);
    }
}
