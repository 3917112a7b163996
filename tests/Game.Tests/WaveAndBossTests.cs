// J20 (waves, power-ups) and J24 (bosses) in level 3: the spawner's waves, Bob's missiles meeting
// the enemies through the 2D triggers, and the clips' events (Points, Death, FinishWave, ...) sent
// as the host's clips would.
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class WaveAndBossTests : GameTest
{
	static readonly string[] Counters = { "zerganoid", "jelly", "omega", "frosty" };
	static readonly string[] Names = { "The Zerganoid Queen", "The Jellypod", "The Omega Hunter", "The Frosty King" };
	static readonly string[] Bars = { "SquidBar", "JellyBar", "OmegaBar", "FrostyBar" };
	static readonly string[] Themes = { "MilkyWayTheme", "MushroomTheme", "RoboTheme", "IceTheme" };
	/// <summary>A seed whose first three rolls are below 0.05: the dice of a bonus round.</summary>
	const int BonusSeed = 9022;
	SpawnerManager spawner;
	CharacterManager hero;

	[Fact]
	public void J20_AWaveOfTheGalaxysEnemiesIsNamedClearedAndPaidAndPowerUpsDrop()
	{
		StartRun(0);
		Run(4f);
		Assert.Equal("Wave 1", spawner.wave.text);
		Assert.True(spawner.wave.gameObject.activeSelf);
		Assert.Subset(new HashSet<string> { "Alien(Clone)", "RageAlien(Clone)", "small_alien(Clone)" }, Enemies().Select(e => e.name).ToHashSet());
		int score = ClearWave(false);
		Assert.Equal("Wave 1 Cleared!", spawner.wave.text);
		Assert.Equal("+62 Points", spawner.points.text);
		Assert.Equal(score + 62, Data("score"));
		Assert.NotNull(EngineHost.Find("FuelTank(Clone)"));
		Run(1.6f);
		Assert.Equal("Wave 2", spawner.wave.text);
		Assert.NotEmpty(Enemies());
		Run(System.Math.Max(0f, 15.5f - Time.time));
		Assert.NotEmpty(PowerUps());
		NoErrors();
	}

	[Fact]
	public void J20_WhenTheDiceSayBonusAClearedWaveLeadsToTheAsteroidField()
	{
		StartRun(0);
		Run(4f);
		ClearWave(true);
		Assert.Equal("Wave 1 Cleared!", spawner.wave.text);
		Run(3f);
		Assert.Equal("Asteroid Field", spawner.wave.text);
		Assert.Equal(1, spawner.waveCount);
		Assert.True(Find("RockParent").transform.childCount > 0);
		NoErrors();
	}

	[Fact]
	public void J24_EachBossIsBeatenOnceAndItsPortalLeadsOnUntilTheEndMovie()
	{
		StartRun(0);
		// Each boss was beaten once before: this kill is the second, which unlocks its item.
		foreach (string counter in Counters) SetData(counter, 1);
		// The run has got to wave 9; the Zerganoid Queen comes at 10, the others 22, 37 and 52.
		spawner.waveCount = 9;
		int[] nextBossWave = { 22, 37, 52, 11 };
		for (int galaxy = 0; galaxy < 4; galaxy++)
		{
			KillBoss(galaxy);
			EnterPortal(galaxy, nextBossWave[galaxy]);
		}
		Assert.Equal(new[] { "EndMovie.mp4" }, Handheld.Movies);
		Assert.Superset(new HashSet<int> { 4, 5, 6, 7, 8, 25 }, InventorySaveLoad.LoadUnlockedList(InventorySaveLoad.Inventory.Unlocked).Select(u => u.id).ToHashSet());
		NoErrors();
	}

	[Fact]
	public void J20_ABossDeathStopsThePowerUpsUntilTheNextGalaxyBegins()
	{
		StartRun(0);
		spawner.waveCount = 9;
		Run(16f);
		Assert.NotEmpty(PowerUps());
		KillBoss(0);
		Run(20f);
		Assert.Empty(PowerUps());
		EnterPortal(0, 11);
		Run(15.5f);
		Assert.NotEmpty(PowerUps());
		NoErrors();
	}

	[Fact]
	public void J24_TheEndMoviePlaysOnceEvenWhenTheFrostyKingFallsTwiceInARun()
	{
		StartRun(3);
		spawner.waveCount = 14;
		int[] nextBossWave = { 37, 52, 67, 25 };
		for (int i = 0; i < 5; i++)
		{
			int galaxy = (3 + i) % 4;
			KillBoss(galaxy);
			EnterPortal(galaxy, nextBossWave[galaxy]);
		}
		Assert.Equal(new[] { "EndMovie.mp4" }, Handheld.Movies);
		Assert.Equal(1, Data("end"));
		NoErrors();
	}

	[Fact]
	public void TheZerganoidQueen_AShotAtATentacleHitsItAloneAndSheAttacksOnWithoutTentacles()
	{
		SquidHead head = ZerganoidQueen().GetComponentInChildren<SquidHead>();
		// A shot at a tentacle hits that tentacle alone.
		Run(12f);
		GameObject shot = (GameObject)Object.Instantiate(hero.bullets[0]);
		shot.SetActive(true);
		EngineHost.Step(Frame);
		shot.transform.position = head.Tents[0].transform.position;
		Run(2 * Frame);
		Assert.True(Find("SquidLeg01Bar").GetComponent<UIProgressBar>().value < 1f);
		Assert.True(Find("SquidBar").GetComponent<UIProgressBar>().value == 1f && Find("SquidLeg02Bar").GetComponent<UIProgressBar>().value == 1f);
		// Her tentacles' death clips: wipe and birth have no tentacle left; she goes on sucking.
		foreach (GameObject leg in head.Tents) leg.SendMessage("Death");
		int sucks = 0;
		for (float t = 0; t < 60f; t += Frame)
		{
			bool was = head.anim.GetBool("suck");
			EngineHost.Step(Frame);
			if (!was && head.anim.GetBool("suck")) sucks++;
		}
		Assert.True(sucks >= 2, "she stops attacking");
		NoErrors();
	}

	[Fact]
	public void TheZerganoidQueen_TentaclesEndingHerAttacksEarlyLeaveOneAttackAtATime()
	{
		SquidHead head = ZerganoidQueen().GetComponentInChildren<SquidHead>();
		Run(12f);
		// Three tentacles' resets end her attacks early; each of her picks logs its number.
		for (int i = 0; i < 3; i++) { head.ExternalCoroutineCall(); Run(2f); }
		int picks = Debug.Logs.Count;
		Run(30f);
		picks = Debug.Logs.Skip(picks).Count(l => l.Length == 1 && "0123".Contains(l));
		// Her attacks last 3 to 5 s.
		Assert.InRange(picks, 6, 11);
		NoErrors();
	}

	[Fact]
	public void ThePortalLetsBobThroughOnlyOnceTheDyingBossIsGone()
	{
		GameObject boss = ZerganoidQueen();
		SquidHead head = boss.GetComponentInChildren<SquidHead>();
		// Bob waits on the portal's spot while the queen's death clip plays.
		hero.transform.position = Find("PortalManager").transform.position;
		Clip(head.gameObject, "FinishWave");
		Run(2 * Frame);
		Assert.True(Find("Portal_1").activeSelf);
		Clip(head.gameObject, "Death");
		Clip(boss.GetComponentsInChildren<HeadParticles>(true)[0].gameObject, "Destroy");
		Run(2 * Frame);
		Assert.True(!Find("Portal_1").activeSelf && SoundManager.Music == "MushroomTheme");
		NoErrors();
	}

	/// <summary>The first galaxy's run at wave 9, until its boss comes.</summary>
	GameObject ZerganoidQueen()
	{
		StartRun(0);
		spawner.waveCount = 9;
		for (int i = 0; Enemies().Count == 0; i++) { Assert.True(i < 60, "no boss"); Run(0.5f); }
		return Enemies()[0];
	}

	/// <summary>A saved profile's run in the given galaxy, with the perk screen closed.</summary>
	void StartRun(int galaxy)
	{
		Load(3);
		SetData("tutorial", 2);
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Level, galaxy);
		Load(3);
		Find("Perks").SendMessage("Close");
		spawner = EngineHost.FindComponent<SpawnerManager>();
		hero = EngineHost.FindComponent<CharacterManager>();
	}

	static List<GameObject> Enemies() { return Find("SpawnParent").transform.Cast<Transform>().Select(t => t.gameObject).ToList(); }

	static List<GameObject> PowerUps() { return EngineHost.Objects.Where(go => go.name.EndsWith("Pickup(Clone)")).ToList(); }

	static void Clip(GameObject go, params string[] events) { foreach (string e in events) go.SendMessage(e); }

	/// <summary>Bob's homing missiles fly into whatever is at the spots; those that miss are
	/// taken away after their blasts, so that they hit nothing else later.</summary>
	void Strike(IEnumerable<Vector3> spots, int missiles)
	{
		foreach (Vector3 at in spots.ToList())
			for (int i = 0; i < missiles; i++) (Object.Instantiate(hero.MisslePrefab, at, Quaternion.identity) as GameObject).SetActive(true);
		EngineHost.Step(Frame);
		EngineHost.Step(Frame);
		foreach (GameObject go in EngineHost.Objects.Where(go => go.name == "homingmissle(Clone)" || go.name == "missleexplosion(Clone)").ToList()) Object.Destroy(go);
	}

	/// <summary>Kills the first wave's enemies as they come on screen and plays their death clips;
	/// returns the score just before the wave's end. With bonusDice every roll after the last kill
	/// comes out low, as a bonus round needs.</summary>
	int ClearWave(bool bonusDice)
	{
		int score = 0;
		for (int frame = 0; !spawner.points.gameObject.activeSelf; frame++)
		{
			Assert.True(frame < 3000, "the wave does not end");
			List<GameObject> onScreen = Enemies().Where(e => e.GetComponent<Collider2D>().enabled).ToList();
			if (onScreen.Count > 0)
			{
				Strike(onScreen.Select(e => e.transform.position), 3);
				foreach (GameObject e in Enemies())
					if (e.GetComponent<Animator>().GetBool("kill")) Clip(e, "Points", "ParticlesDeath", "Death");
			}
			if (bonusDice && Enemies().Count == 0) Random.InitState(BonusSeed);
			score = Data("score");
			EngineHost.Step(Frame);
		}
		return score;
	}

	/// <summary>Waits for the galaxy's boss, checks its bar and an attack, shoots it down and checks
	/// its one payout, then plays its death clip; its portal opens.</summary>
	void KillBoss(int galaxy)
	{
		GameObject boss = null;
		for (int i = 0; boss == null; i++)
		{
			Assert.True(i < 60, "no boss");
			Run(0.5f);
			boss = Enemies().FirstOrDefault();
		}
		GameObject body = galaxy == 0 ? boss.GetComponentsInChildren<SquidHead>(true)[0].gameObject : boss;
		UIProgressBar bar = Find(Bars[galaxy]).GetComponent<UIProgressBar>();
		Run(12f);
		Assert.Equal(Names[galaxy], spawner.BossName.text);
		Assert.True(bar.gameObject.activeSelf && bar.value == 1f);
		Assert.Equal(galaxy == 0, Find("SquidLeg01Bar").activeInHierarchy);
		Assert.True(body.transform.position.x < 2.5f, "it flies in");
		body.SendMessage("SpawnEnemies");
		Assert.NotEqual(0, Find("BossBirthParent").transform.childCount);
		int score = Data("score"), kills = Data(Counters[galaxy]);
		while (bar.value > 0f) Strike(new[] { body.transform.position }, 10);
		Assert.True(Data("score") >= score + new[] { 1000, 3000, 3000, 4000 }[galaxy]);
		score = Data("score");
		Run(1f);
		Assert.Equal(score, Data("score"));
		Assert.Equal(kills + 1, Data(Counters[galaxy]));
		Assert.Equal(0, Find("BossBirthParent").transform.childCount);
		hero.transform.position = new Vector3(-2f, 0f, 0f);
		HeadParticles explosion = boss.GetComponentsInChildren<HeadParticles>(true)[0];
		Clip(body, "Points", "WhiteSheet");
		Assert.True(HOTween.PlayedForward("WhiteSheet"));
		EngineHost.Step(Frame);
		Clip(explosion.gameObject, "WinCoins");
		Clip(body, "FinishWave", "Death");
		if (explosion != null) Clip(explosion.gameObject, "Destroy");
		EngineHost.Step(Frame);
		Assert.False(bar.gameObject.activeSelf);
		Assert.Empty(Enemies());
	}

	/// <summary>Bob flies into the open portal; the run has then got to the wave before
	/// nextBossWave. The next galaxy begins.</summary>
	void EnterPortal(int galaxy, int nextBossWave)
	{
		int next = (galaxy + 1) % 4;
		GameObject portal = Find("Portal_" + next);
		Assert.True(portal.activeSelf);
		hero.transform.position = Find("PortalManager").transform.position;
		EngineHost.Step(Frame);
		Assert.True(!portal.activeSelf && HOTween.PlayedForward("PortalBlack") && HOTween.PlayedForward("PortalBlack2"));
		Assert.Equal((SpawnerManager.ActiveGalaxy)next, spawner.activeGalaxy);
		Assert.Equal(next, InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Level));
		Assert.Equal(Themes[next], SoundManager.Music);
		spawner.waveCount = nextBossWave - 1;
		Run(8.5f);
		Assert.True(HOTween.PlayedBackwards("PortalBlack") && HOTween.PlayedBackwards("PortalWhite"));
	}
}
