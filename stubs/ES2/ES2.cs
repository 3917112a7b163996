// Stand-in for Easy Save 2 (ES2): Save, Load and Exists by tag. A key may carry settings after '?'
// ("Level?encrypt=True&password=..."); the tag is the part before '?' and the settings are not used.
// Each value is kept as JSON text in UnityEngine.PlayerPrefs under "ES2:" + tag.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class ES2
{
	private const string Prefix = "ES2:";

	public static void Save<T>(T data, string identifier)
	{
		PlayerPrefs.SetString(PrefsKey(identifier), JsonConvert.SerializeObject(data));
		PlayerPrefs.Save();
	}

	// As Easy Save does, loading a tag that was never saved throws.
	public static T Load<T>(string identifier)
	{
		string key = PrefsKey(identifier);
		if (!PlayerPrefs.HasKey(key))
			throw new KeyNotFoundException("ES2: no data saved with tag " + Tag(identifier));
		return JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key));
	}

	public static bool Exists(string identifier)
	{
		return PlayerPrefs.HasKey(PrefsKey(identifier));
	}

	private static string Tag(string identifier)
	{
		int q = identifier.IndexOf('?');
		return q < 0 ? identifier : identifier.Substring(0, q);
	}

	private static string PrefsKey(string identifier)
	{
		return Prefix + Tag(identifier);
	}
}
