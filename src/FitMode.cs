/// <summary>
/// FitModes.Next counts on exactly these three values in this order.
/// </summary>
public enum FitMode
{
    LETTERBOX,
    CROP,
    STRETCH
}
