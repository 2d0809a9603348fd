using System;
using System.IO;

/// <summary>
/// A settings object kept as a JSON file at FullPath.
/// </summary>
[Serializable]
public abstract class JSONSetting
{
    protected abstract string FileName { get; }
    protected abstract string FullPath { get; }

    public virtual void Save()
    {
        Serializer.WriteTextFile(FullPath, Serializer.SerializeToString(this));
    }

    /// <summary>
    /// Reads FullPath into a new T, or returns null when the file is missing.
    /// </summary>
    protected T LoadCopy<T>() where T : JSONSetting
    {
        if (!File.Exists(FullPath))
        {
            return null;
        }
        return Serializer.DeserializeFromString<T>(File.ReadAllText(FullPath));
    }
}
