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
			/// <summary>Product id -> times bought.</summary>
			public Dictionary<string, int> purchased = new Dictionary<string, int>();
			/// <summary>Catalog group -> selected product ids, in the order they were selected.</summary>
			public Dictionary<string, List<string>> selected = new Dictionary<string, List<string>>();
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
	
		public static bool isPurchased(string id)
		{
			return Read().purchased.TryGetValue(id, out int count) && count > 0;
		}

		/// <summary>Records a purchase; each purchase of a consumable counts once more.</summary>
		public static void SetToPurchased(string id)
		{
			Store store = Read();
			store.purchased.TryGetValue(id, out int count);
			store.purchased[id] = count + 1;
			Write(store);
		}

		/// <summary>A copy of the selections: catalog group -> selected ids. Groups with nothing
		/// selected are left out.</summary>
		public static Dictionary<string, List<string>> GetAllSelected()
		{
			Dictionary<string, List<string>> all = new Dictionary<string, List<string>>();
			foreach (KeyValuePair<string, List<string>> group in Read().selected)
				if (group.Value.Count > 0) all[group.Key] = new List<string>(group.Value);
			return all;
		}

		/// <summary>Selects an item in its catalog group (IAPManager); with single, the group then
		/// holds only this item. An id that no catalog group holds is not selected.</summary>
		public static void SetToSelected(string id, bool single)
		{
			string group = IAPManager.GetIAPObjectGroupName(id);
			if (string.IsNullOrEmpty(group))
			{
				Debug.Log("DBManager: " + id + " is in no catalog group and cannot be selected");
				return;
			}
			Store store = Read();
			if (!store.selected.TryGetValue(group, out List<string> ids))
				store.selected[group] = ids = new List<string>();
			if (single) ids.Clear();
			if (!ids.Contains(id)) ids.Add(id);
			Write(store);
		}

		public static void SetToDeselected(string id)
		{
			Store store = Read();
			foreach (List<string> ids in store.selected.Values) ids.Remove(id);
			Write(store);
		}

		public static bool isSelected(string id)
		{
			foreach (List<string> ids in Read().selected.Values)
				if (ids.Contains(id)) return true;
			return false;
		}
	}
}
