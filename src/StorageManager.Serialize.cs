using System.Collections.Generic;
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
}
