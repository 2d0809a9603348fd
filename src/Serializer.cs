using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Indented JSON by the engine's rules: public and [SerializeField] fields, no properties, and
/// [NonSerialized] fields left out. Unlike JsonUtility it also takes lists.
/// </summary>
public static class Serializer
{
    private class FieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type type)
        {
            var fields = new List<MemberInfo>();
            // Derived fields come first, then each base's. The walk stops at UnityEngine.Object,
            // so the engine's own fields are never written.
            for (var t = type; t != null && t != typeof(object) && t != typeof(UnityEngine.Object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        fields.Add(field);
                }
            }
            return fields;
        }
    }

    /// <summary>
    /// Replace makes lists and objects read from JSON take the place of those made by field
    /// initialisers, rather than being added to them.
    /// </summary>
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        Formatting = Formatting.Indented
    };

    public static string SerializeToString(object value)
    {
        return JsonConvert.SerializeObject(value, settings);
    }

    public static T DeserializeFromString<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json, settings);
    }

    public static void WriteTextFile(string path, string text)
    {
        string folder = Path.GetDirectoryName(path);
        // A bare file name has no folder, and CreateDirectory throws on an empty path.
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllText(path, text);
    }
}
