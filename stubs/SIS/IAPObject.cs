// Stand-in for Simple IAP System's catalog data: the product types, a product (IAPObject) with its
// prices and unlock requirement, a group of products (one shop category), and a store article
// (IAPArticle: the title, description and price string a store reports). Plain data that a scene
// fills; IAPManager holds the groups.
using System;
using System.Collections.Generic;

namespace SIS
{
	public enum IAPType
	{
		consumable,
		nonConsumable,
		subscription,
		consumableVirtual,
		nonConsumableVirtual
	}

	/// <summary>A price in one virtual currency: name is a DBManager fund ("coins", "crystal").</summary>
	[Serializable]
	public class IAPCurrency
	{
		public string name;
		public int amount;
	}

	/// <summary>The player-data entry that unlocks a product once it reaches target; labelText
	/// tells the player what to do while it is locked.</summary>
	[Serializable]
	public class IAPRequirement
	{
		public string entry = "";
		public int target;
		public string labelText = "";
	}

	[Serializable]
	public class IAPObject
	{
		public string id = "";
		public IAPType type;
		public string title = "";
		public string description = "";
		/// <summary>The store's price string of a real-money product.</summary>
		public string realPrice = "";
		/// <summary>The prices of a virtual product, one per currency.</summary>
		public List<IAPCurrency> virtualPrice = new List<IAPCurrency>();
		public IAPRequirement req = new IAPRequirement();
	}

	/// <summary>One category of the catalog, e.g. "weapons" or "Suits".</summary>
	[Serializable]
	public class IAPGroup
	{
		public string id = "";
		public List<IAPObject> items = new List<IAPObject>();
	}

	[Serializable]
	public class IAPArticle
	{
		public string title = "";
		public string description = "";
		public string price = "";
	}
}
