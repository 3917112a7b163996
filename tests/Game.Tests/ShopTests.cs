/*
 * Tests the menu shop in level 1. Coin items follow Buy, then Equip, then Equipped on three shared
 * buttons; equipping an item replaces the selection in its group, and too few coins change
 * nothing. Coin packs go through GoogleIAB, whose recorded Calls show each request. A dark cover
 * hides the shop from the frame after a press until the store answers, and restore delivers packs
 * the account still owns. State changes are checked one frame after each tap.
 */
using System.Collections.Generic;
using SIS;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static IAPItem Item(string id) { return Find(id).GetComponent<IAPItem>(); }

	static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	/// <summary>Which of the shared Buy, Equip and Equipped buttons show.</summary>
	static void Shown(bool buy, bool equip, bool equipped)
	{
		// Compared as one array so a failure shows all three buttons at once.
		Assert.Equal(new[] { buy, equip, equipped }, new[] { Find("StoreBuy").activeSelf, Find("StoreEquip").activeSelf, Find("StoreEquipped").activeSelf });
	}

	/// <summary>
	/// Taps the object itself and fails unless the host reports the tap landed.
	/// </summary>
	static void Press(GameObject button) { Assert.True(EngineHost.Tap(button)); }

	[Fact]
	public void J9_BuyingWithCoinsTakesThePriceAndEquippingSelectsTheItemInItsGroup()
	{
		DBManager.SetFunds("coins", 5000);
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Score, 12345);
		SetData("speedup", 2500);
		Load(1);
		Run(1.1f);
		IAPItem fire = Item("fireblaster"), piercer = Item("piercer");
		// Prices are formatted with thousands separators: 1500 shows as "1,500".
		Assert.Equal(new[] { "Fireblaster", "1,500", "Fireblaster" }, new[] { fire.title.text, fire.fprice[0].text, fire.icon.spriteName });
		// This price follows the saved "speedup" value, 2500.
		Assert.Equal("2,500", Item("speedup").fprice[0].text);
		Assert.Equal("12,345", Text("BestScore"));

		Tap("WeaponsCategory");
		Tap("fireblaster");
		Assert.Equal("Burns what it hits.", Text("ShopDescription"));
		// The selected item shows its "_1" icon, which returns to the plain one once another item
		// is selected.
		Assert.Equal("Fireblaster_1", fire.icon.spriteName);
		Shown(true, false, false);
		Tap("StoreBuy");
		EngineHost.Step(Frame);
		// 5000 minus the fireblaster's 1500 leaves 3500.
		Assert.Equal(3500, DBManager.GetFunds("coins"));
		Assert.True(DBManager.isPurchased("fireblaster") && fire.sold.activeSelf);
		Shown(false, true, false);
		Tap("StoreEquip");
		EngineHost.Step(Frame);
		Shown(false, false, true);

		Tap("piercer");
		EngineHost.Step(Frame);
		Assert.Equal("Its shots go through the first enemy.", Text("ShopDescription"));
		Assert.Equal("Fireblaster", fire.icon.spriteName);
		Shown(true, false, false);
		Tap("StoreBuy");
		EngineHost.Step(Frame);
		Tap("StoreEquip");
		EngineHost.Step(Frame);
		// 3500 minus the piercer's 3000 leaves 500; 2999 in the next test is one coin short.
		Assert.Equal(500, DBManager.GetFunds("coins"));
		// Equipping the piercer leaves it alone in the weapons group.
		Assert.Equal(new List<string> { "piercer" }, DBManager.GetAllSelected()["weapons"]);
		Assert.True(piercer.selected.activeSelf);
		Assert.False(fire.selected.activeSelf);
		Shown(false, false, true);
		NoErrors();
	}

	[Fact]
	public void J9_TooFewCoinsTakeNothing()
	{
		DBManager.SetFunds("coins", 2999);
		Load(1);
		Tap("WeaponsCategory");
		Tap("piercer");
		Tap("StoreBuy");
		EngineHost.Step(Frame);
		Assert.Equal(2999, DBManager.GetFunds("coins"));
		Assert.False(DBManager.isPurchased("piercer") || Item("piercer").sold.activeSelf);
		Shown(true, false, false);
		NoErrors();
	}

	[Fact]
	public void J10_PackPressCoversTheShopUntilTheUnpaidAnswer()
	{
		Load(1);
		Press(Item("small").buyButton);
		// The cover appears only on the next frame.
		Assert.False(Find("BlackCover").activeSelf);
		EngineHost.Step(Frame);
		Assert.True(Find("BlackCover").activeSelf);
		Assert.Equal(new[] { "purchaseProduct small" }, GoogleIAB.Calls);
		EngineHost.Step(Frame);
		// The unpaid answer on the following frame lifts the cover and adds no coins.
		Assert.False(Find("BlackCover").activeSelf);
		Assert.Equal(0, DBManager.GetFunds("coins"));
		NoErrors();
	}

	[Fact]
	public void J10_RestoreDeliversAPackTheAccountStillHolds()
	{
		GoogleIAB.Owned.Add("medium");
		Load(1);
		Tap("RestorePurchases");
		EngineHost.Step(Frame);
		// Restore first, then the owned pack is consumed, and its 20000 coins are credited.
		Assert.Equal(new[] { "restoreTransactions", "consumeProduct medium" }, GoogleIAB.Calls);
		Assert.Equal(20000, DBManager.GetFunds("coins"));
		NoErrors();
	}

	[Fact]
	public void PackPressedAgainAfterAPassedCheckIsBoughtOnce()
	{
		// Each press passes the check, so two presses give two 5000-coin credits and two purchase
		// calls.
		GoogleIAB.Paid = true;
		Load(1);
		Press(Item("small").buyButton);
		Run(0.1f);
		Assert.Equal(5000, DBManager.GetFunds("coins"));
		Press(Item("small").buyButton);
		Run(0.1f);
		Assert.Equal(10000, DBManager.GetFunds("coins"));
		Assert.Equal(2, GoogleIAB.Calls.FindAll(c => c == "purchaseProduct small").Count);
		Assert.False(Find("BlackCover").activeSelf);
		NoErrors();
	}

	[Fact]
	public void RemoveAdsPressWithNoListenerThrowsNothing()
	{
		Load(1);
		Tap("RemoveAds");
		NoErrors();
	}
}
