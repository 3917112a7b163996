using System.Collections.Generic;

/// <summary>
/// Records unlocked items. Each item id is added once to the Unlocked list and, at the same time,
/// to the NewUnlocked list of unlocks not yet seen. Both lists are read from and written back to
/// the saves on every call, so the single shared instance keeps no state of its own and works in
/// any scene.
/// </summary>
public class UnlockItems
{
	public static UnlockItems unlockItems = new UnlockItems();

	public void ItemUnlocked(int id)
	{
		List<Unlockables> unlocked = InventorySaveLoad.LoadUnlockedList(InventorySaveLoad.Inventory.Unlocked);

		// An item already unlocked is not recorded again, so it is not shown as new twice.
		if (unlocked.Exists(n => n.id == id))
			return;

		unlocked.Add(new Unlockables(id));
		InventorySaveLoad.SaveUnlockedList(InventorySaveLoad.Inventory.Unlocked, unlocked);

		List<Unlockables> newUnlocked = InventorySaveLoad.LoadUnlockedList(InventorySaveLoad.Inventory.NewUnlocked);
		newUnlocked.Add(new Unlockables(id));
		InventorySaveLoad.SaveUnlockedList(InventorySaveLoad.Inventory.NewUnlocked, newUnlocked);
	}
}
