using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public partial class StorageManager
{
    // The saved dictionaries are read back on first use of the store.
    static StorageManager()
    {
        LoadData();
    }

    internal static string SerializeDictionary<T1, T2>(Dictionary<T1, T2> dictionary)
    {
        return string.Join("|", dictionary.Select(kv => JoinKeyValue(kv)));
    }

    // "&" and "|" separate the entries, so a key or value holding them (or "%") is percent-escaped.
    private static string Escape(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("%", "%25").Replace("&", "%26").Replace("|", "%7C");
    }
}
