/*
 * Runs a wave-based enemy spawner. It picks each wave's enemies, feeds them into the scene,
 * notices when a wave is cleared, and hands out score, fuel pickups and on-screen messages. Start
 * loads the saved galaxy and sets the first boss wave, and WaveControl arms waveGo two seconds
 * later. Update then waits for SpawnParent and RockParent to be empty, rolls for a bonus round,
 * raises the difficulty counters and starts WaveFlow once. WaveFlow spawns a boss, runs an
 * asteroid bonus round, or fills MainEnemyList, which Update instantiates one entry at a time,
 * paced by EnemyRate and capped by SpawnAmount. After a boss, waves stop until BossDeath and then
 * PortalContinue run the portal sequence in NewGalaxy, which rearms waveGo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using SIS;

public class SpawnerManager : MonoBehaviour
{
	#region variables

	/// <summary>
	/// Chance thresholds: a roll from Random.Range(0f, 1f) passes when it is below the value. Go by
	/// the values, not the names: rare_10 is 0.05, about a 5% chance, and rare_100 is 1, which
	/// passes on practically every roll.
	/// </summary>
	private const float rare_10 = 0.05f;
	private const float rare_20 = 0.1f;
	private const float rare_40 = 0.15f;
	private const float rare_60 = 0.3f;
	private const float rare_80 = 0.7f;
	private const float rare_100 = 1f;

	public PowerUpProducer powerProducer;

	public CharacterManager charMan;

	public PortalManager portalManager;
	public GameObject smallFuel;
	public GameObject newTransition;

	/// <summary>
	/// Default spawn points for most enemies; boss spawns always use index 3, so this array needs
	/// at least four entries.
	/// </summary>
	public GameObject[] Spawners;
	/// <summary>
	/// Spawn points used only for the "T-rex" prefab name.
	/// </summary>
	public GameObject[] SpawnerDino;
	/// <summary>
	/// Spawn points used only for the "NyanCat" prefab name.
	/// </summary>
	public GameObject[] SpawnerNyanCat;


	public UILabel wave;
	public UILabel points;
	public UILabel BossfightLabel;
	public UILabel BossName;

	/// <summary>
	/// Points shown in the "Cleared" message; set from the level's base plus enemyCount when a wave
	/// is counted.
	/// </summary>
	public int currPoints;

	System.Random _rnd = new System.Random();

	public GameObject[] Enemies_05Alien;
	public GameObject[] Enemies_05JellyNoShield;
	public GameObject[] Enemies_05OmegaRockets;
	public GameObject[] Enemies_05Starman;
	public GameObject[] Enemies_05Rocks;

	public GameObject[] Enemies_04Alien;
	public GameObject[] Enemies_04Jelly;
	public GameObject[] Enemies_04OmegaDroid;
	public GameObject[] Enemies_04IceBlocks;
	public GameObject[] Enemies_04Rocks;

	public GameObject[] Enemies_03Puke;
	public GameObject[] Enemies_03Rock;

	public GameObject[] Enemies_02TRex;
	public GameObject[] Enemies_02Sucker;
	public GameObject[] Enemies_02Nyan;

	public GameObject[] Enemies_01;
	public GameObject[] Clooney;

	public GameObject[] Boss;
	public AudioClip BossIntro;
	public AudioClip BossTheme;

	/// <summary>
	/// The current wave's queue of prefabs, filled and shuffled by WaveFlow and consumed in order
	/// by Update through eachSpawnCount. Update clears it once every entry has spawned and
	/// SpawnParent is empty.
	/// </summary>
	public List<GameObject> MainEnemyList = new List<GameObject>();

	public GameObject fuel;

	/// <summary>
	/// Wave completion is judged only by the child counts of these two objects, so anything spawned
	/// without being parented to one of them does not hold up the next wave.
	/// </summary>
	public GameObject SpawnParent;
	public GameObject RockParent;
	#endregion

	#region Public Enum

	public enum Level
	{
		Easy,
		Medium,
		Hard,
		Extreme
	}
	public enum ActiveGalaxy
	{
		MilkyWay,
		Mushroom,
		Omega,
		Frosty
	}
	public Level level;
	public ActiveGalaxy activeGalaxy;

	#endregion

	#region Bool Helpes
	/// <summary>
	/// Arms the wave-clear check in Update; Update sets it false as soon as that check runs, so
	/// each arming leads to one check.
	/// </summary>
	bool waveGo;

	public bool Gameover = false;

	private bool isBossFight = false;

	/// <summary>
	/// Gate for instantiating the next queued enemy; EnemyRate sets it true after a delay and
	/// Update sets it false after each spawn.
	/// </summary>
	private bool doSpawn;

	/// <summary>
	/// Lets Update start WaveFlow only once per cycle; it is set true again when a wave's queue
	/// finishes, when a bonus round ends, and at the end of NewGalaxy.
	/// </summary>
	private bool startWave = true;

	/// <summary>
	/// Starts true, so no bonus round can come before the first normal wave and two bonus rounds
	/// can never run back to back.
	/// </summary>
	private bool hadBonus = true;

	/// <summary>
	/// Set after a bonus round has already shown the "Cleared" message, so the next normal wave
	/// count skips showing it a second time.
	/// </summary>
	private bool checkedWave = false;
	#endregion

	#region int / float
	/// <summary>
	/// Target number of normal enemies per wave; it starts at 8 and grows by 2 on each counted
	/// wave. It also feeds the score and the gap fill in WaveFlow.
	/// </summary>
	public int enemyCount = 8;

	/// <summary>
	/// Index of the next MainEnemyList entry to instantiate.
	/// </summary>
	private int eachSpawnCount;

	/// <summary>
	/// Group sizes used by WaveFlow for the galaxy's main and small enemy types. They grow every
	/// counted wave by 1, 2, 3 or 4 depending on the level.
	/// </summary>
	private int AliensCounter = 2;
	private int SmallAlienCounter = 4;
	/// <summary>
	/// How many sucker and puke portals a wave may add; it is raised to 2 at Medium and Hard and to
	/// 3 at Extreme.
	/// </summary>
	private int SuckPuke = 1;

	public int waveCount = 0;

	/// <summary>
	/// Counts waves for the SpawnAmount table in Update; it is incremented together with waveCount.
	/// </summary>
	public int resetWave = 0;

	/// <summary>
	/// Number of normal enemies picked for the current wave, not counting rocks or the picked00
	/// group.
	/// </summary>
	public int totalwaveMonsters = 0;

	/// <summary>
	/// Picked total plus the gap fill. It stays 0 for waves where no gap fill was needed.
	/// </summary>
	public int TotalSpawnedEnemies = 0;

	/// <summary>
	/// Cap on how many children SpawnParent may hold before Update spawns more. It keeps 5 until
	/// resetWave reaches 1.
	/// </summary>
	int SpawnAmount = 5;

	float smallAlienSpawnTime = 1.0f;
	float AlienSpawnTime = 1.1f;

	#endregion

	/// <summary>
	/// Seconds between queued spawns, passed to EnemyRate.
	/// </summary>
	private float spawnSpeed = 1.0f;

	public bool isCompleted =false;

	/// <summary>
	/// True from BossDeath until NewGalaxy finishes the portal sequence.
	/// </summary>
	public bool isTransition = false;

	public GameObject Stars_01;

	public GameObject[] FakePortals;

	public AudioClip milkyAudio;

	public AudioClip myshroomAudio;

	public AudioClip roboAudio;

	public AudioClip iceAudio;

	public ParticleSystem partSys;

	/// <summary>
	/// Copy of the saved "video" counter; NewGalaxy plays the end movie only while it is below 1.
	/// </summary>
	private int tmpVid;

	/// <summary>
	/// Wave number on which the next boss appears; InitBossWave sets it and WaveFlow moves it
	/// forward after each boss.
	/// </summary>
	private int bossWaveIndication;

	/// <summary>
	/// Id of the last boss passed to BossDeath; it stays -1 until then. GalaxySwitch and NewGalaxy
	/// read it.
	/// </summary>
	int tmpBossId = -1;

	bool bonus = false;

	#region DelegateEvents
	public delegate void OnPowerStart();
	/// <summary>
	/// Static event raised at the end of NewGalaxy, when waves resume after a portal.
	/// </summary>
	public static event OnPowerStart onPowerStart;
	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Order matters here: InitBossWave reads activeGalaxy, so it must run after the saved level is
	/// mapped. WaveControl is started first but only arms waveGo after two seconds. A saved level
	/// outside 0–3 leaves activeGalaxy at its current value and does not touch Stars_01.
	/// </summary>
	void Start ()
	{
		powerProducer.enabled = true;

		StartCoroutine (WaveControl (2f));

		int _level = InventorySaveLoad.LoadingInt (InventorySaveLoad.Inventory.Level, false, null);
		if (_level == 0) {
			activeGalaxy = ActiveGalaxy.MilkyWay;
			Stars_01.SetActive (true);
		} else if (_level == 1) {
			activeGalaxy = ActiveGalaxy.Mushroom;
			Stars_01.SetActive (true);
		} 
		else if (_level == 2) {
			activeGalaxy = ActiveGalaxy.Omega;
			Stars_01.SetActive (false);
		}
		else if (_level == 3) {
			activeGalaxy = ActiveGalaxy.Frosty;
			Stars_01.SetActive (true);
		}
		InitBossWave ();
		SimpleJSON.JSONNode tmpVideoCheck = DBManager.GetPlayerData ("video");
		tmpVid = tmpVideoCheck.AsInt;
	}

	/// <summary>
	/// Runs every frame in three parts: it maps waveCount to a difficulty level, maps resetWave to
	/// SpawnAmount, and spawns a small fuel pickup when its conditions are met. It then handles the
	/// wave-clear step and finally drip-feeds the queued enemies.
	/// </summary>
	void Update ()
	{
		//Levels
		if (waveCount < 10) {
			// Level bands: waves 0–9 are Easy, 10–19 Medium, 20–49 Hard, and 50 and above Extreme.
			level = Level.Easy;
		} else if (waveCount > 9 && waveCount < 20) {
			level = Level.Medium;
		} else if (waveCount > 19 && waveCount < 50) {
			level = Level.Hard;
		} else if (waveCount > 49) {
			level = Level.Extreme;
		}

		//Maximum active enemies per wave
		if (resetWave == 1) {
			// Each step adds 2 to the cap: resetWave 1 gives 4, 5 gives 12, and 9 or more gives
			// 20.
			SpawnAmount = 4;
		} else if (resetWave == 2) {
			SpawnAmount = 6;
		} else if (resetWave == 3) {
			SpawnAmount = 8;
		} else if (resetWave == 4) {
			SpawnAmount = 10;
		} else if (resetWave == 5) {
			SpawnAmount = 12;
		} else if (resetWave == 6) {
			SpawnAmount = 14;
		} else if (resetWave == 7) {
			SpawnAmount = 16;
		} else if (resetWave == 8) {
			SpawnAmount = 18;
		} else if (resetWave >= 9) {
			SpawnAmount = 20;
		}


		//Spawn small fuel if enemy count is > 20 and at least 20 kills
		if (enemyCount > 20 && charMan.bob.kills >= 20 && !charMan.isSpecial) {
			// Resetting kills stops this from firing again on the next frame; another pickup needs
			// 20 more kills.
			GameObject tmpFuel = Instantiate (smallFuel, new Vector3 (Random.Range (-2.4f, 2.4f), Random.Range(-0.35f, 2.4f), 0), Quaternion.identity) as GameObject;
			tmpFuel.SetActive (true);
			charMan.bob.kills = 0;
		}

		//Wave Flow
		if (waveGo && !Gameover && SpawnParent.transform.childCount <= 0 && RockParent.transform.childCount <= 0) {
			
			// A bonus roll only succeeds when the previous wave was a normal one. In that case
			// waveCount is not advanced, and WaveFlow runs the asteroid round instead of a normal
			// wave.
			BonusPicker ();
			if (!bonus) {
				// Counts the wave. isBossFight is cleared here so that WaveFlow decides on a boss
				// only by matching waveCount against bossWaveIndication.
				resetWave += 1;
				waveCount++;

				if (isBossFight) {
					isBossFight = false;
				}

				if (startWave) {
					StartCoroutine (WaveFlow ());
					startWave = false;
				}

				// Worked example: enemyCount starts at 8. The first clear sets waveCount to 1 and
				// enemyCount to 10 with no score. The second sets waveCount to 2 and enemyCount to
				// 12, adds 62 to the score, and shows "Wave 1 Cleared! +62 Points".
				enemyCount += 2;
				//**EASY SET
				if (level == Level.Easy) {
					//THE SPAWN TIME
					smallAlienSpawnTime = .9f;
					AlienSpawnTime = 1.0f;
					//THE SPAWN AMOUNT
					AliensCounter++;
					SmallAlienCounter++;
					if (waveCount > 1) {
						charMan.bob.score += 50 + enemyCount;
						DBManager.IncrementPlayerData ("score", 50 + enemyCount);
					}
					currPoints = (50 + enemyCount);
					spawnSpeed = 1.0f;
				}
				//**MEDIUM SET
				if (level == Level.Medium) {
					smallAlienSpawnTime = .6f;
					AlienSpawnTime = 0.7f;
					AliensCounter += 2;
					SmallAlienCounter += 2;
					SuckPuke = 2;
					if (waveCount > 1) {
						charMan.bob.score += 125 + enemyCount;
						DBManager.IncrementPlayerData ("score", 125 + enemyCount);
					}
					currPoints = (125 + enemyCount);
					spawnSpeed = Random.Range (0.6f, 1.0f);
				}
				//**HARD SET
				if (level == Level.Hard) {
					smallAlienSpawnTime = .4f;
					AlienSpawnTime = 0.5f;
					AliensCounter += 3;
					SmallAlienCounter += 3;
					SuckPuke = 2;
					if (waveCount > 1) {
						charMan.bob.score += 250 + enemyCount;
						DBManager.IncrementPlayerData ("score", 250 + enemyCount);
					}
					currPoints = (250 + enemyCount);
					spawnSpeed = Random.Range (0.5f, 0.75f);
				}
				//**EXTREME SET
				if (level == Level.Extreme) {
					AliensCounter += 4;
					SmallAlienCounter += 4;
					smallAlienSpawnTime = .2f;
					AlienSpawnTime = 0.3f;
					SuckPuke = 3;
					if (waveCount > 1) {
						charMan.bob.score += 500 + enemyCount;
						DBManager.IncrementPlayerData ("score", 500 + enemyCount);
					}
					currPoints = (500 + enemyCount);
					spawnSpeed = 0.5f;
				}
			
				// After the increment, the wave that was just cleared is waveCount - 1. If a bonus
				// round already showed this message, checkedWave suppresses it here and is then
				// reset.
				if (waveCount > 1 && !checkedWave) {
					charMan.Missions (null, 0, waveCount, 0, 0, null);
					int _wave = waveCount - 1; 
					wave.text = "Wave " + _wave.ToString () + " Cleared!";
					points.text = "+" + currPoints.ToString () + " Points";
					wave.gameObject.SetActive (true);
					points.gameObject.SetActive (true);
					StartCoroutine (UiManager (3.0f));
					if (!charMan.isSpecial) {
						GameObject tmpFuel = Instantiate (fuel, new Vector3 (UnityEngine.Random.Range (-2.4f, 2.4f), UnityEngine.Random.Range (-0.35f, 2.4f), 0), Quaternion.identity) as GameObject;
						tmpFuel.SetActive (true);
					}
				} else {
					checkedWave = false;
				}
			}
			else if(bonus){
				// Bonus path: waveCount was not advanced, so the cleared wave is waveCount itself.
				// No score is added here, and currPoints still holds the previous wave's value.
				if (waveCount > 0) {
					charMan.Missions (null, 0, waveCount, 0, 0, null);
					int _wave = waveCount; 
					wave.text = "Wave " + _wave.ToString () + " Cleared!";
					points.text = "+" + currPoints.ToString () + " Points";
					wave.gameObject.SetActive (true);
					points.gameObject.SetActive (true);
					StartCoroutine (UiManager (3.0f));
					if (!charMan.isSpecial) {
						GameObject tmpFuel = Instantiate (fuel, new Vector3 (UnityEngine.Random.Range (-2.4f, 2.4f), UnityEngine.Random.Range (-0.35f, 2.4f), 0), Quaternion.identity) as GameObject;
						tmpFuel.SetActive (true);
					}
					checkedWave = true;
				}


				if (isBossFight) {
					isBossFight = false;
				}



				if(startWave)
				{
					StartCoroutine (WaveFlow ());
					startWave = false;
				}
			}

			// Disarms the check. The next arming comes from the end of the spawn queue, from the
			// bonus round, or from NewGalaxy.
			waveGo = false;
		}

		//Spawn
		if(doSpawn)
		{
			// Spawns at most one queued enemy per EnemyRate delay, and only while SpawnParent has
			// fewer children than SpawnAmount. Otherwise doSpawn stays true and the check repeats
			// next frame.
			if(eachSpawnCount < MainEnemyList.Count)
			{
				if(SpawnParent.transform.childCount < SpawnAmount)
				{
					//Switch statements to identify and Spawn
					switch(MainEnemyList[eachSpawnCount].gameObject.name)
					{
					case "Alien":
						GameObject tmpAlien_05 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpAlien_05.SetActive(true);
						tmpAlien_05.transform.parent=SpawnParent.transform;
						break;
					case "small_alien":
						GameObject tmp_Small_05 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmp_Small_05.SetActive(true);
						tmp_Small_05.transform.parent=SpawnParent.transform;
						break;
					case "RageAlien":
						GameObject tmpRageAlien_04 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpRageAlien_04.SetActive(true);
						tmpRageAlien_04.transform.parent=SpawnParent.transform;
						break;
					case "JellyShieldParent":
						GameObject tmpMushroomJellyShield_05 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpMushroomJellyShield_05.SetActive(true);
						tmpMushroomJellyShield_05.transform.parent=SpawnParent.transform;
						break;
					case "JellyParent":
						GameObject tmpMushroomJelly_04 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpMushroomJelly_04.SetActive(true);
						tmpMushroomJelly_04.transform.parent=SpawnParent.transform;
						break;
					case "enemy_rocket":
						GameObject tmpOmegaDroid_05 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpOmegaDroid_05.SetActive(true);
						tmpOmegaDroid_05.transform.parent=SpawnParent.transform;
						break;
					case "droid_redEye":
						GameObject tmpOmegaDroid_04 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpOmegaDroid_04.SetActive(true);
						tmpOmegaDroid_04.transform.parent=SpawnParent.transform;
						break;
					case "icerock":
						GameObject tmpIceCube_04 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpIceCube_04.SetActive(true);
						tmpIceCube_04.transform.parent=SpawnParent.transform;
						break;
					case "starman":
						GameObject tmpstarman_05 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpstarman_05.SetActive(true);
						tmpstarman_05.transform.parent=SpawnParent.transform;
						break;
					case "starmanRage":
						GameObject tmprageStarman_05 = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmprageStarman_05.SetActive(true);
						tmprageStarman_05.transform.parent=SpawnParent.transform;
						break;
					case "NyanCat":
						GameObject tmpnyan = Instantiate(MainEnemyList[eachSpawnCount],SpawnerNyanCat[UnityEngine.Random.Range(0, SpawnerNyanCat.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpnyan.SetActive(true);
						tmpnyan.transform.parent=SpawnParent.transform;
						break;
					// Portals appear at a random point in a fixed box rather than at a spawner.
					case "portal_Suck":
						GameObject tmpsuck = Instantiate(MainEnemyList[eachSpawnCount],new Vector3(Random.Range(-2.0f, 2.0f),Random.Range(-0.5f, 2.4f),0), Quaternion.identity) as GameObject;
						tmpsuck.SetActive(true);
						tmpsuck.transform.parent=SpawnParent.transform;
						break;
					case "portal_Puke":
						GameObject tmppuke = Instantiate(MainEnemyList[eachSpawnCount],new Vector3(Random.Range(-2.0f, 2.0f),Random.Range(-0.5f, 2.4f),0), Quaternion.identity) as GameObject;
						tmppuke.SetActive(true);
						tmppuke.transform.parent=SpawnParent.transform;
						break;
					case "T-rex":
						GameObject tmptrex = Instantiate(MainEnemyList[eachSpawnCount],SpawnerDino[UnityEngine.Random.Range(0, SpawnerDino.Length)].transform.position, Quaternion.identity) as GameObject;
						tmptrex.SetActive(true);
						tmptrex.transform.parent=SpawnParent.transform;
						break;
					case "microwave":
						GameObject tmpmicrowave = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpmicrowave.SetActive(true);
						tmpmicrowave.transform.parent=SpawnParent.transform;
						break;
					case "enemy_rocketRage":
						GameObject tmprocketRage = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmprocketRage.SetActive(true);
						tmprocketRage.transform.parent=SpawnParent.transform;
						break;
					case "JellyParentRage":
						GameObject tmpjellyRageParent = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpjellyRageParent.SetActive(true);
						tmpjellyRageParent.transform.parent=SpawnParent.transform;
						break;
					// This case sets no parent, so the instance counts neither toward the
					// SpawnAmount cap nor toward wave completion.
					case "GeorgeClooney":
						GameObject tmpClooney = Instantiate(MainEnemyList[eachSpawnCount],Spawners[UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpClooney.SetActive(true);
						break;
					}
					eachSpawnCount++;
					// eachSpawnCount advances before the next delay is scheduled; doSpawn is
					// cleared so nothing else spawns until EnemyRate fires.
					StartCoroutine(EnemyRate(spawnSpeed));
					doSpawn = false;
				}
			}
			else if(eachSpawnCount ==MainEnemyList.Count && SpawnParent.transform.childCount<=0)
			{
				eachSpawnCount = 0;
				MainEnemyList.Clear ();
				startWave = true;
				waveGo=true;
				doSpawn = false;
			}
		}
	}

	#endregion

	#region Coroutines

	/// <summary>
	/// Delay between queued spawns; Update stops spawning until this sets doSpawn again.
	/// </summary>
	IEnumerator EnemyRate(float spawnRate)
	{
		yield return new WaitForSeconds (spawnRate);
		doSpawn = true;
	}

	/// <summary>
	/// Switches galaxy, music and star backdrop based on the last boss id. Before any boss death
	/// tmpBossId is -1, which falls to the default case and changes nothing.
	/// </summary>
	public void GalaxySwitch(){
		switch (tmpBossId) {
		case 0:
			activeGalaxy = ActiveGalaxy.MilkyWay;
			SoundManager.Play(milkyAudio,true);
			Stars_01.SetActive (true);
			break;
		case 1:
			activeGalaxy = ActiveGalaxy.Mushroom;
			SoundManager.Play(myshroomAudio,true);
			Stars_01.SetActive (true);
			break;
		case 2:
			activeGalaxy = ActiveGalaxy.Omega;
			SoundManager.Play(roboAudio,true);
			Stars_01.SetActive (false);
			break;
		case 3:
			activeGalaxy = ActiveGalaxy.Frosty;
			SoundManager.Play(iceAudio,true);
			Stars_01.SetActive (true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// After the delay, sets the wave, points and boss-fight labels to zero alpha and hides them
	/// along with the boss name. Several of these can be pending at once, and each one hides all of
	/// these labels when it fires.
	/// </summary>
	IEnumerator UiManager(float _time){
		yield return new WaitForSeconds (_time);
		wave.color = new Color (wave.color.r, wave.color.g, wave.color.b, 0f);
		points.color = new Color (points.color.r, points.color.g, points.color.b, 0f);
		BossfightLabel.color = new Color (BossfightLabel.color.r, BossfightLabel.color.g, BossfightLabel.color.b, 0f);
		BossName.gameObject.SetActive (false);
		BossfightLabel.gameObject.SetActive (false);
		wave.gameObject.SetActive (false);
		points.gameObject.SetActive (false);
	}

	/// <summary>
	/// Arms the first wave-clear check after a start-up delay.
	/// </summary>
	IEnumerator WaveControl(float time) {
		yield return new WaitForSeconds (time);
		waveGo = true;
	}

	//Control Galaxy
	public void BossDeath(int _BossId){
		isBossFight = false;
		isTransition = true;
		tmpBossId = _BossId;
		portalManager.OpenPortal (_BossId);
	}

	/// <summary>
	/// Started by name, so the string must match the NewGalaxy coroutine exactly.
	/// </summary>
	public void PortalContinue(){
		StartCoroutine ("NewGalaxy");
	}

	/// <summary>
	/// Shows "Wave N" 1.5 seconds into a normal wave and hides it 1.5 seconds later.
	/// </summary>
	IEnumerator StartWaveLable(){
		yield return new WaitForSeconds (1.5f);
		wave.text = "Wave " + waveCount.ToString ();
		wave.gameObject.SetActive (true);
		StartCoroutine (UiManager (1.5f));
	}

	/// <summary>
	/// The four boss title coroutines differ only in the name text. Each shows it 1.5 seconds in,
	/// after the UiManager(1.0f) that WaveFlow starts has hidden earlier labels.
	/// </summary>
	IEnumerator ZerganoidLable(){
		yield return new WaitForSeconds (1.5f);
		BossName.text = "The Zerganoid Queen";
		BossName.gameObject.SetActive (true);
		BossfightLabel.gameObject.SetActive (true);
		StartCoroutine (UiManager (3.0f));
	}
	IEnumerator JellyPodLable(){
		yield return new WaitForSeconds (1.5f);
		BossName.text = "The Jellypod";
		BossName.gameObject.SetActive (true);
		BossfightLabel.gameObject.SetActive (true);
		StartCoroutine (UiManager (3.0f));
	}
	IEnumerator OmegaLable(){
		yield return new WaitForSeconds (1.5f);
		BossName.text = "The Omega Hunter";
		BossName.gameObject.SetActive (true);
		BossfightLabel.gameObject.SetActive (true);
		StartCoroutine (UiManager (3.0f));
	}
	IEnumerator FrostyLable(){
		yield return new WaitForSeconds (1.5f);
		BossName.text = "The Frosty King";
		BossName.gameObject.SetActive (true);
		BossfightLabel.gameObject.SetActive (true);
		StartCoroutine (UiManager (3.0f));
	}

	/// <summary>
	/// Shows the bonus round title and hides the points label.
	/// </summary>
	IEnumerator StartBonusRound(){
		yield return new WaitForSeconds (1.5f);
		wave.text = "Asteroid Field";
		points.gameObject.SetActive (false);
		wave.gameObject.SetActive (true);
		StartCoroutine (UiManager (2.5f));
	}

	/// <summary>
	/// Portal sequence: it reverses the black portal tweens, bursts the particle system, plays the
	/// white portal tween with its sound, then enables a fake portal and hides newTransition. It
	/// finishes by rearming waveGo and startWave and raising onPowerStart. The tween ids must match
	/// the tweens' string ids.
	/// </summary>
	IEnumerator NewGalaxy(){
		yield return new WaitForSeconds (2.0f);
		HOTween.PlayBackwards ("PortalBlack");
		HOTween.PlayBackwards ("PortalBlack2");
		yield return new WaitForSeconds (1.0f);
		partSys.enableEmission = true;
		yield return new WaitForSeconds (1.0f);
		HOTween.PlayForward ("PortalWhite");
		SoundManager.PlaySFX ("portalopen");
		partSys.enableEmission = false;

		yield return new WaitForSeconds (2.0f);
		// The fake portal index is tmpBossId - 1, with boss 0 wrapping to 3. Example: boss 2
		// enables FakePortals[1]. FakePortals therefore needs four entries.
		int fakePortal_id = tmpBossId - 1;
		if (tmpBossId ==0) {
			fakePortal_id = 3;
			if (tmpVid < 1) {
				Video ();
			}
		}
		FakePortals [fakePortal_id].SetActive (true);

		HOTween.PlayBackwards ("PortalWhite");
		newTransition.SetActive (false);
		yield return new WaitForSeconds (2.0f);
		isTransition = false;
		waveGo = true;
		startWave = true;
		onPowerStart ();
	}

	/// <summary>
	/// Stores the incremented "video" counter in tmpVid so the movie is not replayed. It also
	/// records "end", unlocks items 4 and 25, plays the end movie and unlocks an achievement.
	/// </summary>
	void Video(){
		tmpVid = DBManager.IncrementPlayerData ("video",1);
		DBManager.IncrementPlayerData ("end",1);
		UnlockItems.unlockItems.ItemUnlocked (4);
		UnlockItems.unlockItems.ItemUnlocked (25);
		Handheld.PlayFullScreenMovie ("EndMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.None);
		PlayGameServices.unlockAchievement ("YOUR_ACHIEVEMENT_ID",true);
	}

	/// <summary>
	/// First boss wave for each galaxy: 10 for MilkyWay, 12 for Mushroom, and 15 for Omega and
	/// Frosty.
	/// </summary>
	void InitBossWave(){
		switch (activeGalaxy) {
		case ActiveGalaxy.MilkyWay:
			bossWaveIndication = 10;
			break;
		case ActiveGalaxy.Mushroom:
			bossWaveIndication = 12;
			break;
		case ActiveGalaxy.Omega:
			bossWaveIndication = 15;
			break;
		case ActiveGalaxy.Frosty:
			bossWaveIndication = 15;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Builds one wave: a boss wave when waveCount reaches bossWaveIndication, otherwise an
	/// asteroid bonus round when bonus is set, otherwise a normal queued wave. Update starts it
	/// only when startWave allows.
	/// </summary>
	IEnumerator WaveFlow()
	{
		// Moves the next boss forward using the galaxy that is active now. Example: in MilkyWay
		// the first boss is at wave 10 and the next at 22.
		if (waveCount == bossWaveIndication) {
			switch (activeGalaxy) {
			case ActiveGalaxy.MilkyWay:
				bossWaveIndication += 12;
				break;
			case ActiveGalaxy.Mushroom:
				bossWaveIndication += 15;
				break;
			case ActiveGalaxy.Omega:
				bossWaveIndication += 15;
				break;
			case ActiveGalaxy.Frosty:
				bossWaveIndication += 10;
				break;
			default:
				break;
			}


			isBossFight = true;
			// onSoundStop is passed along with the intro clip, and it starts the looping boss
			// theme.
			SoundManager.Play (BossIntro,false,onSoundStop);
		}

		if (isBossFight) {
			if (activeGalaxy == ActiveGalaxy.MilkyWay) {
				StartCoroutine (UiManager (1.0f));
				StartCoroutine (ZerganoidLable ());
				// The boss is parented to SpawnParent, so the wave-clear check waits for it. No
				// queue is filled and doSpawn stays false here; play continues only through
				// BossDeath and NewGalaxy.
				GameObject tmpBoss = Instantiate (Boss [0], Spawners [3].transform.position, Quaternion.identity) as GameObject;
				tmpBoss.SetActive (true);
				tmpBoss.transform.parent = SpawnParent.transform;
			} else if (activeGalaxy == ActiveGalaxy.Mushroom) {
				StartCoroutine (UiManager (1.0f));
				StartCoroutine (JellyPodLable ());
				GameObject tmpBoss = Instantiate (Boss [1], Spawners [3].transform.position, Quaternion.identity) as GameObject;
				tmpBoss.SetActive (true);
				tmpBoss.transform.parent = SpawnParent.transform;
			} else if (activeGalaxy == ActiveGalaxy.Omega) {
				StartCoroutine (UiManager (1.0f));
				StartCoroutine (OmegaLable ());
				GameObject tmpBoss = Instantiate (Boss [2], Spawners [3].transform.position, Quaternion.identity) as GameObject;
				tmpBoss.SetActive (true);
				tmpBoss.transform.parent = SpawnParent.transform;
			} else if (activeGalaxy == ActiveGalaxy.Frosty) {
				StartCoroutine (UiManager (1.0f));
				StartCoroutine (FrostyLable ());
				GameObject tmpBoss = Instantiate (Boss [3], Spawners [3].transform.position, Quaternion.identity) as GameObject;
				FrostyBoss _tmpFrosty = tmpBoss.GetComponent<FrostyBoss> ();
				tmpBoss.SetActive (true);
				tmpBoss.transform.parent = SpawnParent.transform;
				// The laser is moved under SpawnParent as well, so it is counted by the same
				// child-count checks as the boss.
				_tmpFrosty.Lazer.transform.parent = SpawnParent.transform;
			}
		} else if (!isBossFight && bonus) {
			// Bonus round: it spawns 7, then 3, then 12 rocks under RockParent, about 7.75 seconds
			// of spawning in total. waveGo stays false throughout, so the clear check cannot fire
			// while RockParent is briefly empty between spawns.
			StartCoroutine (UiManager (1.0f));

			StartCoroutine (StartBonusRound ());
				List<GameObject> bonusRock_03 = new List<GameObject> ();
			List<GameObject> bonusRock_04 = new List<GameObject> ();
			List<GameObject> bonusRock_05 = new List<GameObject> ();

			if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
				bonusRock_03 = enemyPick (Enemies_03Rock, 3);
			}
			if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
				bonusRock_04 = enemyPick (Enemies_04Rocks, 7);
			}
			if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
				bonusRock_05 = enemyPick (Enemies_05Rocks, 12);
			}


			if (bonusRock_04.Count > -1) {
				for (int i = 0; i < bonusRock_04.Count;) {
					yield return new WaitForSeconds (0.25f);
					GameObject tmpEnemy = Instantiate (bonusRock_04 [i], Spawners [UnityEngine.Random.Range (0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
					tmpEnemy.transform.parent = RockParent.transform;
					tmpEnemy.SetActive (true);
					i += 1;
				}
			}
			if (bonusRock_03.Count > -1) {
				for (int i = 0; i < bonusRock_03.Count;) {
					yield return new WaitForSeconds (0.2f);
					GameObject tmpEnemy = Instantiate (bonusRock_03 [i], Spawners [UnityEngine.Random.Range (0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
					tmpEnemy.transform.parent = RockParent.transform;
					tmpEnemy.SetActive (true);
					i += 1;
				}
			}
			if (bonusRock_05.Count > -1) {
				for (int i = 0; i < bonusRock_05.Count;) {
					yield return new WaitForSeconds (0.45f);
					GameObject tmpEnemy = Instantiate (bonusRock_05 [i], Spawners [UnityEngine.Random.Range (0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
					tmpEnemy.transform.parent = RockParent.transform;
					tmpEnemy.SetActive (true);
					i += 1;
				}
			}

			bonusRock_03.Clear ();
			bonusRock_04.Clear ();
			bonusRock_05.Clear ();

			// After the rocks, it waits 7 seconds, drops a fuel pickup unless the character is
			// special, and rearms the wave flow. hadBonus blocks an immediate second bonus.
			yield return new WaitForSeconds (7.0f);
			if (!charMan.isSpecial) {
				GameObject tmpFuel = Instantiate (fuel, new Vector3 (UnityEngine.Random.Range (-2.4f, 2.4f), UnityEngine.Random.Range (-0.35f, 2.4f), 0), Quaternion.identity) as GameObject;
				tmpFuel.SetActive (true);
				charMan.bob.kills = 0;
			}

			waveGo = true;
			startWave = true;
			hadBonus = true;

			} else if (!isBossFight && !bonus) {
			//Wave Label
			StartCoroutine (StartWaveLable ());


				//The Monsters
				#region random enemies
				//IMPORTANT AMOUNTS!

				//Increase the active enemy count
				//minus the rock count to know how many normal enemies in each wave.

				charMan.bob.waves = waveCount;

				totalwaveMonsters = 0;
				TotalSpawnedEnemies = 0;
				List<GameObject> picked00 = new List<GameObject> ();

				List<GameObject> picked01 = new List<GameObject> ();

				List<GameObject> picked02nyan = new List<GameObject>();
				List<GameObject> picked02sucker = new List<GameObject>();
				List<GameObject> picked02trex = new List<GameObject>();

				List<GameObject> picked03Rocks = new List<GameObject>();
				List<GameObject> picked03puke = new List<GameObject>();

				List<GameObject> picked04alien = new List<GameObject>();
				List<GameObject> picked04Rocks = new List<GameObject> ();

				List<GameObject> picked05alien = new List<GameObject>();
				List<GameObject> picked05Rocks = new List<GameObject>();

				//Rarity Weight / 0.2f is 20% rare
				if (UnityEngine.Random.Range (0f, 1f) < rare_20 && waveCount > 2) {
					picked00 = enemyPick (Clooney, 1);
				}
				// This group is also skipped while the character has a shield.
				if (UnityEngine.Random.Range (0f, 1f) < rare_10 && waveCount > 2 && charMan.bob.shield < 1) {
					picked01 = enemyPick (Enemies_01, 1);
				}

				if (UnityEngine.Random.Range (0f, 1f) < rare_40 && waveCount > 3) {
					picked02nyan = enemyPick(Enemies_02Nyan, 1);
				}
				if (UnityEngine.Random.Range (0f, 1f) < rare_40 && waveCount > 5) {
					picked02sucker = enemyPick(Enemies_02Sucker, SuckPuke);
				}
				if (UnityEngine.Random.Range (0f, 1f) < rare_40 && waveCount > 6) {
					picked02trex = enemyPick(Enemies_02TRex, 1);
				}

				//Set the Rocks to a specific AMOUNT > 1f = always! 0.3f = 30% Chance.
				if (UnityEngine.Random.Range (0f, 1f) < rare_60) {
					picked03Rocks = enemyPick(Enemies_03Rock, 1);
				}
				if (UnityEngine.Random.Range (0f, 1f) < rare_60 && waveCount > 2) {
					picked03puke = enemyPick(Enemies_03Puke, SuckPuke);
				}

				// Main galaxy enemies, in a group of AliensCounter.
				if (UnityEngine.Random.Range (0f, 1f) < rare_80) {
					if (activeGalaxy == ActiveGalaxy.MilkyWay) {
						picked04alien = enemyPick (Enemies_04Alien, AliensCounter);
					} else if (activeGalaxy == ActiveGalaxy.Mushroom) {
						picked04alien = enemyPick (Enemies_04Jelly, AliensCounter);
					} else if (activeGalaxy == ActiveGalaxy.Omega) {
						picked04alien = enemyPick (Enemies_04OmegaDroid, AliensCounter);
					} else if (activeGalaxy == ActiveGalaxy.Frosty) {
						picked04alien = enemyPick (Enemies_04IceBlocks, AliensCounter);
					}
				}

				if (UnityEngine.Random.Range (0f, 1f) < rare_80) {
					picked04Rocks = enemyPick (Enemies_04Rocks, 2);
				}

				// Small galaxy enemies, in a group of SmallAlienCounter.
				if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
					if (activeGalaxy == ActiveGalaxy.MilkyWay) {
						picked05alien = enemyPick (Enemies_05Alien, SmallAlienCounter);
					} else if (activeGalaxy == ActiveGalaxy.Mushroom) {
						picked05alien = enemyPick (Enemies_05JellyNoShield, SmallAlienCounter);
					} else if (activeGalaxy == ActiveGalaxy.Omega) {
						picked05alien = enemyPick (Enemies_05OmegaRockets, SmallAlienCounter);
					} else if (activeGalaxy == ActiveGalaxy.Frosty) {
						picked05alien = enemyPick (Enemies_05Starman, SmallAlienCounter);
					}
				}

				if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
					picked05Rocks = enemyPick (Enemies_05Rocks, 2);
				}



				//Count the picked enemies; rocks are spawned right away
				if (picked01.Count > -1) {
					for (int i = 0; i <picked01.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked02nyan.Count > -1) {
					for (int i = 0; i <picked02nyan.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked02sucker.Count > -1) {
					for (int i = 0; i <picked02sucker.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked02trex.Count > -1) {
					for (int i = 0; i <picked02trex.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked03Rocks.Count > -1) {
					for (int i = 0; i < picked03Rocks.Count;) {
					yield return new WaitForSeconds (0.05f);
						GameObject tmpEnemy = Instantiate (picked03Rocks [i], Spawners [UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpEnemy.SetActive (true);
						i += 1;
					}
				}
				if (picked03puke.Count > -1) {
					for (int i = 0; i <picked03puke.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked04alien.Count > -1) {
					for (int i = 0; i <picked04alien.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked04Rocks.Count > -1) {
					for (int i = 0; i < picked04Rocks.Count;) {
						yield return new WaitForSeconds (0.05f);
						GameObject tmpEnemy = Instantiate (picked04Rocks [i], Spawners [UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpEnemy.SetActive (true);
						i += 1;
					}
				}
				if (picked05alien.Count > -1) {
					for (int i = 0; i <picked05alien.Count; i++) {
						totalwaveMonsters++;
					}
				}
				if (picked05Rocks.Count > -1) {
					for (int i = 0; i < picked05Rocks.Count;) {
						yield return new WaitForSeconds (0.05f);
						GameObject tmpEnemy = Instantiate (picked05Rocks [i], Spawners [UnityEngine.Random.Range(0, Spawners.Length)].transform.position, Quaternion.identity) as GameObject;
						tmpEnemy.SetActive (true);
						i += 1;
					}
				}
				#endregion
				List<GameObject> GapComplete01 = new List<GameObject> ();
				List<GameObject> GapComplete02 = new List<GameObject> ();

				//!!Make a spawn gap if you dont have enough enemies left. Spawn a smaller gap when 20 enemies should spawn, but only 15 are free to spawn.
				if (totalwaveMonsters < enemyCount) {
					int gap = (enemyCount - totalwaveMonsters) / 2;
					int plusEnemies = 0;
					if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
						if (activeGalaxy == ActiveGalaxy.MilkyWay) {
							GapComplete01 = enemyPick (Enemies_05Alien, gap);
						} else if (activeGalaxy == ActiveGalaxy.Mushroom) {
							GapComplete01 = enemyPick (Enemies_05JellyNoShield, gap);
						} else if (activeGalaxy == ActiveGalaxy.Omega) {
							GapComplete01 = enemyPick (Enemies_05OmegaRockets, gap);
						} else if (activeGalaxy == ActiveGalaxy.Frosty) {
							GapComplete01 = enemyPick (Enemies_05Starman, gap);
						}
						if (GapComplete01.Count > -1) {
							plusEnemies += GapComplete01.Count;
						}
					}
					if (UnityEngine.Random.Range (0f, 1f) < rare_100) {
						if (activeGalaxy == ActiveGalaxy.MilkyWay) {
							GapComplete02 = enemyPick (Enemies_04Alien, gap);
						} else if (activeGalaxy == ActiveGalaxy.Mushroom) {
							GapComplete02 = enemyPick (Enemies_04Jelly, gap);
						} else if (activeGalaxy == ActiveGalaxy.Omega) {
							GapComplete02 = enemyPick (Enemies_04OmegaDroid, gap);
						} else if (activeGalaxy == ActiveGalaxy.Frosty) {
							GapComplete02 = enemyPick (Enemies_04IceBlocks, gap);
						}
						if (GapComplete02.Count > -1) {
							plusEnemies += GapComplete02.Count;
						}
					}
					TotalSpawnedEnemies = totalwaveMonsters + plusEnemies;
				}

				// The order of concatenation does not matter, because the shuffle below reorders
				// the whole queue. Rocks are left out because they were already spawned.
				MainEnemyList = picked01.Concat (picked02nyan).Concat(picked02sucker).Concat(picked02trex).Concat(picked00).Concat (picked03puke).Concat(picked04alien).Concat(picked05alien).Concat(GapComplete01).Concat(GapComplete02).ToList();

				Shuffle (MainEnemyList,2);

				// Starts the drip-feed in Update and clears hadBonus, which allows a bonus roll on
				// the next clear.
				doSpawn = true;
				hadBonus = false;

							//TOTAL clear the variables
				GapComplete01.Clear();
				GapComplete02.Clear();
				picked01.Clear();
				picked02nyan.Clear();
				picked02sucker.Clear();
				picked02trex.Clear();
				picked03Rocks.Clear();
				picked03puke.Clear();
				picked04alien.Clear();
				picked04Rocks.Clear();
				picked05alien.Clear();
				picked05Rocks.Clear();
			}
	}

	#endregion

	/// <summary>
	/// Sets bonus only when a roll of at most rare_10 (0.05) comes up and the previous wave was not
	/// a bonus round; every other case sets it false.
	/// </summary>
	void BonusPicker(){
		float up = UnityEngine.Random.Range(0f,1f);
		if (up <=  rare_10) {
			if (!hadBonus) {
				bonus = true;
			} else {
				if (hadBonus) {
					bonus = false;
				}
			}
		} else if (up > rare_10) {
			bonus = false;
		}
	}
		
	/// <summary>
	/// Picks enemycount prefabs at random with replacement, so duplicates are expected. A count of
	/// zero or less returns an empty list. A positive count with an empty array throws, because
	/// index 0 does not exist.
	/// </summary>
	List<GameObject> enemyPick(GameObject[] enemies, int enemycount){
		
		List<GameObject> enemyList = new List<GameObject>();
		int amount = enemycount;
		//Pick a monster from the incoming Array
		for (int i = 0; i < amount; i++)
		{
			enemyList.Add(enemies[UnityEngine.Random.Range(0, enemies.Length)]);
		}

		return enemyList;
	}

	/// <summary>
	/// Each pass moves items one at a time from random positions into a temporary list, then
	/// appends them back, so the list ends up as a random permutation of the same items. Extra
	/// passes reshuffle that result.
	/// </summary>
	void Shuffle(List<GameObject> listToShuffle, int numberOfTimesToShuffle = 2)
	{
		List<GameObject> items = new List<GameObject>();

		//Shuffle it more times
		for (int n = 0; n < numberOfTimesToShuffle; n++)
		{
			//Shuffle by grabbing random items
			while (listToShuffle.Count > 0)
			{
				int randIndex = _rnd.Next(listToShuffle.Count);

				items.Add(listToShuffle[randIndex]);
				listToShuffle.RemoveAt(randIndex);
			}
			listToShuffle.AddRange(items);
			items.Clear();
		}
	}

	/// <summary>
	/// Loops the boss theme; it is handed to SoundManager.Play together with the boss intro clip.
	/// </summary>
	void onSoundStop()
	{
		SoundManager.Play(BossTheme,true);
	}
}
