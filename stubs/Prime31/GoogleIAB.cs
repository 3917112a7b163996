// Stand-in for Prime31's Google In-App Billing plugin (GoogleIAB), a billing service: nothing is
// paid unless a test's own call sets Paid. Each request is recorded in Calls and answered on the
// next frame through GoogleIABManager's events, as the store answers later: unpaid, a purchase
// fails; paid, it succeeds and the product is held by the account until consumed. A restore
// answers with the products the account holds.
using System.Collections.Generic;

public static class GoogleIAB
{
	/// <summary>Every request, as "name" or "name sku".</summary>
	public static readonly List<string> Calls = new List<string>();

	/// <summary>Whether purchases are paid: false unless a test sets it.</summary>
	public static bool Paid;

	/// <summary>The products the account holds: bought while paid and not consumed.</summary>
	public static readonly List<string> Owned = new List<string>();

	/// <summary>Back to unpaid, with no requests and no products.</summary>
	public static void Reset()
	{
		Calls.Clear();
		Owned.Clear();
		Paid = false;
	}

	public static void purchaseProduct(string sku)
	{
		Calls.Add("purchaseProduct " + sku);
		if (Paid)
		{
			Owned.Add(sku);
			GoogleIABManager.Answer(() => GoogleIABManager.PurchaseSucceeded(sku));
		}
		else
		{
			GoogleIABManager.Answer(() => GoogleIABManager.PurchaseFailed("Purchase not paid: " + sku));
		}
	}

	public static void consumeProduct(string sku)
	{
		Calls.Add("consumeProduct " + sku);
		Owned.Remove(sku);
	}

	public static void restoreTransactions()
	{
		Calls.Add("restoreTransactions");
		foreach (string sku in Owned.ToArray())
			GoogleIABManager.Answer(() => GoogleIABManager.PurchaseSucceeded(sku));
	}
}
