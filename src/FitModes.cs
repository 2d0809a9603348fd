public static class FitModes
{
    /// <summary>
    /// LETTERBOX, CROP, STRETCH, then LETTERBOX again.
    /// </summary>
    public static FitMode Next(FitMode mode)
    {
        // This wraps by the count of three, so STRETCH (2) + 1 gives LETTERBOX (0). Adding a mode
        // means changing this count.
        return (FitMode)(((int)mode + 1) % 3);
    }

    public static string Name(FitMode mode)
    {
        switch (mode)
        {
            case FitMode.CROP:
                return "Crop";
            case FitMode.STRETCH:
                return "Stretch";
            // Any other value reads as Letterbox.
            default:
                return "Letterbox";
        }
    }
}
