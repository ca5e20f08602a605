using System;
using UnityEngine;
using System.Collections.Generic;
using UniArmy;

public partial class StorageManager : Manager
{
	[Serializable]
	private struct PlayerPrefsStoreData
	{
		public string s;
		public string i;
		public string f;
	}
	[SerializeField]
	private static Dictionary<string, string> stringsDict = new Dictionary<string, string>();
	[SerializeField]
	private static Dictionary<string, int> integersDict = new Dictionary<string, int>();
	[SerializeField]
	private static Dictionary<string, float> floatsDict = new Dictionary<string, float>();

    public static event Action onSavePrepare;

    /// <summary>
    /// Escapes the key and the value so that '&amp;' or '|' inside them cannot clash with the
    /// separators DeserializeDictionary splits on; key "a b" with value 5 becomes a%20b&amp;5.
    /// </summary>
    private static string JoinKeyValue<T1, T2>(KeyValuePair<T1, T2> kv)
	{
		return Uri.EscapeDataString(Convert.ToString(kv.Key)) + "&" + Uri.EscapeDataString(Convert.ToString(kv.Value));
	}

    public override void Init()
    {
        base.Init();
        OnInitComplete();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
    }
    
    private void OnApplicationPause(bool pauseStatus)
    {
    }

    private void OnApplicationQuit()
    {
    }

    private void InvokeOnSavePrepare()
    {
        if (onSavePrepare != null) onSavePrepare();
    }

	private static void LoadData()
	{
		// When nothing is saved yet, the current dictionaries are written first, so the read below
		// always finds a saved string.
		if (!PlayerPrefs.HasKey("SaveData"))
		{
			SaveData();
		}
		PlayerPrefsStoreData data = JsonUtility.FromJson<PlayerPrefsStoreData>(PlayerPrefs.GetString("SaveData"));
		// Replaces all three in-memory dictionaries with the saved contents.
		integersDict = DeserializeDictionary<string, int>(data.i);
		floatsDict = DeserializeDictionary<string, float>(data.f);
		stringsDict = DeserializeDictionary<string, string>(data.s);
	}

	/// <summary>
	/// Rewrites the whole blob on each call. Every Set method calls it, so each single change
	/// serializes all three dictionaries.
	/// </summary>
	private static void SaveData()
	{
		PlayerPrefsStoreData data = new PlayerPrefsStoreData
		{
			i = SerializeDictionary(integersDict),
			f = SerializeDictionary(floatsDict),
			s = SerializeDictionary(stringsDict)
		};
		PlayerPrefs.SetString("SaveData", JsonUtility.ToJson(data));
	}

	/// <summary>
	/// Searches all three dictionaries, so true means the key exists under some type, not that a
	/// particular Get method will find it.
	/// </summary>
	public static bool HasKey(string key)
	{
		if (integersDict != null && integersDict.ContainsKey(key))
			return true;

		if (floatsDict != null && floatsDict.ContainsKey(key))
			return true;

		if (stringsDict != null && stringsDict.ContainsKey(key))
			return true;

		return false;
	}

    /// <summary>
    /// Adds the key or overwrites its value, then saves at once.
    /// </summary>
    public static void SetInt(string key, int value)
	{
		if (integersDict.ContainsKey(key))
		{
			integersDict[key] = value;
		}
		else
		{
			integersDict.Add(key, value);
		}
		SaveData();
	}

	/// <summary>
	/// A missing key gives 0, just like a stored 0; only HasKey tells them apart. GetFloat and
	/// GetString likewise fall back to 0f and string.Empty.
	/// </summary>
	public static int GetInt(string key)
	{
		if (integersDict.ContainsKey(key))
		{
			return integersDict[key];
		}
		return 0;
	}

	public static void SetFloat(string key, float value)
	{
		if (floatsDict.ContainsKey(key))
		{
			floatsDict[key] = value;
		}
		else
		{
			floatsDict.Add(key, value);
		}
		SaveData();
	}

	public static float GetFloat(string key)
	{
		if (floatsDict.ContainsKey(key))
		{
			return floatsDict[key];
		}
		return 0f;
	}

	public static void SetString(string key, string value)
	{
		if (stringsDict.ContainsKey(key))
		{
			stringsDict[key] = value;
		}
		else
		{
			stringsDict.Add(key, value);
		}
		SaveData();
	}

	public static string GetString(string key)
	{
		if (stringsDict.ContainsKey(key))
		{
			return stringsDict[key];
		}
		return string.Empty;
	}

	internal static Dictionary<T1, T2> DeserializeDictionary<T1, T2>(string str)
	{
		Dictionary<T1, T2> dictionary = new Dictionary<T1, T2>();
		// Null or empty input yields an empty dictionary.
		if (string.IsNullOrEmpty(str))
		{
			return dictionary;
		}
		// Entries are separated by '|'; each entry is split on '&' into key and value, and both
		// are unescaped.
		string[] entries = str.Split("|"[0]);
		for (int i = 0; i < entries.Length; i++)
		{
			string[] keyAndValue = entries[i].Split("&"[0]);
			keyAndValue[0] = Uri.UnescapeDataString(keyAndValue[0]);
			keyAndValue[1] = Uri.UnescapeDataString(keyAndValue[1]);
			// The runtime dictionary type chooses the parse (int, string or float values), and any
			// other type pair adds nothing. "a%20b&5|c&7" as string-to-int gives "a b" 5 and "c"
			// 7; a duplicate key or an entry without '&' throws.
			if (dictionary.GetType() == typeof(Dictionary<string, int>))
			{
				dictionary.Add((T1)((object)keyAndValue[0]), (T2)((object)int.Parse(keyAndValue[1])));
			}
			if (dictionary.GetType() == typeof(Dictionary<string, string>))
			{
				dictionary.Add((T1)((object)keyAndValue[0]), (T2)((object)keyAndValue[1]));
			}
			if (dictionary.GetType() == typeof(Dictionary<string, float>))
			{
				dictionary.Add((T1)((object)keyAndValue[0]), (T2)((object)float.Parse(keyAndValue[1])));
			}
		}
		return dictionary;
	}
}
