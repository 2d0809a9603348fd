using System;
using System.Collections.Generic;
using UnityEngine;

public static class MetaDataScanner
{
    /// <summary>
    /// Sets each entry's Length from its media file's duration. A file that can't be read keeps its
    /// Length.
    /// </summary>
    public static void Scan(List<Entry> entries)
    {
        foreach (Entry entry in entries)
        {
            try
            {
                using (TagLib.File file = TagLib.File.Create(entry.FullPath))
                {
                    entry.Length = (long)file.Properties.Duration.TotalMilliseconds;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Couldn't read the length of " + entry.FilePath + ": " + e.Message);
            }
        }
    }
}
