// Level 1's shop: the store's catalog (IAPManager: products and prices), what the currency packs
// give (IAPListener), the entries that ShopManager makes from it, the shared description and
// Buy/Equip buttons, the category tabs, the black cover over a real-money purchase, the restore and
// remove-ads buttons, and the best score. Prices and texts are the scene's data.
using UnityEngine;
using SIS;

public static partial class Scenes
{
	static partial void MenuShop(GameObject ui)
	{
		// The store's manager lives across scene loads (a later copy removes itself), so it is a
		// root object; it must exist before ShopManager reads its catalog.
		IAPManager store = Make("IAPManager").AddComponent<IAPManager>();
		store.IAPs.Add(ShopGroup("weapons",
			ShopProduct("blaster", "Blaster", 0, "The blaster you start with."),
			ShopProduct("fireblaster", "Fireblaster", 1500, "Burns what it hits."),
			ShopProduct("piercer", "Piercer", 3000, "Its shots go through the first enemy."),
			ShopProduct("rocket", "Rocket Launcher", 6000, "Slow rockets with a big blast.")));
		store.IAPs.Add(ShopGroup("Suits",
			ShopProduct("spacesuit", "Space Suit", 0, "The suit you start with."),
			ShopProduct("worksuit", "Work Suit", 2000, "Ready for a long shift in space."),
			ShopProduct("bobzilla", "Bobzilla", 5000, "Scare the aliens away.")));
		store.IAPs.Add(ShopGroup("powerups",
			ShopProduct("speedup", "Speed Up", 1000, "Makes you faster for a while."),
			ShopProduct("doubleDamage", "Double Damage", 1200, "Makes your bullets double awesome!"),
			ShopProduct("homing", "Homing Missiles", 2500, "Relax, take a nap or enjoy the view...these homing missiles will keep you safe for a while.")));
		store.IAPs.Add(ShopGroup("packages",
			ShopPack("small", "Small Coin Pack", "$0.99"),
			ShopPack("medium", "Medium Coin Pack", "$2.99"),
			ShopPack("mega", "Mega Coin Pack", "$4.99"),
			ShopPack("best", "Crystal Pack", "$1.99"),
			ShopPack("universe", "Universe Crystal Pack", "$9.99")));

		GameObject shop = Make("Shop", ui);
		IAPListener packs = Make("IAPListener", shop).AddComponent<IAPListener>();
		packs.packages.Add(new IAPListener.Package { id = "small", currency = "coins", amount = 5000 });
		packs.packages.Add(new IAPListener.Package { id = "medium", currency = "coins", amount = 20000 });
		packs.packages.Add(new IAPListener.Package { id = "mega", currency = "coins", amount = 50000 });
		packs.packages.Add(new IAPListener.Package { id = "best", currency = "crystal", amount = 10 });
		packs.packages.Add(new IAPListener.Package { id = "universe", currency = "crystal", amount = 100 });

		// The description and the shared buttons listen before the entries are made, since
		// marking a bought entry sends its description.
		UILabel description = ShopLabel("ShopDescription", shop);
		description.gameObject.AddComponent<StoreDescription>().storeDesc = description;
		StoreBuyButton buttons = Make("StoreButtons", shop).AddComponent<StoreBuyButton>();
		buttons.BuyButton = Button("StoreBuy", shop);
		buttons.EquipButton = Button("StoreEquip", shop);
		buttons.EquippedButton = Make("StoreEquipped", shop);
		buttons.Description = description;

		// The category tabs: each tells the entries its category, lights its lamp and clears the
		// chosen entry (its button's click calls StoreBuyButton.CategorySwitch).
		GameObject[] lamps = { Make("WeaponsLamp", shop), Hidden(Make("SuitsLamp", shop)), Hidden(Make("PowerUpsLamp", shop)) };
		string[] categories = { "weapons", "suits", "powerups" };
		string[] tabs = { "WeaponsCategory", "SuitsCategory", "PowerUpsCategory" };
		for (int i = 0; i < tabs.Length; i++)
		{
			GameObject tab = Button(tabs[i], shop);
			tab.AddComponent<StoreCategory>().category = categories[i];
			Items lamp = tab.AddComponent<Items>();
			lamp.id = i;
			lamp.lights = lamps;
			UIEventListener.Get(tab).onClick += go => buttons.CategorySwitch();
		}

		Make("PackageBuySecurity", shop).AddComponent<PackageBuySecurity>().BlackCover = Hidden(Make("BlackCover", shop));
		Button("RestorePurchases", shop).AddComponent<RestorePurchase>();
		Button("RemoveAds", shop).AddComponent<RemoveAdButton>();

		// A root object of its own: the scene wakes objects root by root, and the entries are made
		// from the catalog, whose manager wakes after the UI root.
		ShopManager entries = Make("ShopManager").AddComponent<ShopManager>();
		GameObject item = ShopEntry(), pack = ShopPackEntry();
		// The grids are also what the shop panel's power-up tab (MenuMain) shows and hides.
		PowerUpButton powerUpTab = ui.GetComponentInChildren<PowerUpButton>();
		entries.containers.Add(new ShopManager.Container { id = "weapons", prefab = item, parent = powerUpTab.otherItem = Make("WeaponsGrid", shop) });
		entries.containers.Add(new ShopManager.Container { id = "Suits", prefab = item, parent = powerUpTab.otherItem_02 = Make("SuitsGrid", shop) });
		entries.containers.Add(new ShopManager.Container { id = "powerups", prefab = item, parent = powerUpTab.thisItem = Make("PowerUpsGrid", shop) });
		entries.containers.Add(new ShopManager.Container { id = "packages", prefab = pack, parent = Make("PacksGrid", shop) });

		Make("InventoryManage", shop).AddComponent<InventoryManage>().HighScore = ShopLabel("BestScore", shop);
	}

	static IAPGroup ShopGroup(string id, params IAPObject[] items)
	{
		IAPGroup group = new IAPGroup { id = id };
		group.items.AddRange(items);
		return group;
	}

	/// <summary>A product bought once with coins.</summary>
	static IAPObject ShopProduct(string id, string title, int coins, string description)
	{
		IAPObject obj = new IAPObject { id = id, type = IAPType.nonConsumableVirtual, title = title, description = description };
		obj.virtualPrice.Add(new IAPCurrency { name = "coins", amount = coins });
		return obj;
	}

	/// <summary>A currency pack bought with real money, as often as the player likes.</summary>
	static IAPObject ShopPack(string id, string title, string price)
	{
		return new IAPObject { id = id, type = IAPType.consumable, title = title, realPrice = price };
	}

	static UILabel ShopLabel(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<UILabel>();
	}

	/// <summary>The template of a weapon, suit or power-up entry: tapping it chooses it (its
	/// description and the shared buttons follow); its own buy, sold, select and selected parts
	/// hold its state.</summary>
	static GameObject ShopEntry()
	{
		GameObject entry = Button("ShopEntry");
		IAPItem item = entry.AddComponent<IAPItem>();
		ItemSelection selection = entry.AddComponent<ItemSelection>();
		selection.tmpIAP = item;
		item.tmpDesc = selection;
		item.title = ShopLabel("Title", entry);
		item.description = Hidden(Make("Description", entry)).AddComponent<UILabel>();
		item.icon = Make("Icon", entry).AddComponent<UISprite>();
		item.price = new[] { Hidden(Make("Price", entry)).AddComponent<UILabel>() };
		item.fprice = new[] { ShopLabel("FormattedPrice", entry) };
		item.buyButton = Make("Buy", entry);
		item.sold = Hidden(Make("Sold", entry));
		item.selButton = Hidden(Make("Select", entry));
		item.selected = Hidden(Make("Selected", entry));
		item.UpgradeSign = Hidden(Make("Upgrade", entry));
		return EngineHost.Prefab(entry);
	}

	/// <summary>The template of a currency pack: its own Buy button starts the purchase.</summary>
	static GameObject ShopPackEntry()
	{
		GameObject entry = Make("PackEntry");
		IAPItem item = entry.AddComponent<IAPItem>();
		item.title = ShopLabel("Title", entry);
		item.icon = Make("Icon", entry).AddComponent<UISprite>();
		item.price = new[] { ShopLabel("Price", entry) };
		item.fprice = new UILabel[0];
		item.buyButton = Button("Buy", entry);
		return EngineHost.Prefab(entry);
	}
}
