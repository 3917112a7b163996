// Stand-in for Simple IAP System's ShopManager: makes the shop's entries. For each catalog group
// that has a container (scene data: a prefab holding an IAPItem and the parent to put the copies
// under), it makes one entry a product, fills it (IAPItem.Init) and shows what the saves say:
// bought, selected, unlocked. It keeps the entries by product id, marks an entry bought when its
// purchase succeeds, and passes selections on to DBManager.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
	public class ShopManager : MonoBehaviour
	{
		static ShopManager instance;

		[Serializable]
		public class Container
		{
			/// <summary>The catalog group whose products go here.</summary>
			public string id;
			public GameObject prefab;
			public GameObject parent;
		}

		public List<Container> containers = new List<Container>();

		readonly Dictionary<string, IAPItem> items = new Dictionary<string, IAPItem>();

		void Awake()
		{
			instance = this;
			IAPManager.purchaseSucceededEvent += SetToPurchased;
			foreach (Container container in containers)
			{
				IAPGroup group = IAPManager.GetGroup(container.id);
				if (group == null) continue;
				foreach (IAPObject obj in group.items)
				{
					GameObject go = NGUITools.AddChild(container.parent, container.prefab);
					go.name = obj.id;
					IAPItem item = go.GetComponent<IAPItem>();
					item.Init(obj);
					items[obj.id] = item;
				}
			}
			foreach (KeyValuePair<string, IAPItem> entry in items)
			{
				IAPObject obj = IAPManager.GetIAPObject(entry.Key);
				if (DBManager.isPurchased(entry.Key) && Owned(obj.type))
					entry.Value.Purchased(true);
				if (!string.IsNullOrEmpty(obj.req.entry) && DBManager.GetPlayerData(obj.req.entry).AsInt >= obj.req.target)
					entry.Value.Unlock();
				if (DBManager.isSelected(entry.Key))
					entry.Value.IsSelected(true);
			}
		}

		void OnDestroy()
		{
			IAPManager.purchaseSucceededEvent -= SetToPurchased;
			if (instance == this) instance = null;
		}

		/// <summary>Bought items stay bought; consumables can be bought again.</summary>
		static bool Owned(IAPType type)
		{
			return type == IAPType.nonConsumable || type == IAPType.nonConsumableVirtual || type == IAPType.subscription;
		}

		void SetToPurchased(string id)
		{
			IAPItem item = GetIAPItem(id);
			IAPObject obj = IAPManager.GetIAPObject(id);
			if (item != null && obj != null && Owned(obj.type))
				item.Purchased(true);
		}

		public static ShopManager GetInstance()
		{
			return instance;
		}

		/// <summary>The shop entry of a product, or null.</summary>
		public static IAPItem GetIAPItem(string id)
		{
			if (!instance || id == null) return null;
			instance.items.TryGetValue(id, out IAPItem item);
			return item;
		}

		/// <summary>Selects the entry's product. An entry without a deselect button is one of a
		/// kind: the others of its group are shown unselected and the group keeps only it.</summary>
		public static void SetToSelected(IAPItem item)
		{
			bool single = !item.deselButton;
			if (single && instance)
			{
				string group = IAPManager.GetIAPObjectGroupName(item.productId);
				foreach (KeyValuePair<string, IAPItem> entry in instance.items)
					if (entry.Value != item && IAPManager.GetIAPObjectGroupName(entry.Key) == group && DBManager.isSelected(entry.Key))
						entry.Value.IsSelected(false);
			}
			DBManager.SetToSelected(item.productId, single);
		}

		public static void SetToDeselected(IAPItem item)
		{
			DBManager.SetToDeselected(item.productId);
		}
	}
}
