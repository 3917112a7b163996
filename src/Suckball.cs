/*
 * Controls one enemy that grows in from nothing, creeps toward Bob's x position and, while attack
 * is true, turns toward Bob and pulls him in. Its companion radar is spawned in Start and given a
 * back-reference to this object. Trigger handlers subtract damage from suckBall.hits according to
 * the projectile's tag, and static events can set hits to zero. Update watches for hits below 1
 * and then runs the kill bookkeeping exactly once. Short coroutines time the freeze, burn and
 * hit-flash states by toggling animator bools and effect objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;

public class Suckball : MonoBehaviour {
	
	public EnemyProperties suckBall;

	private SuckRadar sRadar;
	public GameObject Bob;

	public CharacterManager charMan;
	public Animator anim;

	public GameObject BulletParent;

	public GameObject specialFuel;

	/// <summary>
	/// Stays false until the grow-in reaches full size; movement and attack handling wait for it.
	/// </summary>
	bool birth = false;

	/// <summary>
	/// Full-size scale used while attacking; currSizeBack flips y so the sprite stays upright when
	/// the rotation toward Bob passes 90 degrees.
	/// </summary>
	public Vector3 currSize = new Vector3();

	public Vector3 currSizeBack = new Vector3();

	public Transform sucker;
	public GameObject suckRadar;
	public bool attack;

	public GameObject bulletParticle;

	public GameObject onFire;
	public GameObject onFrozen;
	bool isFrozen = false;

	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;

	private int lifeTime;
	bool inReverse = false;
	public delegate void SendFxDetail();
	public static event SendFxDetail sendFxDetail;

	bool Reversed = false;
	bool isAlive = true;
	/// <summary>
	/// Lets the kill rewards in Update run on the first frame hits drops below 1 and never again.
	/// </summary>
	bool missionCheck = true;
	/// <summary>
	/// Gate for the SmallMegaBullet overlap damage, reset by StepKill.
	/// </summary>
	bool damage = true;
	bool isRevenge = false;

	bool trigger = false;

	/// <summary>
	/// Positions that Reverse replays backward, indexed by lifeTime.
	/// </summary>
	List<Vector2> lifePos = new List<Vector2>();

	// Use this for initialization
	void Start () 
	{
		GameObject sRbob = Instantiate(suckRadar, this.transform.position, Quaternion.identity) as GameObject;
		
		sRadar = sRbob.GetComponent<SuckRadar>();
		
		sRadar.suckBalls = this.gameObject;
		sRbob.SetActive (true);
		// Scale starts at zero so the birth step in Update can grow it.
		this.transform.localScale = new Vector3 (0,0,0);
		suckBall = new EnemyProperties (15, 1, 100, "Enemy", -0.1f);
		// These scales match the 1.3 threshold that ends the grow-in.
		currSize = new Vector3 (1.3f,1.3f,1.3f);
		currSizeBack = new Vector3 (1.3f,-1.3f,1.3f);
	}

	// Update is called once per frame
	void Update () 
	{
		// Each frame Bob has no life left, the attack and hit animations are cleared.
		if (charMan.bob.life < 1) 
		{
			anim.SetBool("attack",false);
			anim.SetBool ("suckAttack",false);
			anim.SetBool ("shot", false);
		}
		if (!birth) 
		{
			if (this.transform.localScale.x <= 1.3f) 
			{
				// Each axis grows 0.8 per second, so full size takes about 1.3 / 0.8 ≈ 1.6 s. The
				// last step can overshoot 1.3 slightly, and birth is set on the next frame.
				this.transform.localScale = new Vector3 (this.transform.localScale.x + .8f * Time.deltaTime,this.transform.localScale.y + .8f * Time.deltaTime,this.transform.localScale.z + .8f * Time.deltaTime);
			} 
			
			else
			{
				birth = true;
			}
		}

		// This check runs every frame after death, which keeps speed at 0 and attack off. Only the
		// first pass awards rewards.
		if (suckBall.hits < 1) 
		{
			anim.SetBool ("death",true);
			attack = false;

			suckBall.speed = 0;
			if (missionCheck) 
			{
				SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills ++;
				charMan.bob.waveKills++;
			
				if (charMan.isSpecial == false) 
				{
					// Spawns the fuel pickup at a random spot with x from -2.4 to 2.4 and y from
					// -0.35 to 2.4, but only outside special mode.
					GameObject fuel = Instantiate (specialFuel, new Vector3 (Random.Range (-2.4f,2.4f), Random.Range (-0.35f,2.4f), 0), Quaternion.identity) as GameObject;
					fuel.SetActive(true);
				}
				
				if(charMan.isCombo == false)
				{
					// Without combo, the kill adds 10 combo and the base points. With combo, it
					// doubles the points and leaves combo unchanged. The stored score gets the
					// same amount.
					charMan.bob.combo = charMan.bob.combo + 10;
					charMan.bob.score = charMan.bob.score + suckBall.points;
					
					DBManager.IncrementPlayerData("score", suckBall.points);
				}
				else if(charMan.isCombo == true)
				{
					charMan.bob.score = charMan.bob.score + (suckBall.points * 2);
					
					DBManager.IncrementPlayerData("score", (suckBall.points * 2));
				}
				
				charMan.Missions(null,1,0,0,0,null);
				onFrozen.SetActive (false);
				DBManager.IncrementPlayerData("enemykills", 1);
				missionCheck = false;
			}		
		}

		if (birth) 
		{				
			if (!charMan.dead) 
			{
				// A negated speed is the step size: at -0.1 it moves 0.1 units per second toward
				// Bob's x. At the frozen -0.05 it moves half as fast, and at 0 it stops. Only x
				// changes.
				this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, 
                     new Vector3(Bob.transform.position.x, transform.position.y, transform.position.z), (-suckBall.speed * Time.deltaTime));

				 if (suckBall.hits == 1 && BulletParent.transform.childCount > 0) {
				 }


				if (attack) 
				{
					anim.SetBool ("attack",true);

					Vector3 dir = Bob.transform.position - this.transform.position;
					dir.Normalize ();
					float angle = Mathf.Atan2 (dir.y,dir.x) * Mathf.Rad2Deg;

					// Rotates so the local x axis points at Bob. For example, Bob to the left
					// gives about 180 degrees.
					this.transform.rotation = Quaternion.Euler(0,0,angle);

					// If sucker and Bob have equal x, the scale from the previous frame is kept.
					if(sucker.position.x < Bob.transform.position.x)
					{			
						this.transform.localScale = currSize;
					}

					else if(sucker.position.x > Bob.transform.position.x)
					{			
						this.transform.localScale = currSizeBack;
					}
					
					// Pulls Bob toward this enemy at 1.02 units per second while attacking.
					Bob.transform.position = Vector3.MoveTowards(Bob.transform.position, this.transform.position, 1.02f * Time.deltaTime);					
				}

				else if (!attack)
				{
					anim.SetBool ("attack",false);
					if(sucker.position.x < Bob.transform.position.x)
					{			
						// When not attacking, the rotation is reset below, so facing flips x
						// instead of y.
						this.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
					}
					
					else if(sucker.position.x > Bob.transform.position.x)
					{			
						this.transform.localScale = new Vector3 (-1.3f, 1.3f, 1.3f);
					}
					
					this.transform.eulerAngles = new Vector3(0,0,0);

				}					
			}

			else if (charMan.dead) 
			{
				anim.SetBool ("attack",false);

			}
		}


	} 

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Bullet") 
		{ 
			Bullets abull = other.gameObject.GetComponent<Bullets>();
			int damage = abull.sprayBullet.damage;
			suckBall.hits = suckBall.hits - damage;
			
			// Plays the plain hit animation, or the attacking-hit one while attack is true.
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}

			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		} 

		else if (other.tag == "pierceBullet") 
		{ 
			Bullets abull = other.gameObject.GetComponent<Bullets>();
			int damage = abull.sprayBullet.damage;
			suckBall.hits = suckBall.hits - damage;
			
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}
			
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		} 

		else if (other.tag == "AlliBullet")
		{ 
			AlliBullet aalbull = other.gameObject.GetComponent<AlliBullet>();
			int damage = aalbull.alliBullet.damage;
			suckBall.hits = suckBall.hits - damage;
			
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}
			
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		} 
		else if (other.tag == "MegaBullet") 
		{ 
			// MegaBullet, Bomb and MeteorShower all set hits to 0, so Update treats them as an
			// instant kill.
			suckBall.hits = 0;
			
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}
			
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		} 

		else if (other.tag == "Bob") 
		{ 
			if(charMan.bob.shield > 0)
			{
			}
		} 

		else if (other.tag == "Missle") 
		{ 
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}

			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			
			suckBall.hits = suckBall.hits - missle.missle.damage;
			
			// Explosion is called on the missile while its object still exists, before it is
			// destroyed.
			missle.Explosion(other.gameObject.transform);
			
			Destroy (other.gameObject);
		}
		
		else if (other.tag == "missleExplosion") 
		{ 
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}
			
			SoundManager.PlaySFX("Enemie_hit");
			Misslegun exp = other.gameObject.GetComponent<Misslegun>();
			suckBall.hits = suckBall.hits - exp.missleExp.damage;
			
			StartCoroutine(BulletAnim());
		}

		else if (other.tag == "freeze") 
		{ 
			Bullets fbull = other.gameObject.GetComponent<Bullets>();
			int damage = fbull.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetBool ("shot",true);
			SoundManager.PlaySFX("Enemie_hit");
			suckBall.hits = suckBall.hits - damage;
			StartCoroutine(BulletAnim());
			suckBall.speed = -0.05f;
			if(!isFrozen)
			{
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			// In special mode, freeze and fire projectiles survive the hit.
			if(!charMan.isSpecial)
			{Destroy(other.gameObject);}
		}

		else if (other.tag == "fireBlaster") 
		{
			Bullets fbull = other.gameObject.GetComponent<Bullets>();
			int damage = fbull.sprayBullet.damage;
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}
			
			SoundManager.PlaySFX("Enemie_hit");
			onFire.SetActive(true);
			suckBall.hits = suckBall.hits - damage;
			StartCoroutine(BulletAnim());
			StartCoroutine(OnFire());
			if(!charMan.isSpecial)
			{Destroy(other.gameObject);}
		}
		
		else if (other.tag == "mineExplosion") 
		{ 
			if(!attack)
			{anim.SetBool("shot", true);
				anim.SetBool("suckAttack",false);}
			else if(attack)
			{anim.SetBool ("shot",false);
				anim.SetBool("suckAttack",true);}
			
			SoundManager.PlaySFX("Enemie_hit");
			
			// Mine explosions always deal 5, whatever the source.
			suckBall.hits = suckBall.hits - 5;
			
			StartCoroutine(BulletAnim());
		}

		else if (other.tag == "Bomb") 
		{ 
			suckBall.hits = 0;
		}
		else if (other.tag == "MeteorShower") 
		{ 
			suckBall.hits = 0;
		}
	}

	/// <summary>
	/// Continuous overlap with a SmallMegaBullet deals at most 1 hit per 0.5 s, because damage
	/// stays false until StepKill resets it.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "SmallMegaBullet") 
		{ 
			if(damage)
			{
				suckBall.hits--;
				
				SoundManager.PlaySFX("Enemie_hit");
				StartCoroutine(StepKill());
				damage = false;
			}
		}
	}

	/// <summary>
	/// Ends the freeze by hiding the ice effect and restoring the normal -0.1 speed.
	/// </summary>
	IEnumerator OnFrozen() {
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		suckBall.speed = -0.1f;
	}

	IEnumerator StepKill() {
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}

	/// <summary>
	/// Burn deals one extra point of damage 0.3 s after the hit and hides the flame 1 s later. Each
	/// fireBlaster hit starts its own run.
	/// </summary>
	IEnumerator OnFire() {
		for(int i =0; i < 1; ++i)
		{
			yield return new WaitForSeconds(0.3f);
			suckBall.hits = suckBall.hits -1;
			anim.SetBool ("shot",true);
			StartCoroutine(BulletAnim());
		}
		
		yield return new WaitForSeconds(1f);
		onFire.SetActive(false);
	}

	/// <summary>
	/// Clears the shot flag after 0.05 s, so a hit shows as a brief flash.
	/// </summary>
	IEnumerator BulletAnim() {
		yield return new WaitForSeconds(.05f);
		anim.SetBool ("shot",false);
	}

	public int GetHits()
	{
		return suckBall.hits;
	}

	/// <summary>
	/// Shows the score popup that follows this enemy: the white prefab with base points, or the
	/// gold prefab with double points during combo. This matches what Update adds to the score. If
	/// there is no HUD root, this component is removed instead.
	/// </summary>
	void Points () 
	{
		if (charMan.isCombo == false) 
		{
			if (HUDRoot.go == null) 
			{
				Destroy(this);
				return;
			}
			GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
			// Kept so Death can remove the popup together with the enemy.
			tmpHudChild = hudChild;
			mText = hudChild.GetComponentInChildren<HUDText>();
			UIFollowTarget targ = hudChild.AddComponent<UIFollowTarget>();
			targ.target = this.transform;
			mText.Add(suckBall.points, Color.white, 2f);
		} 
		else if (charMan.isCombo == true)
		{
			if (HUDRoot.go == null) 
			{
				Destroy(this);
				return;
			}
			GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = hudChild;
			mText = hudChild.GetComponentInChildren<HUDText>();
			UIFollowTarget targ = hudChild.AddComponent<UIFollowTarget>();
			targ.target = this.transform;
			
			int combPoints = suckBall.points * 2;
			mText.Add(combPoints, Color.white, 2f);
		}
	}

	void ParticlesDeath()
	{
		GameObject deathParticles = Instantiate (Particles_Death, this.transform.position, Quaternion.identity) as GameObject;
		deathParticles.SetActive (true);
	}

	void Death()
	{
		Destroy (tmpHudChild);
		Destroy (this.gameObject);
		Destroy (suckRadar.gameObject);
	}

	/// <summary>
	/// Ends the reversed state 4 s after GoBack starts it.
	/// </summary>
	IEnumerator StopReverse() {
		yield return new WaitForSeconds(4.0f);
		Reversed = false;
		StopCoroutine("Reverse");
	}


	IEnumerator RecorderCounter() {
		
		yield return new WaitForSeconds(0.1f);
		
		
		isAlive = true;
	}

	/// <summary>
	/// Steps backward through lifePos starting at lifeTime, one position every 0.05 s.
	/// </summary>
	IEnumerator Reverse() {
		for(int i =0; i < lifePos.Count; ++i)
		{
			
			yield return new WaitForSeconds(0.05f);
			
			this.gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;			
		}
	}

	/// <summary>
	/// After a meteor, the enemy survives 1 s more before hits is zeroed and Update runs the death
	/// path.
	/// </summary>
	IEnumerator MeteorDest() {
		
		yield return new WaitForSeconds(1.0f);
		
		
		suckBall.hits = 0;
	}

	void StartMeteor()
	{
		StartCoroutine ("MeteorDest");
	}

	/// <summary>
	/// The subscriptions are tied to enabled time so static events never reach a disabled or
	/// destroyed instance.
	/// </summary>
	void OnEnable()
	{
		CharacterManager.onExtraLifeGet += ExtraDestroy;

		MeteorButton.onMeteor += StartMeteor;
	}
	void OnDisable()
	{
		CharacterManager.onExtraLifeGet -= ExtraDestroy;

		MeteorButton.onMeteor -= StartMeteor;
	}

	/// <summary>
	/// An extra life kills this enemy through the normal hits-below-1 path, so rewards are still
	/// granted.
	/// </summary>
	void ExtraDestroy()
	{
		suckBall.hits = 0;
	}

	/// <summary>
	/// trigger makes GoBack take effect only once per instance.
	/// </summary>
	void GoBack() {
		
		if (trigger)
		{
			return;
		}
		
		trigger = true;
		StartCoroutine (StopReverse ());
		Reversed = true;
	}

	void RevengeFX()
	{
		isRevenge = true;
	}
}
