// Stand-in for Simple IAP System's DBManager: the player's data, funds, purchases and selections,
// kept as one JSON text in PlayerPrefs under "data" and read back on each call.
using System.Collections.Generic;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;

namespace SIS
{
	public static class DBManager
	{
		const string prefsKey = "data";

		class Store
		{
			public string player = "{}";
			public Dictionary<string, int> funds = new Dictionary<string, int>();
		}

		static Store Read()
		{
			string text = PlayerPrefs.GetString(prefsKey, "");
			return text == "" ? new Store() : JsonConvert.DeserializeObject<Store>(text);
		}

		static void Write(Store store)
		{
			PlayerPrefs.SetString(prefsKey, JsonConvert.SerializeObject(store));
		}

		/// <summary>The saved value; a missing key gives a node that reads as 0 and "".</summary>
		public static JSONNode GetPlayerData(string key)
		{
			return JSON.Parse(Read().player)[key];
		}

		public static void SetPlayerData(string key, JSONNode data)
		{
			Store store = Read();
			JSONNode player = JSON.Parse(store.player);
			player[key] = data;
			store.player = player.ToString();
			Write(store);
		}

		/// <summary>Adds to a saved number and returns the new value.</summary>
		public static int IncrementPlayerData(string key, int value)
		{
			int total = GetPlayerData(key).AsInt + value;
			SetPlayerData(key, new JSONData(total));
			return total;
		}

		public static int GetFunds(string currency)
		{
			return Read().funds.TryGetValue(currency, out int amount) ? amount : 0;
		}

		public static void SetFunds(string currency, int value)
		{
			Store store = Read();
			store.funds[currency] = value;
			Write(store);
		}

		/// <summary>Adds to a currency and returns the new amount.</summary>
		public static int IncreaseFunds(string currency, int value)
		{
			int total = GetFunds(currency) + value;
			SetFunds(currency, total);
			return total;
		}
	}
}
