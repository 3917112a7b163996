/*
 * A Unity enemy that chases the player object, takes damage from many kinds of trigger contacts,
 * and grants kills, score and mission progress once its hit count drops below one. Start sets up
 * its health and picks a retreat spawner. Update keeps the collider and animator off until the
 * enemy first enters the camera bounds, then steers it toward the player while the character
 * manager reports the player alive, or toward the chosen spawner otherwise. The damage handlers
 * lower the shared hits counter and start short coroutines that clear the hit flash, burn, or
 * restore speed after a freeze. Meteor and extra-life events clear the enemy by zeroing hits when
 * it is on screen, or destroy it when it is off screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarMan : MonoBehaviour
{
	/// <summary>
	/// Update sees hits below one on every frame after death, so this flag limits the death rewards
	/// to one grant.
	/// </summary>
	private bool missionCheck = true;
	public EnemyProperties starMan;
	public GameObject Bob;
	public CharacterManager charMan;
	public Animator anim;
	public GameObject bulletParticle;
	public GameObject onFire;
	public GameObject onFrozen;
	public Collider2D coll;
	public GameObject[] SpawnerPos;
	/// <summary>
	/// One of SpawnerPos, chosen in Start, that the enemy walks back to once the player is dead.
	/// </summary>
	private GameObject deathPos;
	/// <summary>
	/// World-space camera corners computed once in Start; the left edge check in Update uses the
	/// negative of cameraEndZone.x rather than cameraBeginZone.x.
	/// </summary>
	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
	/// <summary>
	/// Starting hits, which Update compares against to detect an enemy that was damaged while still
	/// off screen.
	/// </summary>
	private int initLife;

	bool startColl;
	bool isFrozen;
	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;
	int lifeTime;
	bool inReverse;
	bool Reversed;
	bool isRevenge;
	bool isAlive = true;
	private bool trigger;
	List<Vector2> lifePos = new List <Vector2>();
	private bool damage = true;

	void Start()
	{
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);

		starMan = new EnemyProperties(3, 1, 30, "Enemy",0.6f);
		initLife = starMan.hits;
		// The upper bound of the int Random.Range is exclusive, so any index is valid, but
		// SpawnerPos must hold at least one entry or the indexing throws.
		deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
	}

	void Update()
	{
		// The animator is still off only if the enemy has never entered the screen, so an enemy
		// damaged before appearing is removed without death rewards.
		if (anim.enabled == false && starMan.hits < initLife) {
			startColl = true;
			coll.enabled = true;
			anim.enabled = true;
			Destroy (gameObject);
		}
		// Once the enemy is inside the bounds, startColl latches, so leaving the screen later no
		// longer turns the collider and animator off.
		if (!startColl) {	
			if (gameObject.transform.localPosition.x < -cameraEndZone.x || 
				gameObject.transform.localPosition.x > cameraEndZone.x ||
				gameObject.transform.localPosition.y < cameraBeginZone.y ||
			    gameObject.transform.localPosition.y > cameraEndZone.y)
			{
				anim.enabled = false;
				coll.enabled = false;	
			}
			else {
				coll.enabled = true;
				anim.enabled = true;
				startColl = true;
			}
		}
	
		// Overkill can push hits below zero, so the test is less than one rather than equal to
		// zero; zero speed also stops the movement below.
		if (starMan.hits < 1) {
			anim.SetBool ("death", true);
			starMan.speed = 0;

			if(missionCheck){
				SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills ++;
				charMan.bob.meteorKills ++;
				charMan.bob.waveKills ++;
				// Without a combo the kill adds 10 to combo and the base points; with a combo it
				// adds double points, for example 60 when points is 30, and leaves combo
				// unchanged.
				if(charMan.isCombo == false){
					charMan.bob.combo += 10;
					charMan.bob.score += starMan.points;
					SIS.DBManager.IncrementPlayerData("score", starMan.points);
				}
				else if (charMan.isCombo){
					charMan.bob.score += starMan.points* 2;
					SIS.DBManager.IncrementPlayerData("score", starMan.points*2);
				}
				charMan.Missions(null, 1, 0, 0, 0, null);
				onFrozen.SetActive (false);
				SIS.DBManager.IncrementPlayerData("enemykills", 1);
				missionCheck = false;
			}	
		}

		if (charMan.dead == false) {
			// MoveTowards never overshoots the target. The scale flip below makes the enemy face
			// the target, and when the x positions are equal it keeps its last facing.
			transform.position = Vector2.MoveTowards (transform.position, Bob.transform.position, starMan.speed * Time.deltaTime);

		if(gameObject.transform.position.x > Bob.transform.position.x){
			gameObject.transform.localScale = new Vector3(1,1,1);
		}else if(gameObject.transform.position.x < Bob.transform.position.x){
			gameObject.transform.localScale = new Vector3(-1,1,1);
			}
		}
		else if (charMan.dead == true) {
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, deathPos.transform.position, starMan.speed * Time.deltaTime);

			if(gameObject.transform.position.x > deathPos.transform.position.x){
				gameObject.transform.localScale = new Vector3(1,1,1);
			}else if(gameObject.transform.position.x < deathPos.transform.position.x){
				gameObject.transform.localScale = new Vector3(-1,1,1);
			}
		}	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Bullet") {
			int dmg = other.gameObject.GetComponent <Bullets>().sprayBullet.damage;
			starMan.hits -= dmg;
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine (BulletAnim ());
			Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy (other.gameObject);
		} else if (other.tag == "pierceBullet") {
			int dmg = other.gameObject.GetComponent <Bullets>().sprayBullet.damage;
			starMan.hits -= dmg;
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine (BulletAnim ());
			Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		} else if (other.tag == "AlliBullet") {
			int dmg = other.gameObject.GetComponent <AlliBullet>().alliBullet.damage;
			starMan.hits -= dmg;
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine (BulletAnim ());
			Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy (other.gameObject);
		} else if (other.tag == "MegaBullet") {
			// MegaBullet and MeteorShower set hits straight to zero, killing the enemy whatever
			// health it has left.
			starMan.hits = 0;
			anim.SetLayerWeight (1, 1);
			StartCoroutine (BulletAnim ());
			SoundManager.PlaySFX("Enemie_hit");
		} else if (other.tag == "Bob") {
			if (charMan.bob.shield > 0){
				
			}
		} else if (other.tag == "Missle") {
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine (BulletAnim ());
			MissleScript ms = other.gameObject.GetComponent<MissleScript>();
			starMan.hits -= ms.missle.damage;
			ms.Explosion(other.gameObject.transform);
			Destroy (other.gameObject);
		} else if (other.tag == "missleExplosion") {
			int dmg = other.gameObject.GetComponent <Misslegun>().missleExp.damage;
			starMan.hits -= dmg;
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine (BulletAnim ());
		} else if (other.tag == "fireBlaster") {
			int dmg = other.gameObject.GetComponent <Bullets>().sprayBullet.damage;
			// Each fireBlaster hit starts a new OnFire timer. In special mode the projectile
			// survives and can hit again.
			onFire.SetActive(true);
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			starMan.hits -= dmg;
			StartCoroutine (BulletAnim ());
			StartCoroutine(OnFire());
			if(!charMan.isSpecial){
			Destroy(other.gameObject);
			}
		} else if (other.tag == "freeze") {
			int dmg = other.gameObject.GetComponent <Bullets>().sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			starMan.hits -= dmg;
			// Slows the enemy at once, but isFrozen lets only one OnFrozen timer run, so speed
			// returns to 0.6 about 1.4 s after the first freeze hit, even if later freeze hits
			// arrive.
			starMan.speed = 0.25f;
			StartCoroutine (BulletAnim ());

			if(!isFrozen){
			StartCoroutine(OnFrozen());
				isFrozen = true;
			}		
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		} else if (other.tag == "mineExplosion") {
			anim.SetLayerWeight (1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			starMan.hits -= 5;
			StartCoroutine (BulletAnim ());
		}else if (other.tag == "Bomb") {
			starMan.hits -= 4;
			SoundManager.PlaySFX("Enemie_hit");

		} else if (other.tag == "MeteorShower") {
			starMan.hits = 0;
		}
	}

	void OnTriggerStay2D(Collider2D other){
		// The damage flag, reset by StepKill, limits continuous overlap to one hit every 0.5 s.
		if(other.tag == "SmallMegaBullet" && damage){
			starMan.hits -= 1;
			SoundManager.PlaySFX("Enemie_hit");

			StartCoroutine(StepKill());
			damage = false;
		}
	}

	IEnumerator OnFire()
	{
		// The loop runs once: one burn hit lands 0.3 s after ignition, and the fire effect is
		// hidden 1 s after that.
		for (int i = 0; i < 1; i++) {
			yield return new WaitForSeconds(0.3f);
			starMan.hits -= 1;
			anim.SetLayerWeight (1, 1);
			StartCoroutine (BulletAnim ());	
		}
			yield return new WaitForSeconds (1f);
			onFire.SetActive (false);

	}

	IEnumerator StepKill(){
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}
	public IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds (0.05f);
		anim.SetLayerWeight (1, 0);

	}
	IEnumerator OnFrozen()
	{

		yield return new WaitForSeconds (1.4f);
		isFrozen = false;
		onFrozen.SetActive (false);
		starMan.speed = 0.6f;
	}



	void Points(){
		if (charMan.isCombo == false) {
			// With no HUD root, only this component is removed, not the GameObject, and no popup
			// is shown.
			if (HUDRoot.go == null) {
				Destroy (this);
			return;
		}

			GameObject go = NGUITools.AddChild (HUDRoot.go, ScorePrefab);
			tmpHudChild = go;
			mText = go.GetComponentInChildren<HUDText> ();
			go.AddComponent<UIFollowTarget> ().target = transform;
			
			mText.Add (starMan.points, Color.white, 2.0f);
		} else if (charMan.isCombo == true) {
			if (HUDRoot.go == null) {
				Destroy (this);
				return;
			}
			
			GameObject go = NGUITools.AddChild (HUDRoot.go, ScoreGold);
			tmpHudChild = go;
			mText = go.GetComponentInChildren<HUDText> ();
			go.AddComponent<UIFollowTarget> ().target = transform;
			// Doubles the shown value so it matches the score Update grants in combo mode.
			int pointsCombo = starMan.points * 2;
			mText.Add (pointsCombo, Color.white, 2.0f);
		}
	}

	void ParticlesDeath(){
		GameObject obj = Instantiate (Particles_Death, transform.position, Quaternion.identity) as GameObject;
		obj.SetActive (true);
	}

	void Death(){
		Destroy (this.gameObject);
	}

	public int GetHits()
	{
		return starMan.hits;
	}

	/// <summary>
	/// After 4 s this clears Reversed and stops the coroutine started under the name Reverse.
	/// </summary>
	IEnumerator StopReverse(){
		yield return new WaitForSeconds (4);
		Reversed = false;
		StopCoroutine ("Reverse");
	}
	
	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds (0.1f);
		isAlive = true;
	}

	IEnumerator Reverse(){
		// Every 0.05 s this moves the enemy to the stored position at lifeTime and steps that
		// index back by one.
		for (int i = 0; i < lifePos.Count; i++) {
			yield return new WaitForSeconds (0.05f);
			gameObject.transform.position = lifePos [lifeTime];
			lifeTime--;
		}
	}

	/// <summary>
	/// After one second an enemy with its animator on dies through the normal hits path and gets
	/// rewards; one still off screen is destroyed without them.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds (1f);
		if (anim.enabled) 
		{
			starMan.hits = 0;
		} 
		else
		{
			Destroy(gameObject);
		}
	}

	void StartMeteor()
	{
		StartCoroutine ("MeteorDest");
	}


	void OnEnable()
	{
		// Each subscription here is removed in OnDisable, so a disabled or destroyed enemy no
		// longer receives these events.
		MeteorButton.onMeteor+= StartMeteor;
		CharacterManager.onExtraLifeGet+=HandleonExtraLifeGet;
	}

	void OnDisable()
	{
		MeteorButton.onMeteor-= StartMeteor;
		CharacterManager.onExtraLifeGet-=HandleonExtraLifeGet;
	}

	/// <summary>
	/// Applies the same on-screen and off-screen split as MeteorDest, but at once.
	/// </summary>
	void HandleonExtraLifeGet ()
	{
		if (anim.enabled) 
		{
			starMan.hits = 0;
		} 
		else
		{
			Destroy(gameObject);
		}
	}

	void GoBack()
	{
		// trigger is never reset in this class, so only the first call starts StopReverse and sets
		// Reversed.
		if (!trigger) {
			trigger = true;
		}
		else {
			return;
		}
		StartCoroutine (StopReverse ());
		Reversed = true;
	}

	void RevengeFX(){
		isRevenge = true;
	}
}
