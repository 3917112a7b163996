// Stand-in for Simple IAP System's IAPManager: the catalog of products by group (scene data: the
// scene fills IAPs), lookups by id, and the purchases. Virtual-currency purchases check and take
// the funds and record the item as bought; real-money purchases and restores go to the billing
// stand-in (GoogleIAB), which answers unpaid unless a test has set it paid. One instance lives
// across scene loads; a later copy removes itself.
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
	public class IAPManager : MonoBehaviour
	{
		static IAPManager instance;

		/// <summary>The catalog, one group a shop category.</summary>
		public List<IAPGroup> IAPs = new List<IAPGroup>();

		public delegate void PurchaseSucceeded(string id);
		/// <summary>Raised with the product id once a purchase has been paid and recorded.</summary>
		public static event PurchaseSucceeded purchaseSucceededEvent;

		void Awake()
		{
			if (instance && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
			GoogleIABManager.purchaseSucceededEvent += BillingSucceeded;
		}

		void OnDestroy()
		{
			if (instance != this) return;
			GoogleIABManager.purchaseSucceededEvent -= BillingSucceeded;
			instance = null;
		}

		public static IAPObject GetIAPObject(string id)
		{
			if (!instance) return null;
			foreach (IAPGroup group in instance.IAPs)
				foreach (IAPObject obj in group.items)
					if (obj.id == id) return obj;
			return null;
		}

		internal static IAPGroup GetGroup(string id)
		{
			if (!instance) return null;
			foreach (IAPGroup group in instance.IAPs)
				if (group.id == id) return group;
			return null;
		}

		/// <summary>The id of the group that holds the product, or null.</summary>
		public static string GetIAPObjectGroupName(string id)
		{
			if (!instance) return null;
			foreach (IAPGroup group in instance.IAPs)
				foreach (IAPObject obj in group.items)
					if (obj.id == id) return group.id;
			return null;
		}

		public static void PurchaseConsumableProduct(string productId)
		{
			GoogleIAB.purchaseProduct(productId);
		}

		public static void PurchaseNonconsumableProduct(string productId)
		{
			if (DBManager.isPurchased(productId)) return;
			GoogleIAB.purchaseProduct(productId);
		}

		public static void PurchaseSubscription(string productId)
		{
			GoogleIAB.purchaseProduct(productId);
		}

		public static void PurchaseConsumableVirtualProduct(string productId)
		{
			PurchaseVirtual(productId);
		}

		public static void PurchaseNonconsumableVirtualProduct(string productId)
		{
			if (DBManager.isPurchased(productId)) return;
			PurchaseVirtual(productId);
		}

		/// <summary>Asks the billing service for the player's purchases; the ones it still holds
		/// come back as successful purchases.</summary>
		public static void RestoreTransactions()
		{
			GoogleIAB.restoreTransactions();
		}

		/// <summary>Pays every price of the product from its fund, or nothing when one fund is
		/// short, then records the purchase.</summary>
		static void PurchaseVirtual(string id)
		{
			IAPObject obj = GetIAPObject(id);
			if (obj == null)
			{
				Debug.Log("IAPManager: no product " + id);
				return;
			}
			foreach (IAPCurrency price in obj.virtualPrice)
			{
				if (DBManager.GetFunds(price.name) < price.amount)
				{
					Debug.Log("IAPManager: insufficient funds for " + id);
					return;
				}
			}
			foreach (IAPCurrency price in obj.virtualPrice)
				DBManager.IncreaseFunds(price.name, -price.amount);
			Succeeded(id);
		}

		/// <summary>The billing service's answer to a paid purchase or a restore.</summary>
		void BillingSucceeded(string sku)
		{
			IAPObject obj = GetIAPObject(sku);
			if (obj != null && obj.type == IAPType.consumable)
				GoogleIAB.consumeProduct(sku);
			Succeeded(sku);
		}

		static void Succeeded(string id)
		{
			DBManager.SetToPurchased(id);
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(id);
		}
	}
}
