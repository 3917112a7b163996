// Bob's jobs in level 3 (J18, J19, J25, J27, J28), driven through the joysticks, what touches him
// and the animation events the host sends as the clips would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Holoville.HOTween;
using SIS;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static InventorySaveLoad;

public class PlayerTests : GameTest
{
	CharacterManager hero;
	SpawnerManager spawner;

	[Fact]
	public void J18_TheLeftStickFliesBobOverTheEdgeAndTheFuelBarFollowsTheFuel()
	{
		Fly();
		Hold("MovingJoystick", -1f, 0f, 2f);
		Assert.Equal(-2.8f, hero.transform.position.x, 1);
		Assert.Equal(96f, hero.bob.fuel, 0);
		Assert.Equal(hero.bob.fuel / 100f, hero.progressBar.value, 3);
		Hold("MovingJoystick", -1f, 0f, 0.5f);
		Assert.True(hero.transform.position.x > 2.8f, "Bob comes back in at the right edge");
		GameObject tank = Drop(spawner.fuel, new Vector3(3.3f, 2.5f, 0f));
		Assert.True(tank.transform.position.x < -3f, "so does a fuel tank at the left");
		hero.bob.fuel = 24f;
		Run(0.15f);
		Assert.Equal("fuelbar_empty", hero.normalFuel.spriteName);
		Drop(spawner.fuel);
		Assert.True(hero.bob.fuel == 100f && hero.normalFuel.spriteName == "fuelbar_full");
		NoErrors();
	}

	/// <summary>On a 20:9 screen the bottom corners' zones are wider than the unit Bob is put in
	/// by, yet he stays where a corner sends him.</summary>
	[Fact]
	public void OnAWideScreenBobInABottomCornerGoesOnceToTheOtherSide()
	{
		int width = Screen.width;
		Screen.width = 1600;
		try
		{
			Fly();
			hero.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(1580f, 50f, 10f));
			Run(Frame);
			Vector3 sent = hero.transform.position;
			Run(Frame);
			Assert.True(sent == hero.transform.position && sent.x < 0f);
		}
		finally { Screen.width = width; }
	}

	[Fact]
	public void J19_TheRightStickFiresEachGunAndSpecialFuelItsSuperShots()
	{
		// Gun; its shot, bullets a shot, fuel a shot, speed, spread in degrees; the special's shot,
		// bullets and fuel (Rainbow's special fires another gun's).
		var guns = new (string id, string shot, int count, float fuel, float speed, float spread, string super, int superCount, float superFuel)[] {
			("blaster", "spreadbullet", 1, 0.5f, 6f, 4f, "superspread", 3, 2f), ("fireblaster", "fireblast", 1, 0.5f, 4f, 0f, "superfireblast", 1, 2f),
			("piercer", "piercer", 1, 1f, 7f, 0f, "superpiercer", 1, 2f), ("rocket", "rocket", 1, 2f, 2f, 0f, "superrocket", 1, 3.5f),
			("shotgun", "shotgunpellet", 5, 3.5f, 3f, 17f, "supershotgun", 6, 4f), ("trigun", "tribull", 1, 1.5f, 3.5f, 180f, "supertribull", 1, 3f),
			("freeze", "freezebullet", 1, 0.5f, 4f, 0f, "superfreeze", 1, 2.5f), ("rainbow", "rainbow_", 1, 0.5f, 6f, 4f, "super", 0, 0f),
			("lawn", "lawnbullet", 1, 0.5f, 6f, 0f, "superlawn", 1, 1f), ("makeitRain", "raindrop_", 1, 0.5f, 6f, 0f, "superrain_", 3, 2f) };
		foreach (var gun in guns)
		{
			Fly(gun.id);
			Shoot();
			List<GameObject> shots = Shots(gun.shot);
			Assert.True(gun.count == shots.Count && hero.bob.fuel == 100f - gun.fuel, gun.id);
			foreach (GameObject shot in shots)
			{
				Bullets bullet = shot.GetComponent<Bullets>();
				Assert.Equal(gun.speed, bullet != null ? bullet.speed : shot.GetComponent<MissleScript>().speed);
				Assert.True(shot.transform.position.x > hero.bulletPos.position.x, gun.id + " fires right");
				Assert.True(Math.Abs((shot.transform.eulerAngles.z - hero.bulletPos.eulerAngles.z + 540f) % 360f - 180f) <= gun.spread + 0.01f, gun.id);
			}
			Drop(SpecialFuel());
			Assert.True(hero.isSpecial && hero.progressSpecial.activeSelf && !hero.progressNormal.activeSelf);
			Run(1.2f);
			Shoot();
			Assert.True(Shots(gun.super).Count >= Math.Max(1, gun.superCount), gun.id);
			if (gun.superCount > 0) Assert.Equal(100f - gun.superFuel, hero.bob.superFuel);
		}
		// The BFL's beam grows from the gun towards the aim while the stick is held and costs no
		// fuel; an alien behind the gun is not touched, one ahead is.
		Fly("bfl");
		Alien behind = Drop(spawner.Enemies_04Alien[0], hero.transform.position - Vector3.right).GetComponent<Alien>();
		Alien ahead = Drop(spawner.Enemies_04Alien[0], hero.transform.position + Vector3.right * 2f).GetComponent<Alien>();
		Hold("RotationJoystick", 1f, 0f, 0.7f, false);
		Assert.True(hero.Megabullet.activeSelf && hero.Megabullet.transform.localScale.x < -5f && hero.bob.fuel == 100f);
		Assert.True(behind.GetHits() == 4 && ahead.GetHits() < 4);
		Assert.Equal("SmallMegaBullet", hero.Megabullet.tag);
		EasyJoystick.Release("RotationJoystick");
		Drop(SpecialFuel());
		Assert.Equal(0f, hero.Megabullet.transform.localScale.x);
		Hold("RotationJoystick", 1f, 0f, 0.2f);
		Assert.Equal("MegaBullet", hero.Megabullet.tag);
		NoErrors();
	}

	[Fact]
	public void J25_PickupsFillFuelShieldAndFundsAndEachPowerUpShowsItsIconUntilItEnds()
	{
		SetData("george", 14);
		Fly();
		hero.bob.fuel = 50f;
		Drop(spawner.smallFuel);
		Assert.Equal(80f, hero.bob.fuel);
		Drop(spawner.Enemies_01[0]);
		Assert.True(hero.bob.shield == 1 && hero.Shield.activeSelf);
		Drop(Coin());
		Drop(Coin(true));
		Drop(spawner.Boss[0].GetComponentsInChildren<HeadParticles>(true)[0].diamond);
		Run(Frame);
		Assert.True(hero.coinLabel.text == "30" && DBManager.GetFunds("coins") == 30);
		Assert.True(hero.DiamondLable.text == "1" && DBManager.GetFunds("crystal") == 1);
		hero.PerkItemActivate("magnet");
		GameObject coin = Drop(Coin(), hero.transform.position + Vector3.right);
		Run(0.6f);
		Assert.True(coin == null && DBManager.GetFunds("coins") == 40, "the magnet pulls the coin in");

		// An ice shard freezes Bob until his shots break the ice.
		Drop(spawner.Enemies_04IceBlocks[0].GetComponent<IceRock>().iceCharts[0]);
		Assert.True(hero.isFrozen && hero.BobFreeze.activeSelf);
		Hold("RotationJoystick", 1f, 0f, 2f);
		Assert.False(hero.isFrozen || hero.BobFreeze.activeSelf);

		// George Clooney saved: a crystal, his counter and, on the 15th rescue, his suit.
		GameObject george = Drop(spawner.Clooney[0]);
		Assert.True(DBManager.GetFunds("crystal") == 2 && Data("george") == 15 && HUDText.Shown.Last().text == "Saved!");
		Assert.Contains(LoadUnlockedList(Inventory.Unlocked), u => u.id == 3);
		Run(1.1f);
		Assert.True(george == null);

		// Each power-up: its icon, timer and floating name while it lasts, its effect, its end.
		var powers = new (string text, Func<bool> on)[] {
			("Speed Up", () => { Hold("MovingJoystick", 0f, 0.1f, Frame); return hero.endJoy_01.speed.x == 2f; }),
			("Infinite Fuel", () => { float fuel = hero.bob.fuel; Shoot(); return hero.bob.fuel == fuel; }),
			("Double Damage", () => { Shoot(); return Shots("spreadbullet").Last().GetComponent<Bullets>().sprayBullet.damage == 2; }),
			("Guard", () => hero.AlliPrefab.activeSelf), ("Explosion", () => hero.ExplosionPack.activeSelf),
			("Homing Missile", () => { int n = Count("homingmissle(Clone)"); Shoot(); return Count("homingmissle(Clone)") > n; }),
			("Inferno", () => hero.InfernoCollider.enabled),
			("Timed Mines", () => { int n = Count("TimedMine(Clone)"); Run(2.1f); return Count("TimedMine(Clone)") > n; }),
			("Proximity Mines", () => { int n = Count("ProximityMine(Clone)"); Run(2.1f); return Count("ProximityMine(Clone)") > n; }),
			("Full Combo", () => hero.isCombo), ("Slow Motion", () => Time.timeScale == 0.5f) };
		for (int i = 0; i < powers.Length; i++)
		{
			Run(0.5f);
			GameObject pickup = Drop(spawner.powerProducer.powerUps[i]);
			Assert.True(hero.PowerUpSprite.gameObject.activeSelf && hero.PowerUpSprite.spriteName == pickup.tag, pickup.tag);
			Assert.Equal(powers[i].text, HUDText.Shown.Last().text);
			Assert.InRange(hero.PowerUpTime.value, 0.5f, 1f);
			Assert.True(powers[i].on(), pickup.tag);
			EngineHost.Run(20f, 0.5f);
			Assert.False(hero.PowerUpSprite.gameObject.activeSelf || powers[i].on(), pickup.tag);
		}
		NoErrors();
	}

	[Fact]
	public void J27_AHitBreaksTheShieldThenKillsBobWhoPaysForALifeAndTakesRevengeBeforeTheResults()
	{
		DBManager.SetFunds("coins", 600);
		Fly();
		hero.PerkItemActivate("revenge");
		SetData("score", 900);
		Drop(spawner.Enemies_01[0]);
		Object.Destroy(Hit());
		Assert.True(hero.bob.shield == 0 && !hero.Shield.activeSelf && !hero.anim.GetBool("death"));
		Run(2.1f);
		Object.Destroy(Hit());
		Assert.True(hero.anim.GetBool("death"));
		hero.SendMessage("GameOverDude");
		Run(Frame);
		Assert.True(!Find("MovingJoystick").activeSelf && HOTween.PlayedForward("heart") && Label("ExtraLifeCoins") == "600");
		Tap("PayExtraLife");
		Assert.True(DBManager.GetFunds("coins") == 100 && HOTween.PlayedBackwards("heart"));
		Assert.True(!hero.dead && hero.bob.life == 1 && hero.bob.fuel == 100f && Find("MovingJoystick").activeSelf);
		Drop(Coin());

		// The second death: the revenge perk's blast, then the results.
		Run(2.1f);
		Hit();
		hero.SendMessage("GameOverDude");
		Assert.True(Find("LastResort").activeSelf);
		Vector3 facing = hero.transform.eulerAngles;
		Hold("RotationJoystick", -1f, 1f, 2 * Frame);
		Assert.True(facing == hero.transform.eulerAngles, "the aim stick no longer turns Bob once dead");
		Run(2.1f);
		Assert.False(Find("LastResort").activeSelf);
		Find("UltimateExplosion(Clone)").SendMessage("ShowGameOver");
		Assert.True(Find("Results").activeSelf && !Find("GameUI").activeSelf);
		Assert.True(LoadingInt(Inventory.Score) == 900 && Label("ScoreTitle") == "NEW HIGH-SCORE");
		Run(2.1f);
		Assert.True(Label("FinalScore") == "900" && Label("TotalCoins") == "110" && !Find("RunCoins").activeSelf);
		NoErrors();
	}

	/// <summary>The rocks that the first revival split are started before the next tap reaches
	/// them, as the engine starts objects before the frame's touches.</summary>
	[Fact]
	public void J27_ASecondPayTapMeetsTheRocksTheFirstRevivalSplitAsStarted()
	{
		DBManager.SetFunds("coins", 1200);
		Fly();
		Drop(spawner.Enemies_04Rocks[0], hero.transform.position + Vector3.right * 2f);
		Hit();
		hero.SendMessage("GameOverDude");
		Run(Frame);
		Tap("PayExtraLife");
		Run(Frame);
		Assert.True(Count("rock_small(Clone)") > 0);
		Tap("PayExtraLife");
		NoErrors();
	}

	[Fact]
	public void J27_CancellingTheExtraLifeShowsTheResultsAndNoInternetRetriesOrCloses()
	{
		Fly();
		Hit();
		hero.SendMessage("GameOverDude");
		Run(Frame);
		Tap("CancelExtraLife");
		Assert.True(Find("Results").activeSelf && !Find("ExtraLife").activeSelf && Label("ScoreTitle") == "SCORE");
		Find("NoInternet").SetActive(true);
		Run(Frame);
		Tap("Retry");
		Assert.True(Find("ExtraLife").activeSelf);
		Tap("Ok");
		Assert.True(!Find("NoInternet").activeSelf && Find("Results").activeSelf);
		NoErrors();
	}

	[Fact]
	public void J28_TheFirstRunSavesTheListsAndLaterRunsHandOutAdvanceAndPayMissions()
	{
		Load(3);
		Assert.True(Saved(MissionCat.Waves).Count == 3 && Saved(MissionCat.EnemyGunSpread).Count == 2);
		SetData("tutorial", 2);
		Fly();
		Assert.Contains("incrementAchievement CgkIzbbdrcwZEAIQCg 1", PlayGameServices.Calls);
		Assert.Contains(Slot(1).text, new[] { "Kill 25 enemies", "Reach wave 5", "Destroy 10 rocks" });
		string second = Slot(2).text;
		Assert.Contains(second, new[] { "Score 1000 points", "Collect 100 coins" });
		Assert.True(Slot(3).text == "Kill 30 enemies with the spread gun" && hero.Mission_03_progressUI.text == "30 to go");

		// Coins (and the score) complete the second slot; kills, as enemies report them, the third.
		hero.bob.score = 1000;
		for (int i = 0; i < 10; i++) Drop(Coin());
		Assert.True(hero.Mission_02_checked.activeSelf && HOTween.PlayedForward("missionCompleted"));
		Assert.Equal(200, DBManager.GetFunds("coins"));
		Kill(29);
		Assert.Equal("1 to go", hero.Mission_03_progressUI.text);
		Kill(1);
		Assert.True(hero.Mission_03_checked.activeSelf);
		Assert.Equal(400 + (Slot(1).text == "Kill 25 enemies" ? 100 : 0), DBManager.GetFunds("coins"));

		// The next run hands out a new mission for the done one; the gun's second pays its gold gun.
		Fly();
		Assert.NotEqual(second, Slot(2).text);
		Assert.DoesNotContain(Saved(second[0] == 'S' ? MissionCat.Score : MissionCat.Coins), m => m.missionDiscription == second);
		Assert.Equal("Kill 150 enemies with the spread gun", Slot(3).text);
		Kill(150);
		Assert.Equal(1, Data("gold_spread"));
		Assert.Contains(LoadUnlockedList(Inventory.Unlocked), u => u.id == 15);
		NoErrors();
	}

	[Fact]
	public void ARunWithTheBflLeavesTheGunMissionSlotEmptyAndStillCountsMissions()
	{
		Fly("bfl");
		Assert.Equal("", Slot(3).text);
		Kill(1);
		Fly("blaster");
		Assert.Equal("Kill 30 enemies with the spread gun", Slot(3).text);
		Fly("bfl");
		Assert.Equal("", Slot(3).text);
		Kill(1);
		NoErrors();
	}

	[Fact]
	public void GroupsDownToTheirLastMissionsStillHandOneOut()
	{
		// The kill and coin missions are done, waves, rocks and score down to their last.
		DoneLastMissionsInTheFirstSlots();
		SaveMissionList(MissionCat.EnemyTotal, new List<AchievementProperties>());
		SaveMissionList(MissionCat.Coins, new List<AchievementProperties>());
		foreach (MissionCat list in new[] { MissionCat.Waves, MissionCat.Rocks, MissionCat.Score })
			SaveMissionList(list, Saved(list).Skip(2).ToList());
		Assert.True(Task.Run(() => Fly()).Wait(TimeSpan.FromSeconds(20)), "the run never starts");
		Assert.True(Slot(1).text == "Reach wave 20" && Slot(2).text == "Score 15000 points");
		NoErrors();
	}

	[Fact]
	public void SlotsWhoseGroupsAreUsedUpStayDoneAndTheRunStarts()
	{
		// Both groups' lists are empty.
		DoneLastMissionsInTheFirstSlots();
		foreach (MissionCat list in new[] { MissionCat.EnemyTotal, MissionCat.Waves, MissionCat.Rocks, MissionCat.Coins, MissionCat.Score })
			SaveMissionList(list, new List<AchievementProperties>());
		Fly();
		Assert.True(hero.Mission_01_checked.activeSelf && hero.Mission_02_checked.activeSelf);
		Assert.Equal("Kill 30 enemies with the spread gun", Slot(3).text);
		Kill(30);
		Assert.True(DBManager.GetFunds("coins") == 200 && DBManager.GetFunds("crystal") == 0, "only the gun's mission pays");
		NoErrors();
	}

	[Fact]
	public void AFreshSlotListWhoseFirstGroupHandedAllOutKeepsEachMissionInItsSlot()
	{
		Load(3);
		SetData("tutorial", 2);
		foreach (MissionCat list in new[] { MissionCat.EnemyTotal, MissionCat.Waves, MissionCat.Rocks })
			SaveMissionList(list, Saved(list).Select(m => { m.used = true; return m; }).ToList());
		Assert.True(Task.Run(() => Fly()).Wait(TimeSpan.FromSeconds(20)), "the run never starts");
		Assert.True(hero.Mission_01_checked.activeSelf);
		Assert.Contains(Slot(2).text, new[] { "Score 1000 points", "Collect 100 coins" });
		Assert.Equal("Kill 30 enemies with the spread gun", Slot(3).text);
		NoErrors();
	}

	[Fact]
	public void ALawnBossMissionIsDoneByBeatingTheBossWithTheLawnGun()
	{
		Load(3);
		SetData("tutorial", 2);
		SaveMissionList(MissionCat.EnemyGunLawn, new List<AchievementProperties> { new AchievementProperties {
			counter = 5, missionType = "BossGun", bossType = "frosty", weaponType = "Lawn", missionDiscription = "Beat the Frosty King with the lawn gun" } });
		Fly("lawn");
		hero.Missions(null, 0, 0, 0, 0, "frosty");
		Assert.True(hero.Mission_03_checked.activeSelf && Saved(MissionCat.EnemyGunLawn).Count == 0);
		NoErrors();
	}

	// ---- Helpers ----

	/// <summary>A saved profile's run (its first pass, with "tutorial" 0, saved the missions) with
	/// the gun chosen in the shop, the perk screen closed, and no waves or drops to touch Bob.</summary>
	void Fly(string gun = null)
	{
		if (Data("tutorial") < 2)
		{
			Load(3);
			SetData("tutorial", 2);
		}
		if (gun != null)
		{
			GameObject shop = new GameObject("IAPManager");
			IAPGroup weapons = new IAPGroup { id = "weapons" };
			weapons.items.Add(new IAPObject { id = gun });
			shop.AddComponent<IAPManager>().IAPs.Add(weapons);
			EngineHost.Step(Frame);
			DBManager.SetToSelected(gun, true);
			Object.Destroy(shop);
		}
		Load(3);
		spawner = EngineHost.FindComponent<SpawnerManager>();
		spawner.enabled = spawner.powerProducer.enabled = false;
		Run(2f);
		Find("Perks").SendMessage("Close");
		hero = EngineHost.FindComponent<CharacterManager>();
	}

	/// <summary>A saved profile whose first two slots hold the kill and coin groups' last
	/// missions, achieved, and the third the spread gun's first.</summary>
	void DoneLastMissionsInTheFirstSlots()
	{
		Load(3);
		SetData("tutorial", 2);
		AchievementProperties kills = Saved(MissionCat.EnemyTotal)[2], coins = Saved(MissionCat.Coins)[2];
		kills.achieved = coins.achieved = true;
		SaveMissionList(MissionCat.CurrentMissions, new List<AchievementProperties> { kills, coins, Saved(MissionCat.EnemyGunSpread)[0] });
	}

	static void Hold(string stick, float x, float y, float seconds, bool release = true)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Frame)
		{
			Assert.True(EasyJoystick.Move(stick, new Vector2(x, y)));
			EngineHost.Step(Frame);
		}
		if (release) EasyJoystick.Release(stick);
	}

	/// <summary>One shot to the right (held two frames, as Bob aims with the previous frame's
	/// angle) and the time its bullets take to come out.</summary>
	static void Shoot()
	{
		Hold("RotationJoystick", 1f, 0f, 2 * Frame);
		Run(0.25f);
	}

	static List<GameObject> Shots(string name)
	{
		return Find("BulletParent").transform.Cast<Transform>().Select(t => t.gameObject).Where(go => go.name.StartsWith(name)).ToList();
	}

	/// <summary>A copy of a template on Bob (or elsewhere), once it has started and touched him.</summary>
	GameObject Drop(GameObject template, Vector3? at = null)
	{
		GameObject go = (GameObject)Object.Instantiate(template, at ?? hero.transform.position, Quaternion.identity);
		go.SetActive(true);
		EngineHost.Step(Frame);
		EngineHost.Step(Frame);
		return go;
	}

	/// <summary>An enemy's body on Bob, touching him from the next frame.</summary>
	GameObject Hit()
	{
		GameObject enemy = new GameObject("EnemyBody");
		enemy.tag = "Enemy";
		enemy.transform.position = hero.transform.position;
		enemy.AddComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Step(Frame);
		return enemy;
	}

	/// <summary>Kills, as each enemy's death reports one to the missions.</summary>
	void Kill(int kills) { for (int i = 0; i < kills; i++) hero.Missions(null, 1, 0, 0, 0, null); }

	GameObject Coin(bool red = false) { BigRocks rock = spawner.Enemies_03Rock[0].GetComponent<BigRocks>(); return red ? rock.redCoin : rock.coin; }

	GameObject SpecialFuel() { return spawner.Enemies_02Nyan[0].GetComponent<NyanCat>().SpecialFuel; }

	UILabel Slot(int slot) { return new[] { hero.Mission_01_Description, hero.Mission_02_Description, hero.Mission_03_Description }[slot - 1]; }

	static List<AchievementProperties> Saved(MissionCat list) { return LoadMissionList(list); }

	static int Count(string name) { return EngineHost.Objects.Count(go => go.name == name); }

	static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }
}
