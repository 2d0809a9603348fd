public enum MenuPages
{
    NONE,
    SAME,
    MAIN,
    CONTROLS,
    PLAYLIST,
    NUMBERS,
    PREFERENCES,
    CHEATS,
    GUIDE
}
