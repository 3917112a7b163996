/*
 * Checks how level 3 starts. A saved profile keeps Bob's controller off through the spin-in and
 * only then switches it on, carrying in saved funds, best score, the equipped gun and suit, and
 * clearing the per-run data. A profile below tutorial 2 gets the tutorial screens with both sticks
 * hidden. The saved joystick style is applied only after the perk screen closes. SavedProfile must
 * run before any other setup, and Label searches inactive children too.
 */
using SIS;
using UnityEngine;
using Xunit;

public class RunStartTests : GameTest
{
	[Fact]
	public void J17_ASavedProfileStartsTheRunOnceBobHasSpunIn()
	{
		// Comes first so its pass through level 3 saves the mission lists that fill the run's
		// three slots.
		SavedProfile();
		DBManager.SetFunds("coins", 700);
		DBManager.SetFunds("crystal", 3);
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Score, 5000);
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Level, 1);
		SetData("score", 120);
		SetData("enemykills", 9);
		// The menu's shop (its catalog stays across loads) saves what the player equips.
		Load(1);
		// Made while level 1 is loaded, so the menu's shop records what is equipped.
		DBManager.SetToSelected("fireblaster", true);
		DBManager.SetToSelected("bobzilla", true);
		Load(3);
		CharacterManager hero = EngineHost.FindComponent<CharacterManager>();
		// The controller is still off at 1.6 s and on by 1.9 s, so it switches on somewhere
		// between the two.
		Run(1.6f);
		Assert.False(hero.enabled);
		Run(0.3f);
		Assert.True(hero.enabled);
		Assert.Equal(700, hero.gameOver.TotalCoins);
		Assert.Equal(3, hero.gameOver.TotalDiamonds);
		Assert.Equal(5000, hero.gameOver.OldScore);
		// The per-run values set to 120 and 9 above are reset to 0, while funds and the 5000 best
		// reach gameOver unchanged.
		Assert.Equal(0, Data("score"));
		Assert.Equal(0, Data("enemykills"));
		Assert.Equal(CharacterManager.GunSelection.Fireblaster, hero.gunSelection);
		Assert.Equal(CharacterManager.SuitSelection.BobZilla, hero.suitSelection);
		Assert.Equal("MushroomTheme", SoundManager.Music);
		for (int i = 1; i <= 3; i++)
		{
			Assert.NotEqual("", Label("Mission" + i, "Description"));
			Assert.Matches("^[0-9]+ to go$", Label("Mission" + i, "ToGo"));
		}
		// The third slot holds the gun group's mission, here matching the equipped fireblaster.
		Assert.Equal("Kill 30 enemies with the fire blaster", Label("Mission3", "Description"));
		Assert.False(Find("TutorialLuke").activeSelf);
		NoErrors();
	}

	[Fact]
	public void J17_BelowTutorialTwoTheTutorialShowsAndTheRunWaits()
	{
		// Any value below 2 takes the tutorial path.
		SetData("tutorial", 1);
		Load(3);
		Run(2.5f);
		Assert.False(EngineHost.FindComponent<CharacterManager>().enabled);
		Assert.True(Find("TutorialMove").activeSelf);
		Assert.True(Find("TutorialShoot").activeSelf);
		Assert.False(Find("MovingJoystick").activeSelf);
		Assert.False(Find("RotationJoystick").activeSelf);
		Assert.StartsWith("If you", Find("LukeMissionText").GetComponent<UILabel>().text);
		// Slot counters stay blank while the tutorial waits.
		Assert.Equal("", Label("Mission1", "ToGo"));
		NoErrors();
	}

	[Fact]
	public void J7_TheRunAppliesTheSavedJoystickStyleOnceTheSticksShow()
	{
		SavedProfile();
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Joystick, 1);
		Load(3);
		Run(2f);
		EasyJoystick move = Find("MovingJoystick").GetComponent<EasyJoystick>();
		// While the perk screen is open the stick keeps its default style.
		Assert.False(move.DynamicJoystick);
		Find("Perks").SendMessage("Close");
		Run(0.1f);
		Assert.True(move.DynamicJoystick);
		Assert.False(Find("RotationJoystick").GetComponent<EasyJoystick>().showTouch);
		Assert.Equal("toutchpad(left)", Find("LeftJoyBG").GetComponent<UISprite>().spriteName);
		NoErrors();
	}

	/// <summary>A profile that has been through the tutorial: its first pass through level 3,
	/// with "tutorial" still 0, saved the mission lists.</summary>
	void SavedProfile()
	{
		Load(3);
		SetData("tutorial", 2);
	}

	/// <summary>
	/// Passing true includes inactive labels; the first label with a matching name wins, and null
	/// comes back if none matches.
	/// </summary>
	static string Label(string parent, string name)
	{
		foreach (UILabel label in Find(parent).GetComponentsInChildren<UILabel>(true))
			if (label.name == name) return label.text;
		return null;
	}
}
