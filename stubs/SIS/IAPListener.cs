// Stand-in for Simple IAP System's IAPListener, the script that hands out what a purchase buys:
// when a currency pack's purchase succeeds it adds the pack's amount to its fund and raises
// onPackageSuccess. The packs (product id, fund, amount) are scene data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
	public class IAPListener : MonoBehaviour
	{
		[Serializable]
		public class Package
		{
			public string id;
			/// <summary>The fund it fills: "coins" or "crystal".</summary>
			public string currency;
			public int amount;
		}

		public delegate void PackageSuccess();
		public static event PackageSuccess onPackageSuccess;

		public List<Package> packages = new List<Package>();

		void OnEnable()
		{
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
		}

		void OnDisable()
		{
			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
		}

		void HandleSuccessfulPurchase(string id)
		{
			foreach (Package package in packages)
			{
				if (package.id != id) continue;
				DBManager.IncreaseFunds(package.currency, package.amount);
				if (onPackageSuccess != null)
					onPackageSuccess();
			}
		}
	}
}
