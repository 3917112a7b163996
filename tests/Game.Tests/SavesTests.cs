/*
 * Round-trips each kind of InventorySaveLoad value: ints, strings, keyed ints, mission lists
 * through both save/load pairs, unlock lists and a profile. Missing keys read back as 0, "", empty
 * lists or a profile with a null id. A blob written by hand in the older binary layout must still
 * load. Unlocking the same item twice records it once, in both the unlocked and the newly unlocked
 * lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using Inv = InventorySaveLoad.Inventory;
using Cat = InventorySaveLoad.MissionCat;

public class SavesTests : GameTest
{
	[Fact]
	public void J29_EachSaveKindRoundTrips()
	{
		InventorySaveLoad.Saving(Inv.Coins, 1250);
		InventorySaveLoad.Saving(Inv.Bob, "George");
		// Saved with the flag and key, and read back below with the same pair.
		InventorySaveLoad.Saving(Inv.Score, 777, true, "secret");
		AchievementProperties mission = new AchievementProperties { missionDiscription = "Kill 10 aliens", curKills = 3, killsToAchieve = 10 };
		InventorySaveLoad.SaveMissionList(Cat.EnemyTotal, new List<AchievementProperties> { mission });
		// SavingMissions/LoadingMission are a second pair, separate from
		// SaveMissionList/LoadMissionList, and are checked separately.
		InventorySaveLoad.SavingMissions(Cat.Waves, new List<AchievementProperties> { mission });
		InventorySaveLoad.SaveUnlockedList(Inv.Unlocked, new List<Unlockables> { new Unlockables(4), new Unlockables(9) });
		InventorySaveLoad.SaveFB(Inv.FBUser, new FacebookMeResult { id = "42", first_name = "Bob", last_name = "Jet" });

		Assert.Equal(1250, InventorySaveLoad.LoadingInt(Inv.Coins));
		Assert.Equal("George", InventorySaveLoad.LoadingString(Inv.Bob));
		Assert.Equal(777, InventorySaveLoad.LoadingInt(Inv.Score, true, "secret"));
		AchievementProperties loaded = Assert.Single(InventorySaveLoad.LoadMissionList(Cat.EnemyTotal));
		Assert.Equal("Kill 10 aliens", loaded.missionDiscription);
		Assert.Equal(3, loaded.curKills);
		Assert.Equal(10, Assert.Single(InventorySaveLoad.LoadingMission(Cat.Waves)).killsToAchieve);
		Assert.Equal(new[] { 4, 9 }, InventorySaveLoad.LoadUnlockedList(Inv.Unlocked).ConvertAll(u => u.id));
		FacebookMeResult me = InventorySaveLoad.LoadFB(Inv.FBUser);
		Assert.Equal("42", me.id);
		Assert.Equal("Jet", me.last_name);
	}

	[Fact]
	public void MissingSavesGiveEmptyValues()
	{
		Assert.Equal(0, InventorySaveLoad.LoadingInt(Inv.Level));
		// A keyed read of a missing value also gives 0.
		Assert.Equal(0, InventorySaveLoad.LoadingInt(Inv.Level, true, "secret"));
		Assert.Equal("", InventorySaveLoad.LoadingString(Inv.Bob));
		Assert.Empty(InventorySaveLoad.LoadMissionList(Cat.Score));
		Assert.Empty(InventorySaveLoad.LoadingMission(Cat.Score));
		Assert.Empty(InventorySaveLoad.LoadUnlockedList(Inv.NewUnlocked));
		Assert.Null(InventorySaveLoad.LoadFB(Inv.FBUser).id);
	}

	[Fact]
	public void AnOlderSaveIsRead()
	{
		// The older format: a 17-byte stream header, a string record (6), its id, then the
		// length-prefixed text.
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
		// Header bytes left as zeros; the loader only has to read past them.
		writer.Write(new byte[17]);
		// Write(byte) adds one byte and Write(int) four bytes, little-endian.
		writer.Write((byte)6);
		writer.Write(1);
		// BinaryWriter writes a 7-bit-encoded length first, here a single byte 10 for the
		// 10-character text, then its UTF-8 bytes.
		writer.Write("[{\"id\":3}]");
		// Stored as Base64 under the enum's name, the key LoadUnlockedList reads.
		PlayerPrefs.SetString(Inv.Unlocked.ToString(), Convert.ToBase64String(stream.ToArray()));

		Assert.Equal(3, Assert.Single(InventorySaveLoad.LoadUnlockedList(Inv.Unlocked)).id);
	}

	[Fact]
	public void AnItemIsUnlockedOnce()
	{
		UnlockItems.unlockItems.ItemUnlocked(9);
		// A repeat of 9 adds nothing, and the expected order 9, 3 is insertion order, not sorted.
		UnlockItems.unlockItems.ItemUnlocked(9);
		UnlockItems.unlockItems.ItemUnlocked(3);

		Assert.Equal(new[] { 9, 3 }, InventorySaveLoad.LoadUnlockedList(Inv.Unlocked).ConvertAll(u => u.id));
		Assert.Equal(new[] { 9, 3 }, InventorySaveLoad.LoadUnlockedList(Inv.NewUnlocked).ConvertAll(u => u.id));
	}
}
