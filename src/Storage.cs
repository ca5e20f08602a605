/*
 * Static front over StorageManager: every int, string, key check and dictionary call is passed
 * straight through. The one addition is bools, which are stored as the int 1 or 0 under the same
 * key, so SetBool and SetInt write to the same slot.
 */
using System.Collections.Generic;

/// <summary>
/// Persistent key/value store: the public face of StorageManager. Bools are kept as ints.
/// </summary>
public static class Storage
{
    public static bool HasKey(string key)
    {
        return StorageManager.HasKey(key);
    }

    public static int GetInt(string key)
    {
        return StorageManager.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        StorageManager.SetInt(key, value);
    }

    public static string GetString(string key)
    {
        return StorageManager.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        StorageManager.SetString(key, value);
    }

    public static bool GetBool(string key)
    {
        // Only a stored 1 reads as true. A stored 0, 2 or any other int reads as false.
        return StorageManager.GetInt(key) == 1;
    }

    public static void SetBool(string key, bool state)
    {
        StorageManager.SetInt(key, state ? 1 : 0);
    }

    public static string SerializeDictionary<T0, T1>(Dictionary<T0, T1> dictionary)
    {
        return StorageManager.SerializeDictionary(dictionary);
    }

    public static Dictionary<T0, T1> DeserializeDictionary<T0, T1>(string str)
    {
        return StorageManager.DeserializeDictionary<T0, T1>(str);
    }
}
