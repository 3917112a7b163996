/*
 * Drives a boss enemy through its whole fight: an entrance slide, a loop of randomly chosen
 * attacks, damage taken from many projectile tags, and a one-time reward and cleanup when its hits
 * reach zero. Update runs the movement phases and death checks each frame. PickAttack and
 * AttackMessageSender set animator bools and start AttackTimer, which after a delay resets the
 * animator and picks again, so the attack loop keeps itself going. Shoot, ShootRockets,
 * SpawnDroids, SpawnEnemies, Points, WhiteSheet, FinishWave and Death take no arguments and are
 * not called from within this class. Anything the boss spawns is parented under BossBirthParent so
 * its death can clear it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class Boss : MonoBehaviour {
	/// <summary>
	/// Raised once when the boss dies, inside the missionCheck block of Update.
	/// </summary>
	public delegate void OnPowerStop ();
	public static event OnPowerStop onPowerStop;
	//Main
	public GameObject Bob;
	public bool attacking;
	public EnemyProperties vickingBoss;
	public CharacterManager charMan;
	public Animator anim;
	public GameObject bulletParticle;
	public GameObject headExplosion;
	public SpawnerManager spawnerManager;
	public AudioClip MainTheme;
	//Attack Spot
	public GameObject[] Rockets;
	public GameObject Lazer;
	public GameObject droid;
    public GameObject[] spawnPosLeft;
    public GameObject[] spawnPosRight;
    public GameObject BulletPos;
	public bool inAttack;
    public GameObject fuel;
	/// <summary>
	/// True during the entrance slide; Update clears it once the boss reaches its starting x and
	/// the first attack is picked.
	/// </summary>
	bool start = true;
	/// <summary>
	/// Passed to spawnerManager.BossDeath when the wave finishes.
	/// </summary>
	int id = 3;
	/// <summary>
	/// Guards the death rewards in Update so they run on only one frame, even though hits stays
	/// below 1 afterwards.
	/// </summary>
	bool missionCheck = true;
	bool flipAttack;
	bool flip;
	/// <summary>
	/// Threshold for fuel drops: each time hits falls 100 below it, one fuel spawns and the
	/// threshold drops by 100.
	/// </summary>
	int tmpBosslife;
	public GameObject BossFx;
	//Progress Bar
	public EnemyBar enemyBar;
	public UIProgressBar mainBar;
	UISpriteAnimation barBlink;
	/// <summary>
	/// A quarter of the starting life, by integer math. For example, 301 gives 301*25/100 =
	/// 7525/100 = 75.
	/// </summary>
	int blinkProcentage;
	int startLife;
	bool hasAttack = true;
	/// <summary>
	/// Last attack index chosen. Starting at -1 lets the first pick be any of 0..4.
	/// </summary>
	int tmpAttack = -1;
	bool choosePos = true;
	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
	public Transform[] spawners;
	public GameObject[] smallEnemies;
	public GameObject BossBirthParent;
	bool blinking;
	float randPos;
	/// <summary>
	/// These flags are read and written only by AttackMessageSender_, which lets each attack run
	/// once before a repeat resets the others.
	/// </summary>
	bool hasIdle;
	bool hasShoot;
	bool hasGunSwitch;
	bool hasDroids;
	bool hasFlip;
	bool dogAttack;
	//Points
	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
    public GameObject ScoreGold;
	void Start () {
		// World-space corners of the camera view: screen top-right and screen bottom-left. Later
		// movement targets and the random Y range are built from them.
		cameraEndZone = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0.0f));
		cameraBeginZone = Camera.main.ScreenToWorldPoint (Vector3.zero);
		vickingBoss = new EnemyProperties (300, 1, 3000, "omega", 0.9f);
		tmpBosslife = vickingBoss.hits;
		barBlink = enemyBar.omegaMainAnim;
		mainBar = enemyBar.mainEnemyBar_Omega;
		mainBar.gameObject.SetActive (true);
		startLife = vickingBoss.hits;
		blinkProcentage = startLife * 25 / 100;
		SoundManager.PlaySFX("hunter_cry", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);

	}
	void Update () {
		// Refreshed every frame so the bar tracks damage from any source, including the timed
		// meteor and extra-life hits.
		mainBar.value = (float)vickingBoss.hits / (float)startLife;
		// The blinking flag makes sure the blink animation is switched on only once.
		if (vickingBoss.hits < blinkProcentage && !blinking) {
			barBlink.enabled = true;
			blinking = true;
		}
		if (vickingBoss.hits < 1) {
			anim.SetBool ("death", true);
			vickingBoss.speed = 0.0f;
			if (missionCheck) {
				BossFx.SetActive (true);
				// Without a combo, the kill adds 100 combo and the base points. With a combo, it
				// adds double points and no combo.
				if (!charMan.isCombo) {
					SoundManager.PlaySFX ("BOSS_die(phase1)", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
					charMan.bob.combo += 100f;
					charMan.bob.score += vickingBoss.points;
					SIS.DBManager.IncrementPlayerData ("score", vickingBoss.points);
				} else if (charMan.isCombo) {
					charMan.bob.score += vickingBoss.points * 2;
					SIS.DBManager.IncrementPlayerData ("score", vickingBoss.points * 2);
				}
				PlayGameServices.unlockAchievement ("ACHIEVEMENT_ID_PLACEHOLDER", true);
				charMan.Missions (null, 0, 0, 0, 0, vickingBoss.type);
				SIS.DBManager.IncrementPlayerData ("omega", 1);
				SimpleJSON.JSONNode tmpP = SIS.DBManager.GetPlayerData ("omega");
				// Exactly equal to 2, so the item unlocks on the second recorded kill only, not on
				// later ones.
				if (tmpP.AsInt == 2) {
					UnlockItems.unlockItems.ItemUnlocked (7);
				}
				// Unity's Destroy is deferred to the end of the frame, so the child count and
				// indices stay stable while this loop walks them. This clears leftover rockets,
				// droids and small enemies.
				if (BossBirthParent.transform.childCount > 0) {
					for (int i = 0; i < BossBirthParent.transform.childCount; i++) {
						Destroy (BossBirthParent.transform.GetChild (i).gameObject);
					}
				}

				barBlink.enabled = false;
				onPowerStop ();
				missionCheck = false;
            }
		}
		// The side-switch attack moves the boss horizontally to the opposite edge at a fixed
		// speed. On arrival it starts AttackTimer with zero delay, because case 4 of
		// AttackMessageSender schedules no timer itself.
		if (flipAttack) {
		if (flip) {
			// The target is 0.70 from the edge but the loop stops at 0.71. MoveTowards lands
			// exactly on the target, which is already past the test, so the else branch is reached
			// on the arrival frame.
			if (transform.position.x < (cameraEndZone.x - 0.71f)) {
				transform.position = Vector2.MoveTowards (transform.position, new Vector3 (cameraEndZone.x - 0.70f, 1.0f,0), 1.8f * Time.deltaTime);
			} else {
				StartCoroutine (AttackTimer (0.0f));
				flipAttack = false;
			}
		} else if(!flip) {
			if (transform.position.x > (cameraBeginZone.x + 0.71f)) {
				transform.position = Vector2.MoveTowards (transform.position, new Vector3 (cameraBeginZone.x + 0.70f, 1.0f,0), 1.8f * Time.deltaTime);
			} else {
				StartCoroutine (AttackTimer (0.0f));
				flipAttack = false;
				}
			}
		}
	    if (start) {
			// The entrance works the same way: the target is at 1.7 from the right edge and the
			// test is at 1.69, so reaching the target ends the slide and starts the attack loop.
			if (transform.position.x > (cameraEndZone.x - 1.69f)) {
				transform.position = Vector2.MoveTowards (transform.position, new Vector3 (cameraEndZone.x - 1.7f, 1.0f,0), vickingBoss.speed * Time.deltaTime);
			} else {
				PickAttack ();
				start = false;
				attacking = true;
			}
		}
		// Only one fuel spawns per frame. For example, with the threshold at 300 and hits falling
		// to 150 in one hit, one fuel spawns and the threshold becomes 200. No second one spawns
		// until hits reaches 100.
		if(vickingBoss.hits <= tmpBosslife - 100){
			GameObject tmpFuel = (GameObject)Instantiate(fuel,new Vector3(Random.Range (-2.5f, 0.0f),Random.Range (-0.3f,2.4f),0),Quaternion.identity);
			tmpFuel.SetActive (true);
			tmpBosslife -= 100;
		}
		// While attacking, the boss drifts vertically toward randPos and keeps facing Bob. Case 3
		// clears attacking, so during a spawn it holds still and keeps its last rotation.
		if (attacking) {
			if (!flipAttack) {
				if (choosePos) {
					// A new height is chosen within the view, 0.5 from the top and bottom,
					// whenever an attack or AttackTimer sets choosePos.
					randPos = Random.Range (cameraBeginZone.y + 0.5f, cameraEndZone.y - 0.5f);
					choosePos = false;
				}
				transform.position = Vector3.MoveTowards (transform.position, new Vector2 (transform.position.x, randPos),vickingBoss.speed * Time.deltaTime );
			}
			// Y is mirrored when Bob is to the left. The rotation below then sits near 180
			// degrees, and the mirror keeps the sprite from being drawn upside down.
			if (transform.position.x < Bob.transform.position.x) {
				transform.localScale = new Vector3 (-1, 1, 1);
			}else if (transform.position.x > Bob.transform.position.x){
				transform.localScale = new Vector3 (-1, -1, 1);
			}
			Vector3 diff = Bob.transform.position - transform.position;
			diff.Normalize ();
			// The boss faces along the vector to Bob.
			float angle = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler (0, 0, angle);
		}
	}
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so this yields 0..4. It calls itself again
	/// until the result differs from the last attack, so the same attack never runs twice in a row.
	/// </summary>
	void PickAttack () {
		int rand = Random.Range (0, 5);
		if (tmpAttack == rand) {
			PickAttack ();
		} else if (tmpAttack != rand) {
			AttackMessageSender (rand);
		}
	}
	/// <summary>
	/// Each case sets the animator bools for one attack and records it in tmpAttack. Cases 0 to 3
	/// start AttackTimer with the attack's duration. Case 4 relies on Update to start the timer
	/// when the flip ends.
	/// </summary>
	void AttackMessageSender (int attack) {
		switch (attack) {
		case 0:
			anim.SetBool ("SwitchToGun", false);
			anim.SetBool ("idle", true);
			anim.SetBool ("Shoot", false);
			anim.SetBool ("Spawn", false);
            attacking = true;
			choosePos = true;
			randPos = Random.Range (-1.0f, 1.0f);
			StartCoroutine (AttackTimer (3.0f));
			tmpAttack = attack;
			break;
		case 1:
			anim.SetBool ("SwitchToGun", false);
			anim.SetBool ("Shoot", true);
			attacking = true;
			choosePos = true;
			StartCoroutine (AttackTimer (4.0f));
			tmpAttack = attack;
			break;
		case 2:
			SoundManager.PlaySFX ("HUNTER_switchgun1", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			anim.SetBool ("idle", false);
			anim.SetBool ("SwitchToGun", false);
			anim.SetBool ("SwitchToRocket", true);
			anim.SetBool ("ShootRockets", true);
			attacking = true;
			choosePos = true;
			StartCoroutine (AttackTimer (3.0f));
			tmpAttack = attack;
			break;
		case 3:
			anim.SetBool ("SwitchToGun", false);
			anim.SetBool ("Spawn", true);
			attacking = false;
			StartCoroutine (AttackTimer (3.0f));
			tmpAttack = attack;
			break;
		case 4:
			SoundManager.PlaySFX ("HUNTER_changesides", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			// The boss heads toward the side it is not on. At x exactly 0 neither test matches,
			// and flip keeps its previous value.
			flipAttack = true;
			if (transform.position.x < 0) {
				flip = true;
			}
			if (transform.position.x > 0) {
				flip = false;
			}
            tmpAttack = attack;
            break;
		}
		}
	/// <summary>
	/// Ends the entrance phase after 5 seconds. Nothing in this class starts it.
	/// </summary>
	IEnumerator StartMove(){
		yield return new WaitForSeconds (5.0f);
		start = false;
	}
	/// <summary>
	/// A variant of AttackMessageSender. An attack runs only if its own flag is clear. Picking it
	/// again while the flag is set clears the other flags and starts ReAttack instead, which only
	/// resets hasAttack and inAttack after half a second.
	/// </summary>
	void AttackMessageSender_ (int attack) {
		switch (attack) {
		case 0:
			if (hasIdle) {
				hasShoot = false;
				hasGunSwitch = false;
				hasDroids = false;
				hasFlip = false;
				StartCoroutine (ReAttack ());
			}else if(!hasIdle){
				anim.SetBool ("SwitchToGun", false);
				anim.SetBool ("idle", true);
				anim.SetBool ("Shoot", false);
				anim.SetBool ("Spawn", false);
				attacking = true;
				choosePos = true;
				randPos = Random.Range (-1.0f, 1.0f);
				StartCoroutine (AttackTimer (3.0f));
				hasIdle = true;
            }
			break;
		case 1:
			if (hasShoot) {
				hasIdle = false;
				hasGunSwitch = false;
				hasDroids = false;
				hasFlip = false;
				StartCoroutine (ReAttack ());
			}else if(!hasShoot){
				anim.SetBool ("SwitchToGun", false);
				anim.SetBool ("Shoot", true);
				attacking = true;
				choosePos = true;
				StartCoroutine (AttackTimer (4.0f));
				hasShoot = true;
            }
			break;
		case 2:
			if (hasGunSwitch) {
				hasIdle = false;
				hasShoot = false;
				hasDroids = false;
				hasFlip = false;
				StartCoroutine (ReAttack ());
			}else if(!hasGunSwitch){
				SoundManager.PlaySFX ("HUNTER_switchgun1", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
				anim.SetBool ("idle", false);
				anim.SetBool ("SwitchToGun", false);
				anim.SetBool ("SwitchToRocket", true);
				anim.SetBool ("ShootRockets", true);
				attacking = true;
				choosePos = true;
				StartCoroutine (AttackTimer (3.0f));
				hasGunSwitch = true;
				}
			break;
		case 3:
			if (hasDroids) {
				hasIdle = false;
				hasShoot = false;
				hasGunSwitch = false;
				hasFlip = false;
				StartCoroutine (ReAttack ());
			}else if(!hasDroids){
				anim.SetBool ("SwitchToGun", false);
				anim.SetBool ("Spawn", true);
				attacking = false;
				StartCoroutine (AttackTimer (3.0f));
				hasDroids = true;
			}
			break;
		case 4:
			SoundManager.PlaySFX ("HUNTER_changesides", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			if(hasFlip){
				hasIdle = false;
				hasShoot = false;
				hasGunSwitch = false;
				hasDroids = false;	
				StartCoroutine (ReAttack ());
			}else if(!hasFlip){
				flipAttack = true;
				if (transform.position.x < 0) {
					flip = true;
				}
				if (transform.position.x > 0) {
					flip = false;
				}
				hasFlip = true;
			}
			break;
		}
	}
	/// <summary>
	/// Spawns one random small enemy at each spawner transform and parents it under BossBirthParent
	/// so the death cleanup removes it.
	/// </summary>
	void SpawnEnemies () {
		for (int i=0; i<spawners.Length; i++) {
			GameObject tmpEnemy = (GameObject)Instantiate(smallEnemies[Random.Range (0, smallEnemies.Length)],spawners[i].position,Quaternion.identity);
			tmpEnemy.SetActive (true);
			tmpEnemy.transform.parent = BossBirthParent.transform;
		}
	}
	IEnumerator ReAttack () {
		yield return new WaitForSeconds(0.5f);
		hasAttack = true;
		inAttack = false;
	}
	/// <summary>
	/// Fires after the current attack's duration. It returns the animator to idle with the gun out
	/// and picks the next attack, which keeps the loop running until the object is destroyed.
	/// </summary>
	IEnumerator AttackTimer(float time) {
		yield return new WaitForSeconds(time);
		flipAttack = false;
		choosePos = true;
		anim.SetBool ("ShootRockets", false);
		anim.SetBool ("Spawn", false);
		anim.SetBool ("idle", true);
		anim.SetBool ("Shoot", false);
		anim.SetBool ("SwitchToRocket", false);
		anim.SetBool ("SwitchToGun", true);
		PickAttack ();
	}
	/// <summary>
	/// Droids appear on the boss's own side of the screen, using the left or right spawn points. At
	/// x exactly 0, no droid is spawned.
	/// </summary>
	void SpawnDroids () {
		if (transform.position.x < 0) {
			GameObject tmpDroid = (GameObject)Instantiate (droid,spawnPosLeft[Random.Range (0, spawnPosLeft.Length)].transform.position, Quaternion.identity);
			tmpDroid.SetActive (true);
			tmpDroid.transform.parent = BossBirthParent.transform;
            SoundManager.PlaySFX ("HUNTER_calldroids", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
        }
		else if (transform.position.x > 0) {
			GameObject tmpDroid = (GameObject)Instantiate (droid,spawnPosRight[Random.Range (0, spawnPosRight.Length)].transform.position, Quaternion.identity);
			tmpDroid.SetActive (true);
			tmpDroid.transform.parent = BossBirthParent.transform;
            SoundManager.PlaySFX ("HUNTER_calldroids", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
        }
		}
	void Shoot () {
		GameObject tmpGame = (GameObject)Instantiate (Lazer, BulletPos.transform.position, Quaternion.identity);
		// The laser copies the boss's rotation, so it travels along the line the boss faces toward
		// Bob.
		tmpGame.transform.eulerAngles = transform.eulerAngles;
		tmpGame.SetActive (true);
        SoundManager.PlaySFX ("HUNTER_shootlaser1", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
    }
	void ShootRockets () {
		// Picks one rocket prefab at random and parents it under BossBirthParent so the death
		// cleanup removes it.
		GameObject tmpGame = (GameObject)Instantiate (Rockets [Random.Range (0, Rockets.Length)], BulletPos.transform.position, Quaternion.identity);
        tmpGame.SetActive (true);
		tmpGame.transform.parent = BossBirthParent.transform;
        SoundManager.PlaySFX ("HUNTER_bazooka", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
    }
	/// <summary>
	/// Damage is chosen by the collider's tag. Most hits set animator layer 1 to full weight, and
	/// BulletAnim turns it off 0.05 seconds later as a hit flash.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Bullet") {
			Bullets tmpGame = other.gameObject.GetComponent<Bullets> ();
			int dmg = tmpGame.sprayBullet.damage;
			vickingBoss.hits -= dmg;
			anim.SetLayerWeight (1, 1.0f);
			StartCoroutine (BulletAnim ());
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
            Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy (other.gameObject);
		}
		// Unlike Bullet, a pierceBullet is not destroyed, so it can keep flying and hit other
		// targets.
		if (other.tag == "pierceBullet") {
			Bullets tmpGame = (Bullets)other.gameObject.GetComponent (typeof(Bullets));
			int dmg = tmpGame.sprayBullet.damage;
			vickingBoss.hits -= dmg;
			anim.SetLayerWeight (1, 1.0f);
			StartCoroutine (BulletAnim ());
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
            Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}
		if (other.tag == "AlliBullet") {
			AlliBullet tmpGame = other.gameObject.GetComponent<AlliBullet> ();
			int dmg = tmpGame.alliBullet.damage;
			vickingBoss.hits -= dmg;
			anim.SetLayerWeight (1, 1.0f);
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			StartCoroutine (BulletAnim ());
            Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy (other.gameObject);
		}
		// MegaBullet deals a fixed 10 at most once every 5 seconds. dogAttack blocks repeats until
		// DogReset clears it.
		if (other.tag == "MegaBullet") {
			if (!dogAttack) {
				vickingBoss.hits -= 10;
				anim.SetLayerWeight (1, 1.0f);
				StartCoroutine (BulletAnim ());
				SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
				StartCoroutine (DogReset ());
				dogAttack = true;
			}
		}
		if (other.tag == "Bob") {
			if (charMan.bob.shield > 0) {
			}
		}
		if (other.tag == "Missle") {
			anim.SetLayerWeight (1, 1.0f);
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			StartCoroutine (BulletAnim ());
			MissleScript tmpMis = other.gameObject.GetComponent<MissleScript>();
			vickingBoss.hits -= tmpMis.missle.damage;
			// The missile's explosion is triggered before the missile object is destroyed.
			tmpMis.Explosion (other.gameObject.transform);
			Destroy (other.gameObject);
		}
		if (other.tag == "missleExplosion") {
			Misslegun tmpMis = other.gameObject.GetComponent<Misslegun>();
			vickingBoss.hits -= tmpMis.missleExp.damage;
			anim.SetLayerWeight (1, 1.0f);
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			StartCoroutine (BulletAnim ());
		}
		if (other.tag == "fireBlaster") {
			Bullets tmpGame = (Bullets)other.gameObject.GetComponent (typeof(Bullets));
			int dmg = tmpGame.sprayBullet.damage;
			anim.SetLayerWeight (1, 1.0f);
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			vickingBoss.hits -= dmg;
			StartCoroutine (BulletAnim ());
			// Fire and freeze shots are destroyed on hit unless the character is in its special
			// state, in which case they continue.
			if (!charMan.isSpecial) {
				Destroy (other.gameObject);
			}
		}
		if (other.tag == "freeze") {
			Bullets tmpGame = (Bullets)other.gameObject.GetComponent (typeof(Bullets));
			int dmg = tmpGame.sprayBullet.damage;
			anim.SetLayerWeight (1, 1.0f);
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			vickingBoss.hits -= dmg;
			StartCoroutine (BulletAnim ());
			if (!charMan.isSpecial) {
				Destroy (other.gameObject);
			}
		}
		if (other.tag == "mineExplosion") {
			anim.SetLayerWeight (1, 1.0f);
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			vickingBoss.hits -= 1;
			StartCoroutine (BulletAnim ());
		}
		// Bomb hits deal damage and play the hit sound without the flash.
		if (other.tag == "Bomb") {
			vickingBoss.hits -= 4;
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
		}
		if (other.tag == "MeteorShower") {
			vickingBoss.hits -= 10;
			SoundManager.PlaySFX ("Enemie_hit", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
			anim.SetLayerWeight (1, 1.0f);
			StartCoroutine (BulletAnim ());
		}
	}
	IEnumerator BulletAnim () {
		yield return new WaitForSeconds (0.05f);
		anim.SetLayerWeight (1, 0.0f);
	}
	IEnumerator DogReset () {
		yield return new WaitForSeconds (5.0f);
		dogAttack = false;
		}
	void WhiteSheet () {
		HOTween.PlayForward ("WhiteSheet");
		headExplosion.SetActive (true);
	}
	void BossFxDis () {
		BossFx.SetActive (false);
	}
	void FinishWave () {
		spawnerManager.BossDeath (id);
	}
	/// <summary>
	/// Shows the kill score above the boss, doubled when in combo and using the gold prefab. If
	/// HUDRoot.go is missing, Destroy(this) removes only this component, not the GameObject, and no
	/// score is shown.
	/// </summary>
	void Points () {
		if (!charMan.isCombo) {		
			if (HUDRoot.go == null) {
				Destroy (this);
				return;
			}
			GameObject SI = NGUITools.AddChild (HUDRoot.go, ScorePrefab);
			tmpHudChild = SI;
			mText = (HUDText)SI.GetComponentInChildren (typeof(HUDText));
			// UIFollowTarget keeps the score popup over the boss. tmpHudChild keeps a reference so
			// Death can remove the popup.
			SI.AddComponent<UIFollowTarget> ().target = transform;
			mText.Add (vickingBoss.points, Color.white, 2.0f);
		} else if (charMan.isCombo) {		
			if (HUDRoot.go == null) {
				Destroy (this);
				return;
			}
			GameObject SI = NGUITools.AddChild (HUDRoot.go, ScoreGold);
			tmpHudChild = SI;
			mText = (HUDText)SI.GetComponentInChildren (typeof(HUDText));
			SI.AddComponent<UIFollowTarget> ().target = transform;
			int tmpPoints = vickingBoss.points * 2;
			mText.Add (tmpPoints, Color.white, 2.0f);
		}
	}
	/// <summary>
	/// Final teardown: removes the score popup, plays the second death sound, stops the music,
	/// hides the effects and the boss bar, and destroys the boss object.
	/// </summary>
	void Death () {
		Destroy (tmpHudChild);
		SoundManager.PlaySFX ("BOSS_die(phase2)", false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck);
		SoundManager.StopMusic ();
		BossFxDis ();
		mainBar.gameObject.SetActive (false);
		Destroy (gameObject);
	}
	IEnumerator MeteorDest () {
		yield return new WaitForSeconds (1.0f);
		vickingBoss.hits -= 15;
	}
	void StartMeteor () {
		// Started by name, so StopCoroutine("MeteorDest") could cancel the pending 15 damage
		// during its 1 second delay.
		StartCoroutine ("MeteorDest");
	}
	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps the static events from calling a
	/// disabled or destroyed boss.
	/// </summary>
	void OnEnable () {
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}
	void OnDisable () {
		CharacterManager.onExtraLifeGet -=ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}
	/// <summary>
	/// Each extra life the character receives costs the boss 15 hits.
	/// </summary>
	void ExtraDestroy () {
		vickingBoss.hits -= 15;
	}
}
