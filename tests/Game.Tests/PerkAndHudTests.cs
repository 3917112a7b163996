/*
 * Checks the perk panel before a run and the in-run HUD. Choosing perks changes the PerkCoins
 * label, which shows the coins left; Buy charges on release and turns the perks on; a free perk
 * costs nothing; the gift is paid only once. Tests close the perk panel through its Close clip
 * before they spawn and shoot enemies to fill the dog and meteor buttons. ResultsTotalAfterDeath
 * ends a run and reads the results total.
 */
using System.Linq;
using Holoville.HOTween;
using SIS;
using UnityEngine;
using Xunit;

public class PerkAndHudTests : EnemyRunTest
{
	[Fact]
	public void J26_PerksAreChosenTotalledPaidAndActivated_FreePerk_DogButton()
	{
		StartRun(700, false);
		Tap("Perk_shield");
		Tap("Perk_magnet");
		Tap("Perk_snoop");
		// Three picks leave 50 of 700; untapping magnet gives back 100, so the label reads 150.
		Assert.Equal("50", Label("Perks", "PerkCoins"));
		Tap("Perk_magnet");
		Assert.Equal("150", Label("Perks", "PerkCoins"));
		Assert.False(Find("Done").activeSelf);
		Tap("Buy");
		Run(1f);
		// Buy charges exactly the shown total, and the label keeps showing what is left.
		Assert.Equal(150, DBManager.GetFunds("coins"));
		Assert.Equal("150", Label("Perks", "PerkCoins"));
		// Magnet was dropped, so only the shield and the dog are on.
		Assert.True(hero.bob.shield == 1 && !hero.isMagnet && Find("Snoop").activeSelf && HOTween.PlayedForward("PerkUp"));
		Find("Perks").SendMessage("FreePerk");
		string[] free = { "shield", "doubleCoin", "snoop" };
		// Exactly one FreePerk slot is shown, and the test reads which one; Single throws if none
		// or several are.
		int slot = new[] { 1, 2, 3 }.Single(i => Find("FreePerk" + i).activeSelf) - 1;
		Assert.Equal("perk_" + free[slot] + "_on", Find("Perk_" + free[slot]).GetComponent<UISprite>().spriteName);
		Assert.Equal(150, DBManager.GetFunds("coins"));

		// The dog fills with kills and, fired, keeps its counter at 0 while it attacks.
		Clip(Find("Perks"), "Close");
		// At 49 meteor kills a single kill reaches 50, which fills the button.
		hero.bob.meteorKills = 49;
		GameObject alien = Spawn(spawner.Enemies_04Alien[0], -2f, 2.3f);
		Shoot(alien, Bullet, 4);
		Clip(alien);
		Run(0.1f);
		Assert.Equal("snoop_btn", Find("Snoop").GetComponent<UISprite>().spriteName);
		Tap("Snoop");
		Assert.True(Find("SnoopAttack").activeSelf);
		alien = Spawn(spawner.Enemies_04Alien[0], -2f, 2.3f);
		Shoot(alien, Bullet, 4);
		Clip(alien);
		// The second alien counts as a kill, yet meteorKills stays 0 while the dog attacks.
		Assert.True(hero.bob.kills == 2 && hero.bob.meteorKills == 0);
		NoErrors();
	}

	[Fact]
	public void J26_MeteorButtonFillsWithKillsAndItsShowerKillsTheEnemiesOnScreen()
	{
		StartRun(700, false);
		Tap("Perk_meteor");
		Tap("Buy");
		Clip(Find("Perks"), "Close");
		hero.bob.meteorKills = 49;
		// Three aliens: one to shoot, one at x 2 on screen and one at x -4.2.
		GameObject shot = Spawn(spawner.Enemies_04Alien[0], -2f, 2.3f), onScreen = Spawn(spawner.Enemies_04Alien[0], 2f, 2.3f),
			offScreen = Spawn(spawner.Enemies_04Alien[0], -4.2f, 2.3f);
		Shoot(shot, Bullet, 4);
		Clip(shot);
		Assert.Equal("meteor_btn", Find("Meteor").GetComponent<UISprite>().spriteName);
		Tap("Meteor");
		Run(1.2f);
		// Once the shower has run, kills is 2 and both other aliens are gone; destroyed objects
		// compare equal to null.
		Assert.Equal(2, hero.bob.kills);
		Assert.Equal(0, hero.bob.meteorKills);
		Clip(onScreen);
		Assert.True(onScreen == null && offScreen == null);
		NoErrors();
	}

	[Fact]
	public void J26_LukeTalksAndGivesSixHundredCoinsOnce()
	{
		StartRun(100, false);
		Run(14f);
		Assert.StartsWith("This one is on me!", Label("Perks", "LukeText"));
		// 100 coins plus the 600 gift gives 700, both saved and shown.
		Assert.Equal(700, DBManager.GetFunds("coins"));
		Assert.Equal("700", Label("Perks", "PerkCoins"));
		// After level 3 is loaded again and run 16 s, a different line is shown and the funds stay
		// 700, so the gift is paid once.
		Load(3);
		Run(16f);
		Assert.Equal("You can also get free perks by pressing the Free Perk button.", Label("Perks", "LukeText"));
		Assert.False(Find("UISplit").activeSelf);
		Assert.Equal(700, DBManager.GetFunds("coins"));
		NoErrors();
	}

	/// <summary>The buy button acts on release only; the meteor shower with no enemy alive.</summary>
	[Fact]
	public void PerkButtons_BuyPaysOnReleaseOnly_MeteorWithNoEnemyAlive()
	{
		StartRun(700, false);
		Tap("Perk_meteor");
		EngineHost.Press(Find("Buy"));
		// A press alone charges nothing; the release takes 200, from 700 to 500, and shows the
		// meteor button.
		Assert.True(DBManager.GetFunds("coins") == 700 && !Find("Meteor").activeSelf);
		EngineHost.Release(Find("Buy"));
		Assert.True(DBManager.GetFunds("coins") == 500 && Find("Meteor").activeSelf);
		Clip(Find("Perks"), "Close");
		// The button is filled with no enemy alive, and the tap must log no errors.
		hero.bob.meteorKills = 50;
		Run(0.1f);
		Tap("Meteor");
		NoErrors();
	}

	[Fact]
	public void PerkButtons_ASecondPickInASlotDropsTheFirst()
	{
		StartRun(700, false);
		Tap("Perk_shield");
		Tap("Perk_revenge");
		Assert.Equal("400", Label("Perks", "PerkCoins"));
		Assert.Equal("perk_shield_off", Find("Perk_shield").GetComponent<UISprite>().spriteName);
		Tap("Buy");
		// Revenge takes shield's slot: shield is dropped to 0 and the 300 for revenge is charged.
		Assert.True(DBManager.GetFunds("coins") == 400 && hero.bob.shield == 0 && hero.lastResort);
		NoErrors();
	}

	[Fact]
	public void PerkButtons_AFreePerkTurnedOffTakesNothingOffTheTotal()
	{
		StartRun(700, false);
		Find("Perks").SendMessage("FreePerk");
		int slot = new[] { 1, 2, 3 }.Single(i => Find("FreePerk" + i).activeSelf) - 1;
		Tap("Perk_" + new[] { "shield", "doubleCoin", "snoop" }[slot]);
		Tap("Perk_" + new[] { "revenge", "magnet", "meteor" }[slot]);
		Tap("Buy");
		// For slot 0 the free shield is turned off and revenge costs 300, so 400 is left.
		Assert.Equal(700 - new[] { 300, 100, 200 }[slot], DBManager.GetFunds("coins"));
		NoErrors();
	}

	[Fact]
	public void PerkButtons_TheResultsTotalIsTheFundsLeftAfterThePerks()
	{
		StartRun(700, false);
		Tap("Perk_meteor");
		Tap("Buy");
		Assert.Equal("500", ResultsTotalAfterDeath());
		NoErrors();
	}

	[Fact]
	public void PerkButtons_TheResultsTotalTakesInLukesGift()
	{
		StartRun(100, false);
		Run(14f);
		Assert.Equal("700", ResultsTotalAfterDeath());
		NoErrors();
	}

	/// <summary>
	/// The perk panel is closed, the hero is killed, the extra life is declined, and 2.1 s passes
	/// before the results total is read.
	/// </summary>
	string ResultsTotalAfterDeath()
	{
		Clip(Find("Perks"), "Close");
		hero.SendMessage("GameOverDude");
		Run(Frame);
		Tap("CancelExtraLife");
		Run(2.1f);
		return Label("Results", "TotalCoins");
	}

	[Fact]
	public void J31_HudExtras()
	{
		StartRun();
		// The sticks' dummies sit in the game world where the sticks are on the screen.
		Camera ui = Find("UICamera").GetComponent<Camera>();
		foreach (string[] joy in new[] { new[] { "LeftJoyBG", "ControlDummy" }, new[] { "RightJoyBG", "ControlDummy_02" } })
		{
			// Each stick's screen point through the UI camera must match its dummy's through the
			// main camera to within 0.01 and lie below y 200.
			Vector3 stick = ui.WorldToScreenPoint(Find(joy[0]).transform.position), dummy = Camera.main.WorldToScreenPoint(Find(joy[1]).transform.position);
			Assert.True(Vector2.Distance(stick, dummy) < 0.01f && dummy.y < 200f, joy[1]);
		}
		// The Inferno power-up's name floats 1.5 s; its fire goes when its end clip calls InfernoDisable.
		Spawn(spawner.powerProducer.powerUps[6], 0f, 1f);
		// The name object exists just after the spawn; 1.6 s is past its 1.5 s life.
		GameObject name = Find("InfernoText(Clone)");
		Run(1.6f);
		Assert.True(name == null);
		Run(9f);
		Assert.True(Find("Inferno").activeSelf && hero.InfernoAnim.GetBool("stop"));
		Clip(Find("Inferno"), "InfernoDisable");
		Assert.False(Find("Inferno").activeSelf);

		// A boss's head explosion (its clips): shown at the boss, it throws 10 coins and a crystal.
		GameObject boss = Spawn(spawner.Boss[2], 2f, 1.5f);
		Clip(boss, "WhiteSheet");
		GameObject head = boss.GetComponentsInChildren<HeadParticles>(true).Single().gameObject;
		Assert.True(head.activeSelf && Vector3.Distance(head.transform.position, boss.transform.position) < 0.1f);
		Clip(head, "WinCoins");
		Assert.Equal(new[] { 10, 1 }, new[] { Count("Coin(Clone)"), Count("Crystal(Clone)") });
		Clip(head, "Destroy");
		Assert.True(head == null);
		// Nothing starts SpecialFxManager: bullets passing an enemy leave the camera as it is.
		for (int i = 0; i < 10; i++) { EasyJoystick.Move("RotationJoystick", new Vector2(1f, 0f)); EngineHost.Step(Frame); }
		Assert.True(Find("BulletParent").transform.childCount > 0);
		// Camera size 1.81 and position (0, 1, -10) show that no shake or zoom took place.
		Assert.True(Camera.main.orthographicSize == 1.81f && Camera.main.transform.position == new Vector3(0f, 1f, -10f));
		NoErrors();
	}
}
