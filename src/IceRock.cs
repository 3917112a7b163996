/*
 * Runs an enemy rock that chases the player object Bob, takes damage from many weapon tags, and on
 * death awards kills and score once before bursting into the iceCharts shards. Start reads the
 * camera bounds, builds its EnemyProperties and picks one spawner as a retreat point. Each Update
 * gates the animator and collider until the rock first enters the view, checks for death, then
 * steers toward Bob or, once the player is dead, toward that spawner. Hit flashes use animator
 * layer 1, which BulletAnim resets 0.05 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;

public class IceRock : MonoBehaviour {

	public EnemyProperties	iceRock;
	public GameObject		Bob;
	public CharacterManager	charMan;
	public Animator			anim;

	public GameObject 		bulletParticle;
	public GameObject		onFire;
	public GameObject 		onFrozen;
	public GameObject[]		iceCharts;
	public Collider2D 		coll;
	public GameObject[] 	SpawnerPos;
	GameObject deathPos;

	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
	private int initLife;

	bool startColl;
	bool isFrozen;
	
	HUDText mText;
	private GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;
	bool missionCheck = true;

	bool damage = true;

	int lifeTime;
	List<Vector2> lifePos = new List<Vector2>();
	bool inReverse;
	bool Reversed;
	bool isAlive = true;
	bool isRevenge;
	bool trigger;
	// Use this for initialization
	void Start () {
		// Screen corners converted to world space give the right/top edge (cameraEndZone) and
		// bottom/left edge (cameraBeginZone) used by the on-screen test.
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
		iceRock = new EnemyProperties (4, 1, 30, "frosty", 0.5f);
		initLife = iceRock.hits;
		// The spawner chosen here stays the retreat target for the object's whole life.
		deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
	}
	
	// Update is called once per frame
	void Update () {
		// A rock damaged while still hidden, with its animator off, is destroyed instead of
		// playing the death animation; Destroy takes effect at the end of the frame.
		if ( anim.enabled == false && iceRock.hits < initLife)
		{
			startColl = true;
			coll.enabled = true;
			anim.enabled = true;
			Destroy (gameObject);
		}
		if (!startColl) {
			// The left bound is the negated right edge rather than cameraBeginZone.x; once the
			// rock is inside, startColl latches and this gating never runs again.
			if (gameObject.transform.localPosition.x < -cameraEndZone.x ||gameObject.transform.localPosition.x > cameraEndZone.x ||gameObject.transform.localPosition.y < cameraBeginZone.y ||gameObject.transform.localPosition.y > cameraEndZone.y)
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
		// This check repeats every frame while hits are below 1, so missionCheck limits the kill,
		// mission and score rewards to the first such frame.
		if (iceRock.hits < 1)
		{
			anim.SetBool("death",true);
			// Zero speed holds the rock in place while the death animation plays.
			iceRock.speed = 0;
			if (missionCheck == true)
			{
				SoundManager.PlaySFX("enemie_death",false);
				charMan.bob.kills += 1;
				charMan.bob.meteorKills += 1;
				charMan.bob.waveKills += 1;
				// Without combo the rock adds 10 combo and its base points; under combo it adds no
				// combo and double points, so 30 points would give 60.
				if (charMan.isCombo == false)
				{
					charMan.bob.combo += 10;
					charMan.bob.score += iceRock.points;
					DBManager.IncrementPlayerData("score",iceRock.points);
				}
				else if (charMan.isCombo == true)
				{
					charMan.bob.score += iceRock.points *2;
					DBManager.IncrementPlayerData("score",iceRock.points * 2);
				}
				charMan.Missions(null,1,0,0,0,null);
				onFrozen.SetActive(false);
				DBManager.IncrementPlayerData ("enemykills", 1);
				missionCheck = false;
			}
		}

		if(charMan.dead == false)
		{
			// MoveTowards never overshoots, so the rock stops exactly on Bob.
			transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, iceRock.speed * Time.deltaTime);
			
			// The y scale flips to -1 when Bob is to the left so the sprite isn't upside down
			// after rotating; x scale is -1 in both cases.
			if (transform.position.x < Bob.transform.position.x )
			{
				transform.localScale = new Vector3 (-1, 1, 1);			
			}
			if (transform.position.x > Bob.transform.position.x )
			{
				transform.localScale = new Vector3 (-1, -1, 1);			
			}
			Vector3 difference = Bob.transform.position - transform.position;
			difference.Normalize();
			// Atan2 aims the local x axis at the target: a target directly above gives 90 degrees,
			// one directly left gives 180.
			float rotation_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg ;
			transform.rotation = Quaternion.Euler(0f, 0f, rotation_z);
		}
		else if (charMan.dead == true)
		{
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position, iceRock.speed * Time.deltaTime);
			
			if (gameObject.transform.position.x < deathPos.transform.position.x )
			{
				gameObject.transform.localScale = new Vector3 (-1, 1, 1);			
			}
			if (gameObject.transform.position.x > deathPos.transform.position.x )
			{
				gameObject.transform.localScale = new Vector3 (-1, -1, 1);			
			}
			Vector3 difference = deathPos.transform.position - transform.position;
			difference.Normalize();
			float rotation_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg ;
			transform.rotation = Quaternion.Euler(0f, 0f, rotation_z);
		}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Bullet")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			// Damage comes from the bullet's own data; piercing bullets deal it but aren't
			// destroyed.
			int bulletHit = bullet.sprayBullet.damage;
			iceRock.hits -= bulletHit;
			anim.SetLayerWeight (1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
			Destroy(other.gameObject);
		}
		else if (other.tag == "pierceBullet")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int bulletHit = bullet.sprayBullet.damage;
			iceRock.hits -= bulletHit;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
			
		}
		else if (other.tag == "AlliBullet")
		{
			AlliBullet bullet = other.gameObject.GetComponent<AlliBullet>();
			int bulletHit = bullet.alliBullet.damage;
			iceRock.hits -= bulletHit;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
			Destroy(other.gameObject);
		}
		else if (other.tag == "MegaBullet")
		{
			// MegaBullet and MeteorShower set hits to zero, an instant kill whatever health
			// remains.
			iceRock.hits = 0;
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX("Enemie_hit",false);
		}
		else if (other.tag == "Bob")
		{
			if (charMan.bob.shield > 0)
			{
			}
		}
		else if (other.tag == "Missle")
		{
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			StartCoroutine(BulletAnim());
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			iceRock.hits -= missle.missle.damage;
			missle.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
		}
		else if (other.tag == "missleExplosion")
		{
			Misslegun missle = other.gameObject.GetComponent<Misslegun>();
			iceRock.hits -= missle.missleExp.damage;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			StartCoroutine(BulletAnim());
		}	
		else if (other.tag == "fireBlaster")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int bulletHit = bullet.sprayBullet.damage;
			onFire.SetActive(true);
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			iceRock.hits -= bulletHit;
			StartCoroutine(BulletAnim());
			// OnFire adds one more point of damage 0.3 s later.
			StartCoroutine(OnFire());
			if(!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}

		}
		else if (other.tag == "freeze")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int bulletHit = bullet.sprayBullet.damage;
	
			onFrozen.SetActive(true);
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			iceRock.hits -= bulletHit;
			// Freezing slows the rock to 0.3; the isFrozen flag keeps repeat freeze hits from
			// stacking timers, so the slow ends 1.4 s after the first hit of a freeze.
			iceRock.speed = 0.3f;
			StartCoroutine(BulletAnim());
			if (isFrozen == false)
			{
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			if(!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
		}
		else if (other.tag == "mineExplosion")
		{
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit",false);
			// Mine explosions and bombs deal fixed damage (5 and 4); the bomb shows no hit flash.
			iceRock.hits -= 5;
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "Bomb")
		{
			iceRock.hits -= 4;
			SoundManager.PlaySFX("Enemie_hit",false);
		}
		else if (other.tag == "MeteorShower")
		{
			iceRock.hits = 0;
		}
	}
	void OnTriggerStay2D (Collider2D other)
	{
		// The damage flag and StepKill limit overlap damage to 1 point per 0.5 s, so staying
		// inside for 1.2 s costs about 3 hits.
		if (other.tag == "SmallMegaBullet" && damage == true)
		{
			iceRock.hits -= 1;
			SoundManager.PlaySFX("Enemie_hit",false);
			StartCoroutine(StepKill());
			damage = false;
		}
	}
	IEnumerator OnFire()
	{
		// The loop runs exactly once; the flame effect hides 1 s after that tick.
		for (int i = 0; i < 1; i++)
		{
			yield return new WaitForSeconds(0.3f);
			iceRock.hits -= 1;
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
		}
		yield return new WaitForSeconds(1);
		onFire.SetActive(false);
	}
	
	IEnumerator StepKill()
	{
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}
	IEnumerator OnFrozen()
	{
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		iceRock.speed = 0.5f;
	}
	public IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1,0);
	}
	void Points()
	{
		if (charMan.isCombo == false)
		{			
			// Destroy(this) removes only this component, not the GameObject.
			if (HUDRoot.go == null)
			{
				Destroy(this);
			}
			else
			{
				GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
				// The HUD child is kept so Death can remove the floating score along with the
				// rock.
				tmpHudChild = hudChild;
				mText = hudChild.GetComponentInChildren<HUDText>();
				hudChild.AddComponent<UIFollowTarget>().target = transform;
				mText.Add (iceRock.points, Color.white, 2);
			}
		}
		else if (charMan.isCombo == true)
		{
			if (HUDRoot.go == null)
			{
				Destroy(this);
			}
			else
			{
				GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScoreGold);
				tmpHudChild = hudChild;
				mText = hudChild.GetComponentInChildren<HUDText>();
				hudChild.AddComponent<UIFollowTarget>().target = transform;
				int points = iceRock.points * 2;
				mText.Add (points, Color.white, 2);
			}
		}
	}
	
	void ParticlesDeath()
	{
		GameObject newObject = Instantiate (Particles_Death, transform.position, Quaternion.identity) as GameObject;
		newObject.SetActive(true);
	}
	
	void Death ()
	{
		for (int i = 0; i < iceCharts.Length; i++)
		{
			// One copy of each shard prefab spawns at the rock's position.
			GameObject newObject = Instantiate (iceCharts[i], transform.position, Quaternion.identity) as GameObject;
			newObject.SetActive(true);
		}
		Destroy (tmpHudChild);
		Destroy (gameObject);
	}
	public int GetHits()
	{
		return iceRock.hits;
	}

	IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4);
		Reversed = false;
		this.StopCoroutine("Reverse");
	}
	IEnumerator RecorderCounter()
	{
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}
	IEnumerator Reverse()
	{
		for (int i = 0; i < lifePos.Count; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			gameObject.transform.position = lifePos[lifeTime];
			
			lifeTime--;
		}
	}
	IEnumerator MeteorDest()
	{
		yield return new WaitForSeconds(1);
		// A visible rock gets hits set to zero and dies through Update with its rewards; a hidden
		// one is destroyed with none.
		if (anim.enabled)
		{
		iceRock.hits = 0;
		}else
		{
			Destroy (gameObject);
		}
	}
	void StartMeteor()
	{
		StartCoroutine ("MeteorDest");
	}
	void OnEnable ()
	{
		MeteorButton.onMeteor += StartMeteor;
		CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
	}

	void OnDisable()
	{
		MeteorButton.onMeteor -= StartMeteor;
		CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
	}

	/// <summary>
	/// Same rule as MeteorDest, applied immediately when an extra life is picked up.
	/// </summary>
	void HandleonExtraLifeGet ()
	{
		if (anim.enabled)
		{
			iceRock.hits = 0;
		}else
		{
			Destroy (gameObject);
		}
	}
	void GoBack ()
	{
		// trigger stays true, so later GoBack calls are ignored.
		if (trigger == false)
		{
			trigger = true;
			StartCoroutine(StopReverse());
			Reversed = true;
		}
	}

	void RevengeFX ()
	{
		isRevenge = true;
	}
}
