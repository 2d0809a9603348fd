using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PPrefs is a persistent key value system for settings
/// 
/// The PPrefs script checks if the keys exist in the PPrefsStorage instance when called so names need to be unique.
/// </summary>
public class PPrefs : MonoBehaviour
{

    /// <summary>
    /// Set calls increase this count and Save resets it to 0; Update warns every frame while it is
    /// above 0.
    /// </summary>
    public int UnsavedChanges = 0;
    public string UnsavedKeys = "";

    /// <summary>
    /// Single instance that every static call goes through; static calls made before Awake assigns
    /// it will throw.
    /// </summary>
    private static PPrefs current;

    private PPrefsStorage storage = new PPrefsStorage();

    /// <summary>
    /// Check if the storage has changes not saved to disk.
    /// Common mistake is forgetting to save and having your preferences reset every game launch
    /// </summary>
    public void Update()
    {
        if (UnsavedChanges > 0)
        {
            Debug.LogWarning("PPrefs has unsaved changes: " + UnsavedChanges + "\n" + UnsavedKeys);
        }
    }

    /// <summary>
    /// Load the PPrefsStorage values and register this instance as the current one
    /// </summary>
    public void Awake()
    {
        storage.Load();

        // A second instance still loads its own storage, but it is never used.
        if (current == null)
        {
            current = this;
        }
        else
        {
            Debug.LogError("Should only have one PPrefs in scene.");
        }

    }

    /// <summary>
    /// Sets the values of the key pair.
    /// Call .Save() to write the change to disk
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        current.UnsavedChanges++;
        current.UnsavedKeys += key + ", ";


        // Unity's PlayerPrefs is used only while the current instance has UseUnityStorage set.
        if (current.UseUnityStorage)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
        else
        {
            current.storage.SetBool(key, value);
        }
        
    }
    /// <summary>
    /// Returns the keyed value. If not found will create a new entry in the bool list (.Save() to write to disk)
    /// </summary>
    public static bool GetBool(string key, bool defaultValue = false)
    {

        if (current.UseUnityStorage)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }
        
        // Get calls store the default when the key is missing, without counting it as an unsaved
        // change; the default is only written to disk by a later Save.
        if (!current.storage.HasBool(key))
        {
            current.storage.SetBool(key, defaultValue);
        }
        return current.storage.GetBool(key);
    }

    /// <summary>
    /// Sets the values of the key pair.
    /// Call .Save() to write the change to disk
    /// </summary>
    public static void SetInt(string key, int value)
    {
        current.UnsavedChanges++;
        current.UnsavedKeys += key + ", ";

        if (current.UseUnityStorage)
        {
            PlayerPrefs.SetInt(key, value);
        }
        else
        {
            current.storage.SetInt(key, value);
        }
    }

    /// <summary>
    /// Returns the keyed value. If not found will create a new entry in the int list (.Save() to write to disk)
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0)
    {
        if (current.UseUnityStorage)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        if (!current.storage.HasInt(key))
        {
            current.storage.SetInt(key, defaultValue);
        }
        return current.storage.GetInt(key);
    }

    /// <summary>
    /// Sets the values of the key pair.
    /// Call .Save() to write the change to disk
    /// </summary>
    public static void SetFloat(string key, float value)
    {
        current.UnsavedChanges++;
        current.UnsavedKeys += key + ", ";

        if (current.UseUnityStorage)
        {
            PlayerPrefs.SetFloat(key, value);
        }
        else
        {
            current.storage.SetFloat(key, value);
        }
    }

    /// <summary>
    /// Returns the keyed value. If not found will create a new entry in the float list (.Save() to write to disk)
    /// </summary>
    public static float GetFloat(string key, float defaultValue = 0)
    {
        if (current.UseUnityStorage)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        if (!current.storage.HasFloat(key))
        {
            current.storage.SetFloat(key, defaultValue);

        }
        return current.storage.GetFloat(key);
    }

    /// <summary>
    /// Sets the values of the key pair.
    /// Call .Save() to write the change to disk
    /// </summary>
    public static void SetString(string key, string value)
    {
        current.UnsavedChanges++;
        current.UnsavedKeys += key + ", ";
        if (current.UseUnityStorage)
        {
            PlayerPrefs.SetString(key, value);
        }
        else
        {
            current.storage.SetString(key, value);
        }
    }

    /// <summary>
    /// Returns the keyed value. If not found will create a new entry in the string list (.Save() to write to disk)
    /// </summary>
    public static string GetString(string key, string defaultValue = null)
    {
        if (current.UseUnityStorage)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        if (!current.storage.HasString(key))
        {
            current.storage.SetString(key, defaultValue);
        }
        return current.storage.GetString(key);
    }

    public static void SetJSON(string key, object value)
    {
        current.UnsavedChanges++;
        current.UnsavedKeys += key + ", ";

        string json = Serializer.SerializeToString(value);

        if (current.UseUnityStorage)
        {
            PlayerPrefs.SetString(key, json);
        }
        else
        {
            current.storage.SetJSON(key, json);
        }
    }

    public static T GetJSON<T>(string key, T defaultValue = default(T))
    {
        string json = "";

        if (current.UseUnityStorage)
        {
            // The string "ERROR" marks a missing key.
            json = PlayerPrefs.GetString(key, "ERROR");
        }
        else if (!current.storage.HasJson (key))
        {
            // A default equal to default(T), such as null, is not stored; GetJSON then returns
            // that default.
            if (defaultValue != null && !defaultValue.Equals(default(T)))
            {
                // Stores the default through SetJSON, so it counts as an unsaved change until
                // Save.
                SetJSON(key, defaultValue);
                json = current.storage.GetJson(key);
            }
            else
            {
                json = "ERROR";
            }
        }
        else
        {
            json = current.storage.GetJson(key);
        }

        Debug.Log("PPrefs found JSON key: " + key);
        Debug.Log("JSON contents: " + json);

        if (json == "ERROR")
        {
            Debug.LogWarning("PPrefs couldn't find JSON key: " + key);
            return defaultValue;
        }

        return Serializer.DeserializeFromString<T>(json);
    }

    /// <summary>
    /// Writes an empty file right away and does not reset the unsaved-change count.
    /// </summary>
    public static void DeleteAll ()
    {
        current.storage = new PPrefsStorage();
        current.storage.Save();
    }

    /// <summary>
    /// Save the current values to disk
    /// </summary>
    public static void Save ()
    {
        current.UnsavedChanges = 0;
        current.UnsavedKeys = "";
        current.storage.Save();
    }

    /// <summary>
    /// Checks only the file storage, even when UseUnityStorage is set.
    /// </summary>
    public static bool HasKey (string key)
    {
        return current.storage.HasKey(key);
    }

    public static void DeleteKey (string key)
    {
        current.storage.DeleteKey(key);
    }


    public bool UseUnityStorage = false;

}

/// <summary>
/// Holds a key value pair
/// </summary>
[System.Serializable]
public class NamedInt
{
    public string Name;
    public int Value;

    public NamedInt(string name, int value)
    {
        this.Name = name;
        this.Value = value;
    }
}

/// <summary>
/// Holds a key value pair
/// </summary>
[System.Serializable]
public class NamedFloat
{
    public string Name;
    public float Value;

    public NamedFloat(string name, float value)
    {
        this.Name = name;
        this.Value = value;
    }
}

/// <summary>
/// Holds a key value pair
/// </summary>
[System.Serializable]
public class NamedString
{
    public string Name;
    public string Value;

    public NamedString(string name, string value)
    {
        this.Name = name;
        this.Value = value;
    }
}

/// <summary>
/// Holds a key value pair
/// </summary>
[System.Serializable]
public class NamedBool
{
    public string Name;
    public bool Value;

    public NamedBool(string name, bool value)
    {
        this.Name = name;
        this.Value = value;
    }
}

/// <summary>
/// PPrefsStorage is a key value persistent storage class. 
/// </summary>
[System.Serializable]
public class PPrefsStorage : JSONSetting
{
    /// <summary>
    /// Settings file path is Paths.Settings followed by "Settings.cf".
    /// </summary>
    private string extension = ".cf";

    protected override string FileName
    {
        get
        {
            return "Settings";
        }
    }

    protected override string FullPath
    {
        get
        {
            return Paths.Settings + FileName + extension;
        }
    }

    /// <summary>
    /// Check if key exists in dictionary
    /// </summary>
    public bool HasBool(string name)
    {
        return BoolsDict.ContainsKey(name);
    }

    /// <summary>
    /// Get the value of key, or the default value if key doesnt exist
    /// </summary>
    public bool GetBool(string name, bool defaultValue = false)
    {
        if (BoolsDict.ContainsKey(name))
        {
            return BoolsDict[name];
        }
        return defaultValue;
    }

    /// <summary>
    /// Set the value of key
    /// </summary>
    public void SetBool(string name, bool value)
    {
        BoolsDict[name] = value;
    }

    /// <summary>
    /// Check if key exists in dictionary
    /// </summary>
    public bool HasInt(string name)
    {
        return IntsDict.ContainsKey(name);
    }

    /// <summary>
    /// Get the value of key, or the default value if key doesnt exist
    /// </summary>
    public int GetInt(string name, int defaultValue = 0)
    {
        if (IntsDict.ContainsKey(name))
        {
            return IntsDict[name];
        }
        return defaultValue;
    }

    /// <summary>
    /// Set the value of key
    /// </summary>
    public void SetInt(string name, int value)
    {
        IntsDict[name] = value;
    }

    /// <summary>
    /// Check if key exists in dictionary
    /// </summary>
    public bool HasFloat(string name)
    {
        return FloatsDict.ContainsKey(name);
    }

    /// <summary>
    /// Get the value of key, or the default value if key doesnt exist
    /// </summary>
    public float GetFloat(string name, float defaultValue = 0)
    {
        if (FloatsDict.ContainsKey(name))
        {
            return FloatsDict[name];
        }
        return defaultValue;
    }

    /// <summary>
    /// Set the value of key
    /// </summary>
    public void SetFloat(string name, float value)
    {
        FloatsDict[name] = value;
    }

    /// <summary>
    /// Check if key exists in dictionary
    /// </summary>
    public bool HasString(string name)
    {
        return StringsDict.ContainsKey(name);
    }

    /// <summary>
    /// Get the value of key, or the default value if key doesnt exist
    /// </summary>
    public string GetString(string name, string defaultValue = "")
    {
        if (StringsDict.ContainsKey(name))
        {
            return StringsDict[name];
        }
        return defaultValue;
    }

    /// <summary>
    /// Set the value of key
    /// </summary>
    public void SetString(string name, string value)
    {
        StringsDict[name] = value;
    }

    /// <summary>
    /// Check if key exists in dictionary
    /// </summary>
    /// <param name="name">Key name</param>
    public bool HasJson(string name)
    {
        return JsonDict.ContainsKey(name);
    }

    public string GetJson(string name, string defaultValue = "")
    {
        // Check if key exists, return output value else return set value
        if (JsonDict.ContainsKey(name))
        {
            return JsonDict[name];
        }
        return defaultValue;
    }

    public void SetJSON(string name, string value)
    {
        JsonDict[name] = value;
    }

    /// <summary>
    /// Load the saved file and refresh the applied values
    /// </summary>
    public void Load()
    {
        // Values from the file are added on top of the dictionaries, and keys already present are
        // overwritten.
        PPrefsStorage storage = LoadCopy<PPrefsStorage>();
        if (storage != null)
        {
            Bools = storage.Bools;
            foreach (NamedBool namedBool in Bools)
            {
                BoolsDict[namedBool.Name] = namedBool.Value;
            }

            Ints = storage.Ints;
            foreach (NamedInt namedInt in Ints)
            {
                IntsDict[namedInt.Name] = namedInt.Value;
            }

            Floats = storage.Floats;
            foreach (NamedFloat namedFloat in Floats)
            {
                FloatsDict[namedFloat.Name] = namedFloat.Value;
            }

            Strings = storage.Strings;
            foreach (NamedString namedString in Strings)
            {
                StringsDict[namedString.Name] = namedString.Value;
            }

            Json = storage.Json;
            foreach (NamedString namedJson in Json)
            {
                JsonDict[namedJson.Name] = namedJson.Value;
            }
        }
        else
        {
            Debug.LogError("Could Not Load PPrefs: " + FullPath);
        }
    }

    /// <summary>
    /// Save the current values to disk
    /// </summary>
    public override void Save()
    {
        // The lists are rebuilt from the dictionaries before writing, because the dictionaries are
        // the working copy and the lists are what gets serialized.
        Bools.Clear();
        foreach (string key in BoolsDict.Keys)
        {
            Bools.Add(new NamedBool(key, BoolsDict[key]));
        }

        Ints.Clear();
        foreach (string key in IntsDict.Keys)
        {
            Ints.Add(new NamedInt(key, IntsDict[key]));
        }

        Floats.Clear();
        foreach (string key in FloatsDict.Keys)
        {
            Floats.Add(new NamedFloat(key, FloatsDict[key]));
        }

        Strings.Clear();
        foreach (string key in StringsDict.Keys)
        {
            Strings.Add(new NamedString(key, StringsDict[key]));
        }

        Json.Clear();
        foreach (string key in JsonDict.Keys)
        {
            Json.Add(new NamedString(key, JsonDict[key]));
        }

        base.Save();
    }

    public bool HasKey (string name)
    {
        return HasFloat(name) || HasInt(name) || HasString(name) || HasBool(name) || HasJson(name);
    }

    /// <summary>
    /// Removes the name from every type, since the same name can exist under more than one type.
    /// </summary>
    public void DeleteKey (string name)
    {
        BoolsDict.Remove(name);
        IntsDict.Remove(name);
        FloatsDict.Remove(name);
        StringsDict.Remove(name);
        JsonDict.Remove(name);
    }

    /// <summary>
    /// All Bool Variables stored here
    /// RECOMMENDED NOT TO EDIT THIS DIRECTLY! 
    /// Use the SetBool,GetBool API to change the values
    /// </summary>
    [HideInInspector]
    public List<NamedBool> Bools = new List<NamedBool>();
    // Bool Dictionary set at start to serialized values so we use a Dictionary instead to access bools
    private Dictionary<string, bool> BoolsDict = new Dictionary<string, bool>();

    /// <summary>
    /// All Int Variables stored here
    /// RECOMMENDED NOT TO EDIT THIS DIRECTLY! 
    /// Use the SetInt,GetInt API to change the values
    /// </summary>
    [HideInInspector]
    public List<NamedInt> Ints = new List<NamedInt>();
    // Int Dictionary set at start to serialized values so we use a Dictionary instead to access ints
    private Dictionary<string, int> IntsDict = new Dictionary<string, int>();

    /// <summary>
    /// All Float Variables stored here
    /// RECOMMENDED NOT TO EDIT THIS DIRECTLY! 
    /// Use the SetFloat, GetFloat API to change the values
    /// </summary>
    [HideInInspector]
    public List<NamedFloat> Floats = new List<NamedFloat>();
    // Float Dictionary set at start to serialized values so we use a Dictionary instead to access floats
    private Dictionary<string, float> FloatsDict = new Dictionary<string, float>();

    /// <summary>
    /// All String Variables stored here
    /// RECOMMENDED NOT TO EDIT THIS DIRECTLY! 
    /// Use the SetString, GetString API to change the values
    /// </summary>
    [HideInInspector]
    public List<NamedString> Strings = new List<NamedString>();
    // String Dictionary set at start to serialized values so we use a Dictionary instead to access strings
    private Dictionary<string, string> StringsDict = new Dictionary<string, string>();

    /// <summary>
    /// Stores serialized JSON strings by key, separate from plain strings.
    /// </summary>
    [HideInInspector]
    public List<NamedString> Json = new List<NamedString>();
    // JSON Dictionary set at start to serialized values so we use a Dictionary instead to access json
    private Dictionary<string, string> JsonDict = new Dictionary<string, string>();
}
