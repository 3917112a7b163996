/*
 * Drives one T-Rex enemy that wanders with random speed and drift, chases the player while its
 * radar sees the player, and loses hits to the player's weapons. Start spawns a following
 * TRexRadar, sets up tRex and the facing, and starts the wandering timer. Trigger handlers
 * subtract damage by tag and start short coroutines for hit flash, freeze, burn and damage
 * cooldown. Update pays the kill rewards once hits fall below 1, and otherwise moves or chases
 * while the player is alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SIS;
using UnityEngine;

public class TRex : MonoBehaviour
{
	public delegate void SendFxDetail();

	public EnemyProperties tRex;

	public GameObject specialFuel;

	public GameObject Bob;

	public CharacterManager charMan;

	public Animator anim;

	/// <summary>
	/// Vertical drift in units per second; zero until PositionChanger first fires after 10 s.
	/// </summary>
	private float randomUpSpeed;

	/// <summary>
	/// Written by TRexRadar's trigger callbacks; while true, Update chases the player instead of
	/// wandering.
	/// </summary>
	public bool attack;

	/// <summary>
	/// Scale from before any flip in Start, used as the absolute facing reference: positive speed
	/// shows -currSize.x, negative speed shows currSize.x.
	/// </summary>
	private Vector3 currSize;

	public GameObject TrexRadar;

	private TRexRadar tRadar;

	private TRex instance;

	public CameraManager cameraManager;

	public GameObject bulletParticle;

	public GameObject onFrozen;

	public GameObject onFire;

	public Collider2D coll;

	public Vector3 cameraEndZone;

	public Vector3 cameraBeginZone;

	private bool startColl;

	private bool isFrozen;

	private HUDText mText;

	private GameObject tmpHudChild;

	public GameObject ScorePrefab;

	public GameObject ScoreGold;

	public GameObject Particles_Death;

	private int lifeTime;

	/// <summary>
	/// Update sees hits below 1 on every frame until removal; this flag limits the kill rewards to
	/// the first of those frames.
	/// </summary>
	private bool missionCheck = true;

	private bool inReverse;

	private bool Reversed;

	private bool isRevenge;

	private bool trigger;

	private bool damage = true;

	private List<Vector2> lifePos = new List<Vector2>();

	private bool isAlive = true;

	public static event SendFxDetail sendFxDetail;

	private void Start()
	{
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
		cameraManager.Trex = base.gameObject;
		// TRexs is set before activation because TRexRadar.Start reads it to find this T-Rex; that
		// Start then writes the new radar back into TrexRadar.
		GameObject radar = UnityEngine.Object.Instantiate(TrexRadar, base.transform.position, Quaternion.identity) as GameObject;
		tRadar = radar.GetComponent<TRexRadar>();
		tRadar.TRexs = base.gameObject;
		radar.SetActive(true);
		tRex = new EnemyProperties(20, 1, 150, "Enemy", 0.4f);
		currSize = base.transform.localScale;
		// A T-Rex spawned left of x = 0 flips its sprite; one on the right negates speed, so with
		// a positive starting speed each walks toward the centre.
		if (base.transform.position.x < 0f)
		{
			base.transform.localScale = new Vector3(-base.transform.localScale.x, base.transform.localScale.y, base.transform.localScale.z);
		}
		else
		{
			tRex.speed = -tRex.speed;
		}
		// PositionChanger restarts itself, so this one call keeps re-rolling movement every 10 s
		// for the object's lifetime.
		StartCoroutine(PositionChanger());
	}

	private void Update()
	{
		// The animator is re-enabled every frame; if it was off at death, the death state is
		// played directly.
		if (tRex.hits < 1 && !anim.enabled)
		{
			anim.enabled = true;
			anim.Play("death");
		}
		else if (!anim.enabled)
		{
			anim.enabled = true;
		}
		if (tRex.hits < 1)
		{
			anim.SetBool("death", true);
			tRex.speed = 0f;
			if (missionCheck)
			{
				SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				if (!charMan.isSpecial)
				{
					// Special fuel drops at a random spot with x in -2.4..2.4 and y in -0.35..2.4,
					// only when special mode is off.
					GameObject tmpFuel = UnityEngine.Object.Instantiate(specialFuel, new Vector3(UnityEngine.Random.Range(-2.4f, 2.4f), UnityEngine.Random.Range(-0.35f, 2.4f), 0f), Quaternion.identity) as GameObject;
					tmpFuel.SetActive(true);
				}
				// Outside combo a kill adds 10 combo and tRex.points to both the player's score
				// and the DBManager score; in combo both get 2 × tRex.points and combo is left
				// unchanged.
				if (!charMan.isCombo)
				{
					charMan.bob.combo += 10f;
					charMan.bob.score += tRex.points;
					DBManager.IncrementPlayerData("score", tRex.points);
				}
				else if (charMan.isCombo)
				{
					charMan.bob.score += tRex.points * 2;
					DBManager.IncrementPlayerData("score", tRex.points * 2);
				}
				charMan.Missions(null, 1);
				onFrozen.SetActive(false);
				DBManager.IncrementPlayerData("enemykills", 1);
				missionCheck = false;
			}
		}
		if (!charMan.dead)
		{
			if (!attack)
			{
				anim.SetBool("attack", false);
				// Translate works in self space, which follows rotation but not scale, so flipping
				// localScale.x never reverses the motion; the sign of speed alone sets direction.
				base.transform.Translate(Vector2.right * tRex.speed * Time.deltaTime);
				base.transform.Translate(Vector2.up * randomUpSpeed * Time.deltaTime);
				if (tRex.speed > 0f)
				{
					base.transform.localScale = new Vector3(-currSize.x, base.transform.localScale.y, base.transform.localScale.z);
				}
				else if (tRex.speed < 0f)
				{
					base.transform.localScale = new Vector3(currSize.x, base.transform.localScale.y, base.transform.localScale.z);
				}
			}
			else if (attack)
			{
				anim.SetBool("attack", true);
				// The chase moves toward Bob at a fixed 0.4 units per second, independent of
				// tRex.speed, so the freeze slowdown does not change it.
				base.gameObject.transform.position = Vector3.MoveTowards(base.gameObject.transform.position, Bob.transform.position, 0.4f * Time.deltaTime);
				if (base.gameObject.transform.position.x > Bob.transform.position.x)
				{
					base.gameObject.transform.localScale = new Vector3(currSize.x, base.transform.localScale.y, base.transform.localScale.z);
				}
				else if (base.gameObject.transform.position.x < Bob.transform.position.x)
				{
					base.gameObject.transform.localScale = new Vector3(-currSize.x, base.transform.localScale.y, base.transform.localScale.z);
				}
			}
		}
		else if (charMan.dead)
		{
			anim.SetBool("attack", false);
		}
	}

	private IEnumerator PositionChanger()
	{
		yield return new WaitForSeconds(10f);
		// Picks a new speed in -0.4..0.4 and a drift in -0.25..0.25; a roll near zero leaves the
		// T-Rex almost still.
		tRex.speed = UnityEngine.Random.Range(-0.4f, 0.4f);
		randomUpSpeed = UnityEngine.Random.Range(-0.25f, 0.25f);
		StartCoroutine(PositionChanger());
	}

	/// <summary>
	/// Damage is applied on entry. Bullet, AlliBullet and Missle colliders are destroyed on hit,
	/// freeze and fireBlaster ones only outside special mode; pierceBullet, MegaBullet and the
	/// blast tags are left in place.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Bullet")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damage = bullet.sprayBullet.damage;
			tRex.hits -= damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "pierceBullet")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damage = bullet.sprayBullet.damage;
			tRex.hits -= damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}
		else if (other.tag == "AlliBullet")
		{
			AlliBullet alliBullet = other.gameObject.GetComponent<AlliBullet>();
			int damage = alliBullet.alliBullet.damage;
			tRex.hits -= damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "MegaBullet")
		{
			tRex.hits = 0;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "Bob")
		{
			if (charMan.bob.shield > 0)
			{
			}
		}
		else if (other.tag == "Missle")
		{
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			tRex.hits -= missle.missle.damage;
			missle.Explosion(other.gameObject.transform);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "missleExplosion")
		{
			Misslegun explosion = other.gameObject.GetComponent<Misslegun>();
			tRex.hits -= explosion.missleExp.damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "freeze")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damage = bullet.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			tRex.hits -= damage;
			// Freeze sets speed to +0.25 regardless of its previous sign, and OnFrozen sets it to
			// +0.4 after 1.4 s.
			tRex.speed = 0.25f;
			StartCoroutine(BulletAnim());
			if (!isFrozen)
			{
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			if (!charMan.isSpecial)
			{
				UnityEngine.Object.Destroy(other.gameObject);
			}
		}
		else if (other.tag == "fireBlaster")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damage = bullet.sprayBullet.damage;
			onFire.SetActive(true);
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			tRex.hits -= damage;
			StartCoroutine(BulletAnim());
			// OnFire adds one more point of damage 0.3 s later, so a fire hit of damage d costs d
			// + 1 in total.
			StartCoroutine(OnFire());
			if (!charMan.isSpecial)
			{
				UnityEngine.Object.Destroy(other.gameObject);
			}
		}
		else if (other.tag == "mineExplosion")
		{
			// Mines take a fixed 5 and bombs a fixed 4, whatever the source's own settings.
			tRex.hits -= 5;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "Bomb")
		{
			tRex.hits -= 4;
			SoundManager.PlaySFX("Enemie_hit");
		}
		else if (other.tag == "MeteorShower")
		{
			tRex.hits = 0;
		}
	}

	/// <summary>
	/// While a SmallMegaBullet overlaps, one hit is taken and the next waits 0.5 s; overlapping for
	/// 1.2 s costs 3 hits, at 0, about 0.5 and about 1.0 s.
	/// </summary>
	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "SmallMegaBullet" && damage)
		{
			tRex.hits--;
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(StepKill());
			damage = false;
		}
	}

	private IEnumerator StepKill()
	{
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}

	private IEnumerator OnFire()
	{
		// The loop body runs once; the fire effect is hidden 1 s after that tick.
		for (int i = 0; i < 1; i++)
		{
			yield return new WaitForSeconds(0.3f);
			tRex.hits--;
			anim.SetLayerWeight(1, 1f);
			StartCoroutine(BulletAnim());
		}
		yield return new WaitForSeconds(1f);
		onFire.SetActive(false);
	}

	private IEnumerator OnFrozen()
	{
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		tRex.speed = 0.4f;
	}

	private IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1, 0f);
	}

	public int GetHits()
	{
		return tRex.hits;
	}

	/// <summary>
	/// Shows a floating score label that follows this T-Rex: ScorePrefab with tRex.points outside
	/// combo, or ScoreGold with double points in combo. Without a HUD root it removes this
	/// component instead. tmpHudChild keeps the label so Death can remove it.
	/// </summary>
	private void Points()
	{
		if (!charMan.isCombo)
		{
			if (HUDRoot.go == null)
			{
				UnityEngine.Object.Destroy(this);
				return;
			}
			GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
			tmpHudChild = hudChild;
			mText = hudChild.GetComponentInChildren<HUDText>();
			UIFollowTarget followTarget = hudChild.AddComponent<UIFollowTarget>();
			followTarget.target = base.transform;
			mText.Add(tRex.points, Color.white, 2f);
		}
		else if (charMan.isCombo)
		{
			if (HUDRoot.go == null)
			{
				UnityEngine.Object.Destroy(this);
				return;
			}
			GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = hudChild;
			mText = hudChild.GetComponentInChildren<HUDText>();
			UIFollowTarget followTarget = hudChild.AddComponent<UIFollowTarget>();
			followTarget.target = base.transform;
			int comboPoints = tRex.points * 2;
			mText.Add(comboPoints, Color.white, 2f);
		}
	}

	private void ParticlesDeath()
	{
		GameObject deathParticles = UnityEngine.Object.Instantiate(Particles_Death, base.transform.position, Quaternion.identity) as GameObject;
		deathParticles.SetActive(true);
	}

	/// <summary>
	/// TrexRadar refers to the spawned radar here, since TRexRadar.Start overwrote the prefab
	/// reference.
	/// </summary>
	private void Death()
	{
		UnityEngine.Object.Destroy(tmpHudChild);
		UnityEngine.Object.Destroy(base.gameObject);
		UnityEngine.Object.Destroy(TrexRadar.gameObject);
	}

	private IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4f);
		Reversed = false;
		StopCoroutine("Reverse");
	}

	private IEnumerator RecorderCounter()
	{
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}

	private IEnumerator Reverse()
	{
		for (int i = 0; i < lifePos.Count; i++)
		{
			yield return new WaitForSeconds(0.05f);
			base.gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}

	private IEnumerator MeteorDest()
	{
		yield return new WaitForSeconds(1f);
		tRex.hits = 0;
	}

	private void StartMeteor()
	{
		StartCoroutine("MeteorDest");
	}

	private void OnEnable()
	{
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}

	private void OnDisable()
	{
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	/// <summary>
	/// The extra-life event sets hits to 0 at once and the meteor event after 1 s; Update then
	/// plays death and pays the kill rewards as for any other kill.
	/// </summary>
	private void ExtraDestroy()
	{
		tRex.hits = 0;
	}

	private void GoBack()
	{
		if (!trigger)
		{
			trigger = true;
			StartCoroutine(StopReverse());
			Reversed = true;
		}
	}

	private void RevengeFX()
	{
		isRevenge = true;
	}
}
