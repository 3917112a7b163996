/*
 * Drives a homing enemy in a 2D scene. While the droid is outside the camera rectangle captured at
 * start, its animator and collider stay off. Otherwise it moves and turns toward the player
 * object, or toward a randomly chosen spawner position once the character manager reports the
 * player dead. Trigger collisions subtract damage from the hit counter in the EnemyProperties
 * instance. Update watches that counter to play the death animation and award kills, score and
 * mission progress once per droid. Short coroutines reset the hit-flash animator layer and end
 * freeze slowdowns and burns, and meteor or extra-life events zero the hits or destroy the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Droid : MonoBehaviour
{
    /// <summary>
    /// Replaced with a new instance in Start, so any Inspector value is overwritten; hits, speed
    /// and points used below all come from that instance.
    /// </summary>
    public EnemyProperties droid;
    public GameObject Bob;
    public CharacterManager charMan;
    public Animator anim;
    public GameObject bulletParticle;
	public GameObject bullet;
	public GameObject BulletPos;
	/// <summary>
	/// Defaults to 0, which is below the 0.4 threshold, so the attack animation is requested from
	/// the first frame until StopAttack sets this to 1 or PickAttack rolls again.
	/// </summary>
	float attackPick;
	public GameObject onFire;
	public Collider2D coll;
	public GameObject [] SpawnerPos;
	GameObject deathPos;
	public Vector3 cameraEndZone, cameraBeginZone;
	int initLife;
	bool startColl;
	bool missionCheck = true;

	void Start()
	{
		// Top-right screen corner in world units. The on-screen test mirrors its x for the left
		// edge instead of using cameraBeginZone.x.
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
        droid = new EnemyProperties(4, 1, 40, "Enemy",0.45f);
		
		// Remembered so Update can tell whether the droid has lost any hits since spawning.
		initLife = droid.hits;
		// Retreat target used after the player dies, chosen once per droid. An empty SpawnerPos
		// array makes this index throw.
		deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
	}

	void Update()
	{
		// A droid hit while still dormant off screen gets its collider and animator back and is
		// destroyed at the end of the frame. The rest of Update still runs this frame.
		if (!anim.enabled && droid.hits < initLife)
		{
			startColl = true;
			coll.enabled = true;
			anim.enabled = true;
			Destroy(gameObject);
		}

		// Until the droid first enters the camera rectangle it neither animates nor collides,
		// though the movement below still runs. Once it is inside, startColl latches and this
		// check stops running.
		if (!startColl)
		{
			if (gameObject.transform.localPosition.x < -cameraEndZone.x || gameObject.transform.localPosition.x > cameraEndZone.x ||
				 gameObject.transform.localPosition.y < cameraBeginZone.y || gameObject.transform.localPosition.y > cameraEndZone.y)
			{
				anim.enabled = false;
				coll.enabled = false;
			}
			else
			{
				coll.enabled = true;
				anim.enabled = true;
				startColl = true;
			}
		}

		// Any source that takes hits to zero or below starts the death animation and stops
		// movement. missionCheck keeps the rewards to one run, since hits stay below 1 on every
		// later frame.
		if (droid.hits < 1)
		{
			anim.SetBool("death", true);
			droid.speed = 0;

			if (missionCheck)
			{
				SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				
				// Outside a combo, the combo meter gains 10 and the score gains points. In a combo
				// the score and the stored "score" value gain twice the points, so a droid worth P
				// adds 2P.
				if (!charMan.isCombo)
				{
					charMan.bob.combo = charMan.bob.combo + 10;
					charMan.bob.score += droid.points;
					
					SIS.DBManager.IncrementPlayerData("score", droid.points);
				}
				else if (charMan.isCombo)
				{
						charMan.bob.score += droid.points * 2;
						
						SIS.DBManager.IncrementPlayerData("score", droid.points * 2);
				}
				charMan.Missions(null, 1, 0, 0, 0, null);
				onFrozen.SetActive(false);

                SIS.DBManager.IncrementPlayerData("enemykills",1);

				missionCheck = false;
			}
		}

		// While the player lives, the droid homes on Bob at droid.speed units per second and faces
		// it.
		if (!charMan.dead)
		{
			transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, droid.speed * Time.deltaTime);

			// x is -1 in both cases. Flipping y on the left side cancels the upside-down image the
			// z rotation below gives past 90 degrees. Equal x keeps the previous scale.
			if (transform.position.x < Bob.transform.position.x)
			{
                transform.localScale = new Vector3(-1, 1, 1);
			}
			
			else if (transform.position.x > Bob.transform.position.x)  
			{
				transform.localScale = new Vector3(-1, -1, 1);
			}

			Vector3 direction = Bob.transform.position - transform.position;		
			direction.Normalize();
			// Heading in degrees: a target straight above gives 90, one directly to the left gives
			// 180.
			float ang = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(0, 0, ang);

			if (attackPick < 0.4f)
			{
				// Restores normal speed only when not frozen, so a 0.3 freeze slowdown lasts until
				// OnFrozen ends.
				if (!isFrozen) droid.speed = 0.45f;
				anim.SetBool("attack", true);
			}
		}
		
		else if (charMan.dead)
		{
			// After the player dies, the droid heads for deathPos with the same steering, and the
			// attack flag is cleared instead of set.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position, droid.speed * Time.deltaTime);

			if (gameObject.transform.position.x < deathPos.transform.position.x)
			{
				gameObject.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			else if (gameObject.transform.position.x > deathPos.transform.position.x)
			{
				gameObject.transform.localScale = new Vector3(-1, -1, 1);
			}

			Vector3 direction = deathPos.transform.position - transform.position;		
			direction.Normalize();
			float ang = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(0, 0, ang);

			if (attackPick < 0.4f)
			{
				if (!isFrozen) droid.speed = 0.45f;
				anim.SetBool("attack", false);
			}
		}
	}
	
	/// <summary>
	/// Ends an attack: restores speed, clears the flag, and sets attackPick to 1 so no new attack
	/// is requested until the next roll.
	/// </summary>
	void StopAttack()
	{
		droid.speed = 0.45f;
		attackPick = 1;
		anim.SetBool("attack", false);
	}
	
	void PickAttack()
	{
		// Uniform roll in [0, 1], so roughly 40% of rolls start an attack in Update.
		attackPick = Random.Range(0.0f, 1f);
	} 

	void Shoot()
	{
		// The clone copies the droid's rotation, and DroidBullet moves along its local right axis,
		// so it flies along the droid's heading.
		var clone = Instantiate(bullet, BulletPos.transform.position, Quaternion.identity) as GameObject;
		clone.transform.eulerAngles = transform.eulerAngles;
		clone.SetActive(true);
	}
	
	/// <summary>
	/// Most tags subtract damage and light animator layer 1, which BulletAnim turns off 0.05 s
	/// later. Bullet, AlliBullet and Missle shots are destroyed here. Freeze and fireBlaster shots
	/// are destroyed only while charMan.isSpecial is false.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Bullet")
		{
			var otherDmg = other.gameObject.GetComponent<Bullets>();
			int dmg = otherDmg.sprayBullet.damage;
			droid.hits -= dmg;
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			SoundManager.PlaySFX("Enemie_hit");
			Destroy(other.gameObject);
		}

		else if (other.tag == "pierceBullet")
		{
			var otherDmg = other.gameObject.GetComponent<Bullets>();
			int dmg = otherDmg.sprayBullet.damage;
			droid.hits -= dmg;
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}

		else if (other.tag == "AlliBullet")
		{
			var otherDmg = other.gameObject.GetComponent<AlliBullet>();
			int dmg = otherDmg.alliBullet.damage;
			droid.hits -= dmg;
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}

		else if(other.tag == "MegaBullet")
		{
			// Sets hits to zero, which kills outright; the death and rewards then run in Update.
			droid.hits = 0;
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX("Enemie_hit");
		}		
		
		else if (other.tag == "Bob")
		{
			if (charMan.bob.shield > 0)
			{
			}
		}
		
		else if (other.tag == "Missle")
		{
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			var otherDmg = other.gameObject.GetComponent<MissleScript>();
			droid.hits -= otherDmg.missle.damage;
			// The missile's explosion is spawned at the missile's position before the missile is
			// destroyed.
			otherDmg.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
		}
		
		else if (other.tag == "missleExplosion")
		{
			var otherDmg = other.gameObject.GetComponent<Misslegun>();
			droid.hits -= otherDmg.missleExp.damage;
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		
		else if (other.tag == "freeze")
		{
			var otherDmg = other.gameObject.GetComponent<Bullets>();
			int dmg = otherDmg.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			droid.hits -= dmg;
			// Every freeze hit drops speed to 0.3, but only the first starts the 1.4 s OnFrozen
			// timer, so later hits during the freeze do not extend it.
			droid.speed = 0.3f;
			StartCoroutine(BulletAnim());
			if (!isFrozen)
			{
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			if (!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
		}		
		
		else if (other.tag == "fireBlaster")
		{
			var otherDmg = other.gameObject.GetComponent<Bullets>();
			int dmg = otherDmg.sprayBullet.damage;
			onFire.SetActive(true);
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");droid.hits -= dmg;
			StartCoroutine(BulletAnim());
			// Each fireBlaster hit starts its own OnFire coroutine, so overlapping hits stack burn
			// ticks.
			StartCoroutine(OnFire());

			if (!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
		}
		
		else if (other.tag == "mineExplosion")
		{
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");droid.hits -= 5;
			StartCoroutine(BulletAnim());
		}

		else if (other.tag == "Bomb")
		{
			droid.hits -= 4;
			SoundManager.PlaySFX("Enemie_hit");
		}
		
		else if (other.tag == "MeteorShower")
		{
			droid.hits = 0;
		}
	}
	
	/// <summary>
	/// Gate for OnTriggerStay2D: a SmallMegaBullet overlap removes one hit per 0.5 s, so about 2 s
	/// of contact costs about 4 hits.
	/// </summary>
	bool damage = true;
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "SmallMegaBullet" && damage)
		{
			droid.hits--;
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(StepKill());
			damage = false;
		}
	}
	
	IEnumerator StepKill()
	{
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}
	
	bool isFrozen;
	public GameObject onFrozen;
    /// <summary>
    /// Ends a freeze after 1.4 s by clearing the flag, hiding the frozen effect and restoring
    /// normal speed.
    /// </summary>
    IEnumerator OnFrozen()
	{
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		droid.speed = 0.45f;
	}

	/// <summary>
	/// Deals one burn tick of one hit after 0.3 s, then hides the fire effect 1 s later.
	/// </summary>
	IEnumerator OnFire()
	{
		for (int i = 0; i < 1; i++)
		{
			yield return new WaitForSeconds(0.3f);
			droid.hits--;
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());
		}
		yield return new WaitForSeconds(1f);
		onFire.SetActive(false);
	}

	/// <summary>
	/// Each hit starts its own copy, and each copy turns the flash layer off 0.05 s later.
	/// </summary>
	public IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1, 0);
	}

	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab, ScoreGold;
	/// <summary>
	/// Spawns a floating score label under the HUD root that follows the droid. Normal kills use
	/// the white prefab with points; combo kills use the gold prefab with doubled points, matching
	/// Update's award. If the HUD root is missing, only this component is destroyed, not the
	/// GameObject.
	/// </summary>
	void Points()
	{
		if (!charMan.isCombo)
		{
			if (HUDRoot.go == null)
			{
				Destroy(this);
				return;
			}
			GameObject go = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
			// Kept so Death can remove the label together with the droid.
			tmpHudChild = go;

			mText = go.GetComponentInChildren<HUDText>();
			go.AddComponent<UIFollowTarget>().target = transform;
			mText.Add(droid.points, Color.white, 2f);
		}

		else if (charMan.isCombo)
		{
			if (HUDRoot.go == null)
			{
				Destroy(this);
				return;
			}
			GameObject go = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = go;

			mText = go.GetComponentInChildren<HUDText>();
			go.AddComponent<UIFollowTarget>().target = transform;
			int points = droid.points * 2;
			mText.Add(points, Color.white, 2f);
		}
	}

	public GameObject Particles_Death;
	void ParticlesDeath()
	{
		var clone = Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
		clone.SetActive(true);
	}

	void Death()
	{
		Destroy(tmpHudChild);
		Destroy(gameObject);	
	}

	public int GetHits()
	{
		return droid.hits;
	}
	
	int lifeTime;
	bool inReverse;
	bool Reversed;
	bool isRevenge;
	bool trigger;
	List<Vector2> lifePos = new List<Vector2>();
	
	/// <summary>
	/// After 4 s, clears Reversed and stops any Reverse coroutine that was started by its name
	/// string.
	/// </summary>
	IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4);
		Reversed = false;
		StopCoroutine("Reverse");
	}
	
	bool isAlive = true;
	IEnumerator RecorderCounter()
	{
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}
	
	/// <summary>
	/// Every 0.05 s, moves to lifePos[lifeTime] and decrements lifeTime, for lifePos.Count steps.
	/// lifeTime must start at Count - 1 to stay in range.
	/// </summary>
	IEnumerator Reverse()
	{
		for (int i = 0; i < lifePos.Count; i++)
		{
			yield return new WaitForSeconds(0.05f);
			gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}
	
	/// <summary>
	/// One second after a meteor event, an animated droid has its hits set to zero so Update awards
	/// the kill. A dormant one is destroyed with its hits untouched, so no kill is awarded.
	/// </summary>
	IEnumerator MeteorDest()
	{
		yield return new WaitForSeconds(1);
		if (anim.enabled)
		{
			droid.hits = 0;
		}
		
		else
		{
			Destroy(gameObject);
		}
	}
	
	void StartMeteor()
	{
		StartCoroutine("MeteorDest");
	}
	
	void OnEnable()
	{
		// Paired with OnDisable so a disabled or destroyed droid stops receiving the static
		// events.
		MeteorButton.onMeteor += StartMeteor;
		CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
	}
	
	void OnDisable()
	{
		MeteorButton.onMeteor -= StartMeteor;
		CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
	}
	
	/// <summary>
	/// Same split as MeteorDest but immediate: visible droids die through the hit counter, while
	/// dormant ones are simply removed.
	/// </summary>
	void HandleonExtraLifeGet()
	{
		if (anim.enabled)
		{
			droid.hits = 0;
		}
		
		else
		{
			Destroy(gameObject);
		}
	}
	
	void GoBack()
	{
		// trigger latches, so only the first call starts the 4 s StopReverse timer.
		if (trigger)
		{
			return;
		}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}
	
	void RevengeFX()
	{
		isRevenge = true;
	}
}
