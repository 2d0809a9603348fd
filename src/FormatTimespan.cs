using System;

public static class FormatTimespan
{
    /// <summary>
    /// The span of milliseconds in .NET's TimeSpan custom format.
    /// </summary>
    public static string CustomFormat(long milliseconds, string format)
    {
        return TimeSpan.FromMilliseconds(milliseconds).ToString(format);
    }
}
