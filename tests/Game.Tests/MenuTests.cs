/*
 * Drives the main menu of level 1 by taps and presses and checks saved values, sprites, tween
 * directions and sounds: the galaxy map, options, shop, coin exchange, rating prompt, easter egg,
 * sign-in and video popup. Player data is set before Load, so the menu reads it when it starts.
 * Level reads the saved galaxy index, Shown a named object's active state and SpriteOf its sprite
 * name.
 */
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static int Level() { return InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Level); }

	static bool Shown(string name) { return Find(name).activeSelf; }

	static string SpriteOf(string name) { return Find(name).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void J5_TheMapSelectsTheGalaxyThatTheRunShows()
	{
		// The boss data set here decides which galaxy covers are lifted when the menu starts.
		SetData("tutorial", 2);
		SetData("zerganoid", 1);
		Load(1);
		Assert.True(Shown("MilkyEnemy"));
		Tap("MapButton");
		// Opening the map plays both menus' tweens forward; confirming plays them backwards.
		Assert.True(HOTween.PlayedForward("MoveMainMenu") && HOTween.PlayedForward("MoveMapMenu"));
		Assert.Equal("Galaxyopen", SoundManager.LastSound);
		Tap("Galaxy1");
		Assert.Equal(1, Level());
		Assert.Equal("bg_mushroom", Find("MenuBackground").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("galaxy1_on", SpriteOf("Galaxy1"));
		Assert.Equal("galaxy0_off", SpriteOf("Galaxy0"));
		Assert.Equal(Color.white, Find("Galaxy1Label").GetComponent<UILabel>().color);
		Assert.True(Shown("MushroomEnemy") && !Shown("MilkyEnemy"));
		// The check box shows its pressed sprite while held and acts only on release, which closes
		// the map.
		EngineHost.Press(Find("CheckBox"));
		Assert.Equal("confirm_btn(pressed)", SpriteOf("CheckBox"));
		EngineHost.Release(Find("CheckBox"));
		Assert.Equal("confirm_btn", SpriteOf("CheckBox"));
		Assert.True(HOTween.PlayedBackwards("MoveMainMenu") && HOTween.PlayedBackwards("MoveMapMenu"));
		// The run's background (level 3's GamePlayManager) follows the saved galaxy.
		GamePlayManager run = Scenes.Make("GamePlayManager").AddComponent<GamePlayManager>();
		run.galaxySpriteManager = run.gameObject.AddComponent<SpriteRenderer>();
		run.galaxyTexture = new[] { Scenes.Picture("run_milky"), Scenes.Picture("run_mushroom") };
		EngineHost.Step(Frame);
		Assert.Equal("run_mushroom", run.galaxySpriteManager.sprite.name);
		NoErrors();
	}

	[Fact]
	public void J5_AFirstRunSavesGalaxyZeroAndLeavesTheMapLocked()
	{
		// A stale saved level 3 is reset to 0 when the menu loads without boss data.
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Level, 3);
		Load(1);
		Assert.Equal(0, Level());
		Assert.Equal("bg_milky", Find("MenuBackground").GetComponent<SpriteRenderer>().sprite.name);
		// Where keeps only the enemy pictures that are shown, so only the first galaxy's enemy
		// remains.
		Assert.Equal(new[] { "MilkyEnemy" }, new[] { "MilkyEnemy", "MushroomEnemy", "OmegaEnemy", "FrostyEnemy" }.Where(Shown));
		Assert.False(EngineHost.Tap(Find("Galaxy0")));
		NoErrors();
	}

	[Fact]
	public void J6_BeatenBossesUnlockTheGalaxiesTheyLeadTo()
	{
		SetData("tutorial", 2);
		SetData("zerganoid", 1);
		SetData("jelly", 2);
		Load(1);
		Assert.False(Shown("Galaxy1Cover") || Shown("Galaxy2Cover"));
		Assert.True(Shown("Galaxy3Cover") && !Shown("Galaxy3Label"));
		// A covered galaxy cannot be tapped, and the saved level stays 0.
		Assert.False(EngineHost.Tap(Find("Galaxy3")));
		Assert.Equal(0, Level());
		Tap("Galaxy2");
		Assert.Equal(2, Level());
		NoErrors();
	}

	[Fact]
	public void J7_OptionsSaveTheStickyJoystickAndOpenThePanels()
	{
		Load(1);
		// Saved 0 shows "Sticky(on)" and saved 1 shows "Sticky(OFF)"; the reload shows that the
		// sprite comes from the saved value.
		Assert.Equal("Sticky(on)", SpriteOf("StickyJoystick"));
		Tap("StickyJoystick");
		Assert.Equal(1, InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Joystick));
		Load(1);
		Assert.Equal("Sticky(OFF)", SpriteOf("StickyJoystick"));
		Tap("StickyJoystick");
		Assert.Equal(0, InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Joystick));
		Assert.Equal("Sticky(on)", SpriteOf("StickyJoystick"));
		Tap("CreditsButton");
		Tap("RulesButton");
		Assert.True(Shown("CreditPanel") && Shown("RulesPanel"));
		NoErrors();
	}

	[Fact]
	public void J8_TheShopOpensSwitchesToPowerUpsAndCloses()
	{
		Load(1);
		Tap("ShopButton");
		Assert.True(HOTween.PlayedForward("MoveMainMenu") && HOTween.PlayedForward("MoveShopMenu"));
		Assert.Equal("storeopens", SoundManager.LastSound);
		Tap("PowerUpTab");
		Assert.True(Shown("PowerUpSwipe") && Shown("PowerUpsGrid"));
		Assert.False(Shown("WeaponSwipe") || Shown("WeaponsGrid") || Shown("SuitsGrid"));
		Assert.Equal("upgradesNOTActive", SpriteOf("WeaponTab"));
		EngineHost.Press(Find("ShopBack"));
		Assert.Equal("Back_btn(pressed)", SpriteOf("ShopBack"));
		EngineHost.Release(Find("ShopBack"));
		Assert.True(HOTween.PlayedBackwards("MoveMainMenu") && HOTween.PlayedBackwards("MoveShopMenu"));
		NoErrors();
	}

	[Fact]
	public void J11_CoinsAndCrystalsExchangeAndTooFewCoinsChangeNothing()
	{
		// One crystal costs 500 coins: 700 leaves 200, and the second tap, short of 500, changes
		// nothing; one crystal back gives 300, taking 200 to 500.
		SIS.DBManager.SetFunds("coins", 700);
		Load(1);
		Tap("CoinsToCrystal");
		Tap("CoinsToCrystal");
		Assert.Equal(200, SIS.DBManager.GetFunds("coins"));
		Assert.Equal(1, SIS.DBManager.GetFunds("crystal"));
		Tap("CrystalToCoins");
		Assert.Equal(500, SIS.DBManager.GetFunds("coins"));
		Assert.Equal(0, SIS.DBManager.GetFunds("crystal"));
		NoErrors();
	}

	[Fact]
	public void J12_TheRatingQuestionTypesClosesAndTheAnswersCount()
	{
		Load(1);
		UILabel question = Find("RateText").GetComponent<UILabel>();
		// The question is started by hand; after 0.2 s, six frames, it is only partly typed.
		EngineHost.FindComponent<RateMe>().StartWriting();
		Run(0.2f);
		Assert.InRange(question.text.Length, 1, 10);
		Run(1.5f);
		Assert.Equal("Would you like to rate me?", question.text);
		// Yes empties the text and plays the RateMe tween backwards.
		Tap("RateYes");
		Assert.Equal("", question.text);
		Assert.True(HOTween.PlayedBackwards("RateMe"));
		Tap("RateGameNo");
		Assert.Equal(1, Data("rateNo"));
		Assert.False(Shown("RateGame"));
		// No hid the panel, so it is shown again by hand before Yes; rateNo then goes from 1 to 4.
		Find("RateGame").SetActive(true);
		Tap("RateGameYes");
		Assert.Equal(4, Data("rateNo"));
		// Yes opens exactly one address, a store details link.
		Assert.StartsWith("market://details?id=", Assert.Single(Application.OpenedUrls));
		Assert.False(Shown("RateGame"));
		NoErrors();
	}

	[Fact]
	public void J13_TheEasterEggShowsLukeOnceAndHisTalkUnlocksItemTwo()
	{
		Load(1);
		Tap("EasterEgg");
		Assert.True(Shown("LukePanel"));
		Run(0.5f);
		Assert.StartsWith("I know", Find("LukeTalkText").GetComponent<UILabel>().text);
		Tap("LukePanel");
		Assert.False(Shown("LukePanel"));
		// Closing the talk puts item id 2 in the unlocked list; the second egg tap does not show
		// the panel again.
		Assert.Contains(InventorySaveLoad.LoadUnlockedList(InventorySaveLoad.Inventory.Unlocked), u => u.id == 2);
		Tap("EasterEgg");
		Assert.False(Shown("LukePanel"));
		// Over the whole sequence the achievement unlock call is recorded twice.
		Assert.Equal(2, PlayGameServices.Calls.Count(c => c == "unlockAchievement YOUR_ACHIEVEMENT_ID"));
		NoErrors();
	}

	[Fact]
	public void J15_SignInLogOutAchievementsAndOneGameCenterManager()
	{
		FacebookAndroid.SessionValid = true;
		Load(0);
		Load(1);
		Tap("GoogleLogin");
		// With no account available the sign-in button stays shown; after the account is
		// available, the second tap hides it.
		Assert.True(Shown("GoogleLogin"));
		PlayGameServices.AccountAvailable = true;
		Tap("GoogleLogin");
		Assert.False(Shown("GoogleLogin"));
		Assert.Equal(2, PlayGameServices.Calls.Count(c => c == "authenticate"));
		Tap("FBLogOut");
		Assert.False(FacebookAndroid.SessionValid);
		Tap("Achievements");
		Assert.Contains("showAchievements", PlayGameServices.Calls);
		// Reloading the menu keeps the button hidden, and loading level 0 and then level 1 twice
		// leaves one GameCenterManager.
		Load(1);
		Assert.False(Shown("GoogleLogin"));
		Assert.Single(EngineHost.Objects, go => go.GetComponent<GameCenterManager>() != null);
		NoErrors();
	}

	[Fact]
	public void J16_TheVideoButtonShowsTheNoVideoPopupAndOkClosesIt()
	{
		Load(1);
		Tap("VideoButton");
		Assert.True(Shown("NoVideo"));
		// One frame lets the popup's objects start before OK is tapped.
		EngineHost.Step(Frame);
		Tap("NoVideoOK");
		Assert.False(Shown("NoVideo"));
		NoErrors();
	}
}
