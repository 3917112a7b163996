using System;

/// <summary>
/// One unlocked item, as kept in the lists that InventorySaveLoad saves under Inventory.Unlocked
/// and Inventory.NewUnlocked.
/// </summary>
[Serializable]
public class Unlockables
{
	public Unlockables()
	{}

	public Unlockables(int Id)
	{
		id = Id;
	}

	public int id;
}
