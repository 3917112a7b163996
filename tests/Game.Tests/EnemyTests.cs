/*
 * Drives the game level's enemies one kind at a time. EnemyRunTest starts a run with the spawner
 * disabled, and its helpers clone enemy templates under the spawner's parent, shoot them by
 * cloning the hero's bullet prefabs and moving the clones onto the target, and send the events a
 * death clip would send. The tests check chasing, freezing and burning, scores and kill counts,
 * rock splitting and coin drops, ice shards freezing Bob, portals, the T-Rex, boss spawn points,
 * fake portals and the off-screen warning. Because each check reads state only after frames are
 * stepped, the bullets or messages have landed by then.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Cat = InventorySaveLoad.MissionCat;

/// <summary>The run of a saved profile with its perk screen closed; the tests place enemies as the
/// spawner does (its own waves are off) and hit them with the guns' bullets.</summary>
public abstract class EnemyRunTest : GameTest
{
	/// <summary>
	/// Indices into hero.bullets, one for each gun.
	/// </summary>
	protected const int Bullet = 0, Fire = 1, Freeze = 6;
	protected CharacterManager hero;
	protected SpawnerManager spawner;

	protected void StartRun(int coins = 0, bool close = true)
	{
		if (Data("tutorial") < 2) Load(3);
		// The tutorial is set to done before the run's level is loaded, so the run starts past the
		// tutorial.
		SetData("tutorial", 2);
		SIS.DBManager.SetFunds("coins", coins);
		Load(3);
		hero = EngineHost.FindComponent<CharacterManager>();
		spawner = EngineHost.FindComponent<SpawnerManager>();
		// With the spawner off, only the enemies a test places itself are in play; the two seconds
		// that follow let the level's start finish before the perk screen is closed.
		spawner.enabled = false;
		Run(2f);
		if (close) Clip(Find("Perks"), "Close");
	}

	protected GameObject Spawn(GameObject template, float x, float y)
	{
		// The clone is made at the given point and put under the spawner's parent, as spawned
		// enemies are. It is activated in case the template is inactive, and one frame is stepped
		// so its first frame runs.
		GameObject go = (GameObject)Object.Instantiate(template, new Vector3(x, y, 0f), Quaternion.identity);
		go.transform.parent = spawner.SpawnParent.transform;
		go.SetActive(true);
		EngineHost.Step(Frame);
		return go;
	}

	/// <summary>Fires n bullets of a gun (they start at the gun), puts them on the target (or off
	/// its centre by offset) and runs the frame of the hit and the next.</summary>
	protected void Shoot(GameObject target, int gun = Bullet, int n = 1, Vector3 offset = default)
	{
		// A target that was destroyed compares equal to null, so shooting an already-broken shard
		// does nothing.
		if (target == null) return;
		List<GameObject> shots = new List<GameObject>();
		// Instantiate without a position leaves each clone where the prefab stands, at the gun.
		for (int i = 0; i < n; i++) shots.Add((GameObject)Object.Instantiate(hero.bullets[gun]));
		shots.ForEach(s => s.SetActive(true));
		// One frame lets the bullets start before they are moved onto the target.
		EngineHost.Step(Frame);
		shots.ForEach(s => s.transform.position = target.transform.position + offset);
		Run(2 * Frame);
	}

	/// <summary>The events of an enemy's death clip.</summary>
	protected static void Clip(GameObject enemy, params string[] events)
	{
		// With no event names given, the three events of a full death clip are sent.
		foreach (string e in events.Length > 0 ? events : new[] { "Points", "ParticlesDeath", "Death" }) enemy.SendMessage(e);
		EngineHost.Step(Frame);
	}

	/// <summary>
	/// activeInHierarchy is false for destroyed and hidden objects, so only live, shown objects
	/// whose names start with the prefix are counted.
	/// </summary>
	protected static int Count(string name) { return EngineHost.Objects.Count(g => g.name.StartsWith(name) && g.activeInHierarchy); }

	/// <summary>
	/// Inactive labels are searched too, so a label on a hidden panel is still found. First throws
	/// if no label has that name.
	/// </summary>
	protected static string Label(string slot, string name) { return Find(slot).GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text; }
}

public class EnemyTests : EnemyRunTest
{
	[Fact]
	public void J21_EachEnemyKindChasesTakesWeaponDamageAndDiesOncePaying()
	{
		StartRun();
		Alien alien = Spawn(spawner.Enemies_04Alien[0], -2f, 2.3f).GetComponent<Alien>();
		Shoot(alien.gameObject, Fire);
		Run(0.4f);
		Assert.Equal(2, alien.GetHits()); // the shot and the burn
		Shoot(alien.gameObject, Freeze);
		// A freeze shot drops the alien to 0.25; after 1.5 s it is back at its own speed of 0.35.
		Assert.Equal(0.25f, alien.alien.speed);
		Run(1.5f);
		Assert.Equal(0.35f, alien.alien.speed);
		// The test alien is removed so it cannot count in the kill and score checks below.
		Object.Destroy(alien.gameObject);

		GameObject droid = spawner.Enemies_04OmegaDroid[0], cat = spawner.Enemies_02Nyan[0];
		GameObject[] kinds = spawner.Enemies_04Alien.Concat(spawner.Enemies_05Alien).Concat(new[] { droid, cat })
			.Concat(spawner.Enemies_05OmegaRockets).Concat(spawner.Enemies_05Starman).Concat(spawner.Enemies_04Jelly).Concat(spawner.Enemies_05JellyNoShield)
			.Concat(new[] { spawner.Boss[0].GetComponentInChildren<SquidHead>().smallEnemies[0], spawner.Boss[2].GetComponent<Boss>().Rockets[0] }).ToArray();
		int kills = 0;
		foreach (GameObject kind in kinds)
		{
			// The cat is placed at the right edge (3.8, 1.5); every other kind is placed up left
			// at (-2, 2.3).
			GameObject e = Spawn(kind, kind == cat ? 3.8f : -2f, kind == cat ? 1.5f : 2.3f);
			// The child that carries the Animator is the part that moves and takes hits, so
			// positions and shots use it.
			GameObject body = e.GetComponentInChildren<Animator>().gameObject;
			Vector3 start = body.transform.position;
			Run(0.2f);
			// The cat turns in at the screen's edge, leaving a trail.
			if (kind == cat) Assert.True(body.transform.position.x < start.x && Count("nyantrail") == 1);
			else Assert.True(Vector3.Distance(body.transform.position, hero.transform.position) < Vector3.Distance(start, hero.transform.position));
			if (kind == droid)
			{
				// The droid's Shoot event clones a bullet; the bullet must head toward Bob and
				// vanish when it is shot.
				Clip(body, "Shoot");
				GameObject shot = EngineHost.Find("droidbullet(Clone)");
				float from = Vector3.Distance(shot.transform.position, hero.transform.position);
				Run(0.2f);
				Assert.True(Vector3.Distance(shot.transform.position, hero.transform.position) < from);
				Shoot(shot);
				Assert.Equal(0, Count("droidbullet"));
			}
			// The score before the kill, so the HUD's last popup can be checked against the points
			// this kill paid.
			int score = hero.bob.score;
			Shoot(body, Bullet, 6);
			Clip(body);
			Assert.Equal(++kills, hero.bob.kills);
			Assert.Equal((hero.bob.score - score).ToString(), HUDText.Shown.Last().text);
			// Once the clip's Death event has run, the spawned root is destroyed and compares
			// equal to null; the kind's name is printed if it is not.
			Assert.True(e == null, kind.name);
		}
		// A new alien has its own Animator: the dead ones' "kill" is not on it.
		Assert.False(Spawn(spawner.Enemies_04Alien[0], -2f, 2.3f).GetComponent<Alien>().anim.GetBool("kill"));
		Assert.Equal(0, Count("nyantrail"));
		Assert.Equal(kills, Data("enemykills"));
		Assert.Equal(hero.bob.score, Data("score"));
		// Droids and the Nyan cat count too.
		Assert.Equal(30 - kills + " to go", Label("Mission3", "ToGo"));
		NoErrors();
	}

	[Fact]
	public void AThawedRageStarManComesBackAtTheSpeedItStartedWith()
	{
		StartRun();
		StarmanRage star = Spawn(spawner.Enemies_05Starman[1], -2f, 2.3f).GetComponent<StarmanRage>();
		Shoot(star.gameObject, Freeze);
		Assert.Equal(0.25f, star.starMan.speed);
		Run(1.5f);
		// A rage Starman thaws back to 0.7, the speed it started with.
		Assert.Equal(0.7f, star.starMan.speed);
		NoErrors();
	}

	[Fact]
	public void AFreezeShotMakesAJellyBeanChargeAtTheFrozenSpeed()
	{
		StartRun();
		float x = -2f;
		foreach (GameObject kind in spawner.Enemies_04Jelly.Concat(spawner.Enemies_05JellyNoShield))
		{
			// x++ places each bean one unit to the right of the previous one: -2, -1, 0 and so on.
			JellyMove move = Spawn(kind, x++, 2.3f).GetComponent<JellyMove>();
			// The shot reaches the shell, off the shield bean's belly.
			Shoot(move.transform.childCount > 0 ? move.transform.GetChild(0).gameObject : move.gameObject, Freeze, 1, new Vector3(0f, 0.12f, 0f));
			// Each bean charges at 0.6, the frozen speed.
			Assert.Equal(0.6f, move.speed);
		}
		NoErrors();
	}

	[Fact]
	public void J22_RocksSplitDropCoinsAndCountForRockMissions_IceRocksThrowShardsThatFreezeBob()
	{
		Load(3);
		SetData("tutorial", 2);
		// A profile whose kill and wave missions are used up is handed a rock mission.
		foreach (Cat c in new[] { Cat.EnemyTotal, Cat.Waves })
		{
			List<AchievementProperties> list = InventorySaveLoad.LoadMissionList(c);
			list.ForEach(m => m.used = true);
			InventorySaveLoad.SaveMissionList(c, list);
		}
		StartRun();
		// With the kill and wave missions used up, the first mission slot holds the rock mission.
		Assert.Equal("Destroy 10 rocks", Label("Mission1", "Description"));
		GameObject big = Spawn(spawner.Enemies_03Rock[1], -2f, 2f);
		// Only rocks under RockParent are treated as rocks, so the big rock is moved there after
		// Spawn.
		big.transform.parent = spawner.RockParent.transform;
		Shoot(big);
		// Each count starts at one for the big rock; made is the number of pieces broken at the
		// previous size.
		int rocks = 1, money = 1, made = 1;
		foreach (string size in new[] { "rock_mid", "rock_small" })
		{
			GameObject[] parts = EngineHost.Objects.Where(g => g.name.StartsWith(size)).ToArray();
			// Each broken rock splits into two or three pieces. For example, three mids must yield
			// six to nine smalls.
			Assert.InRange(parts.Length, 2 * made, 3 * made);
			foreach (GameObject part in parts) Shoot(part);
			// The assignment sets made to this size's count before adding it, so with 1 big, 2
			// mids and 4 smalls rocks reaches 7 and the label reads "3 to go".
			rocks += made = parts.Length;
			// Each piece whose name contains "money" drops one coin, normal or red.
			money += parts.Count(p => p.name.Contains("money"));
		}
		Assert.Equal(0, Count("rock_"));
		Assert.Equal(money, Count("Coin(Clone)") + Count("RedCoin(Clone)"));
		// Each rock pays one point, and nothing else has scored in this run.
		Assert.Equal(rocks, hero.bob.score);
		Assert.Equal(10 - rocks + " to go", Label("Mission1", "ToGo"));

		foreach (GameObject kind in new[] { spawner.Enemies_04IceBlocks[0], spawner.Boss[3].GetComponent<FrostyBoss>().icerocks })
		{
			GameObject ice = Spawn(kind, -2f, 2f);
			Shoot(ice, Bullet, 4);
			Vector3 at = ice.transform.position;
			Clip(ice);
			Run(0.3f);
			GameObject[] shards = EngineHost.Objects.Where(g => g.name.StartsWith("iceshard")).ToArray();
			// The shards are read 0.3 s after the ice broke; three of them must have flown more
			// than 0.3 from where it stood.
			Assert.Equal(3, shards.Count(g => Vector3.Distance(g.transform.position, at) > 0.3f));
			foreach (GameObject shard in shards) Shoot(shard);
		}
		// The two ice rocks are the only kills; rocks and shards add none.
		Assert.Equal(2, hero.bob.kills);
		GameObject freeze = Spawn(spawner.Enemies_04IceBlocks[0].GetComponent<IceRock>().iceCharts[0], 0f, 1f);
		// An ice chart placed near Bob freezes him at once, shows the freeze shell and is itself
		// gone.
		Assert.True(hero.isFrozen && Find("BobFreeze").activeSelf && freeze == null);
		// Eight bullets shot out of the shell break it.
		for (int i = 0; i < 60 && hero.isFrozen; i++) { EasyJoystick.Move("RotationJoystick", new Vector2(1f, 0f)); EngineHost.Step(Frame); }
		Assert.False(hero.isFrozen || Find("BobFreeze").activeSelf);
		NoErrors();
	}

	[Fact]
	public void J23_PortalsSuckBallTRexPukeBallSpikeBeanSpawnersFakePortalsAndWarning()
	{
		StartRun();
		GameObject portal = Spawn(spawner.Enemies_02Sucker[0], -1.1f, 1.2f);
		// The portal's CreatEnemy event makes the ball, and its Destroy event removes the portal.
		Clip(portal, "CreatEnemy", "Destroy");
		Assert.True(portal == null);
		Run(2f);
		// Grown, its radar holds Bob: it pulls him.
		Assert.True(hero.transform.position.x < -0.2f);
		GameObject ball = EngineHost.FindComponent<Suckball>().gameObject;
		Shoot(ball, Bullet, 15);
		Clip(ball);
		// The ball's death also removes its radar; it pays 100 points.
		Assert.True(ball == null && Count("suckradar") == 0 && hero.bob.score == 100);

		GameObject rex = Spawn(spawner.Enemies_02TRex[0], -1.5f, 0.2f);
		// The camera tracks the spawned T-Rex.
		Assert.Equal(rex, EngineHost.FindComponent<CameraManager>().Trex);
		float far = Vector3.Distance(rex.transform.position, hero.transform.position);
		Run(0.5f);
		Assert.True(rex.GetComponent<Animator>().GetBool("attack") && Vector3.Distance(rex.transform.position, hero.transform.position) < far);
		Shoot(rex, Bullet, 20);
		Clip(rex);
		// The T-Rex pays 150, bringing the score to 250, and is the second kill.
		Assert.True(rex == null && Count("trexradar") == 0 && hero.bob.score == 250 && hero.bob.kills == 2);

		// A portal facing left: its ball sets off from it that way, flies off the side and pays
		// its point.
		GameObject puke = Spawn(spawner.Enemies_03Puke[0], -2f, 1.5f);
		// A portal turned 180 degrees about z faces left.
		puke.transform.eulerAngles = new Vector3(0f, 0f, 180f);
		Clip(puke, "CreatEnemy");
		Clip(puke, "Destroy");
		GameObject pukeBall = EngineHost.Find("pukeball(Clone)");
		// The ball starts left of the portal's x and is moving off that side.
		Assert.True(pukeBall.transform.position.x < -2f);
		Run(2.5f);
		// The ball flies off the screen within 2.5 s and pays one point.
		Assert.True(pukeBall == null && hero.bob.score == 251);

		JellyBossProperties jelly = spawner.Boss[1].GetComponent<JellyBossProperties>();
		GameObject spike = Spawn(jelly.Spike, 1f, 2f);
		Run(0.2f);
		// Spawned at y 2, the spike has fallen below 1.8 within 0.2 s.
		Assert.True(spike.transform.position.y < 1.8f, "it falls");
		Shoot(spike);
		Assert.True(spike == null);
		foreach (GameObject point in jelly.smallEnemies)
		{
			GameObject spawn = Spawn(point, 1f, 2f);
			Clip(spawn, "Spawn");
			// Each spawn point hides itself once it has spawned.
			Assert.False(spawn.activeSelf);
		}
		// The spawn events put two objects under BossBirthParent.
		Assert.Equal(2, Find("BossBirthParent").transform.childCount);

		GameObject fake = spawner.FakePortals[1];
		fake.SetActive(true);
		Run(2.1f);
		// A shown fake portal sets its close flag within 2.1 s, and its Close event hides it.
		Assert.True(fake.GetComponent<Animator>().GetBool("close"));
		Clip(fake, "Close");
		Assert.False(fake.activeSelf);

		// An enemy coming at Bob from beyond the screen's edge shows the warning.
		hero.transform.position = new Vector3(-2f, 1f, 0f);
		EngineHost.Step(Frame);
		GameObject alien = Spawn(spawner.Enemies_04Alien[0], -2.8f, 1.4f);
		Run(0.3f);
		Assert.True(Find("Warning").activeSelf);
		Object.Destroy(alien);
		Run(0.5f);
		// The warning goes away within 0.5 s of the alien being destroyed.
		Assert.False(Find("Warning").activeSelf);
		NoErrors();
	}
}
