/*
 * Drives one small enemy that stays dormant until it is on screen, then chases the player and
 * takes damage from many kinds of projectile, awarding score and kill counts once when its hits
 * run out. Update handles waking, the one-time death rewards and movement, while the trigger
 * callbacks and short coroutines lower the shared hits counter and change speed and effects. Once
 * the shared character manager reports the player dead, the alien heads for a random spawner point
 * instead. Meteor and extra-life events either force its death through the normal reward path or
 * remove it outright.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SmallAlien : MonoBehaviour {

	public EnemyProperties smallAlien;
	public GameObject Bob;
	public CharacterManager charMan;
	public GameObject child;
	public Animator anim;
	public GameObject BulletParent;
	public GameObject fuel;
	public GameObject bulletParticle;
	public GameObject onFire;
	public GameObject onFrozen;
	public Collider2D coll;
	public GameObject[] SpawnerPos;
	private GameObject deathPos;
	private int initLife;
	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
	/// <summary>
	/// Set once the alien has entered the camera area; after that the visibility check stops and
	/// collider and animator stay on.
	/// </summary>
	private bool startColl;
	/// <summary>
	/// Guards the thaw coroutine so only one runs at a time.
	/// </summary>
	private bool isFrozen;
	private HUDText mText;
	private GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;
	public delegate void SendFxDetail();
	public static event SendFxDetail sendFxDetail;
	int lifeTime;
	bool inReverse;
	bool Reversed;
	bool isRevenge;
	bool trigger;
	/// <summary>
	/// Cleared after the first frame with hits below 1, so kill rewards and the death sound happen
	/// exactly once.
	/// </summary>
	bool missionCheck = true;
	/// <summary>
	/// Rate limit for SmallMegaBullet contact damage, reset by StepKill.
	/// </summary>
	bool damage = true;
	List<Vector2> lifePos = new List<Vector2>();
	private bool isAlive = true;

	// Use this for initialization
	void Start () {
		// Screen corners in world units, used as the bounds of the wake-up check.
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height,0));
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
		smallAlien = new EnemyProperties(2,1,10,"Enemy",0.35f);
		// Starting hit count, compared in Update to tell whether the alien was damaged while still
		// dormant.
		initLife = smallAlien.hits;

		// Random.Range with ints excludes the upper bound, so any spawner index from 0 to Length-1
		// can be chosen.
		deathPos = SpawnerPos[UnityEngine.Random.Range(0, SpawnerPos.Length)];
	}
	
	void Update () {
		//COLLIDER CONTROL
		if(!anim.enabled && smallAlien.hits < initLife){
			startColl = true; 
			coll.enabled = true;
			anim.enabled = true;
			Destroy(gameObject);
		}
		if (!startColl){
			// Inside the box the alien wakes for good; outside it stays non-colliding and
			// unanimated.
			if ((gameObject.transform.localPosition.x >= -cameraEndZone.x) && (gameObject.transform.localPosition.x <= cameraEndZone.x) && (gameObject.transform.localPosition.y >= cameraBeginZone.y) && (gameObject.transform.localPosition.y <= cameraEndZone.y)){
				coll.enabled = true;
				anim.enabled = true;
				startColl = true;
			}
			else {
				anim.enabled = false;
				coll.enabled = false;
			}
		}
		// Checked every frame; the kill animation and zero speed persist, but missionCheck lets
		// the rewards below run only once.
		if (smallAlien.hits < 1){
			anim.SetBool ("kill", true);
			smallAlien.speed = 0.0f;
			if(missionCheck){
				SoundManager.PlaySFX ("enemie_death", false, 0f, float.MaxValue, float.MaxValue);
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				// Without combo the combo meter grows by 10 and base points are added; with combo
				// the points are doubled, so 10 points become 20, and the meter is not raised.
				if(!charMan.isCombo){
					charMan.bob.combo += 10f;
					charMan.bob.score += smallAlien.points;
					SIS.DBManager.IncrementPlayerData("score",smallAlien.points);
				}
				else if(charMan.isCombo){
					charMan.bob.score += smallAlien.points*2;
					SIS.DBManager.IncrementPlayerData("score",smallAlien.points*2);
				}
				charMan.Missions(null,1,0,0,0, null);
				onFrozen.SetActive(false);
				SIS.DBManager.IncrementPlayerData("enemykills",1);
				missionCheck = false;
			}
		}
		//MOVE OFF SCREEN
		if(!charMan.dead){
			// MoveTowards never overshoots the target, and the x scale flip makes the sprite face
			// the player.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, Bob.transform.position, smallAlien.speed*Time.deltaTime);
			if(gameObject.transform.position.x > Bob.transform.position.x){
				gameObject.transform.localScale = new Vector3(-1f,1f,1f);
			}
			else if(gameObject.transform.position.x < Bob.transform.position.x){
				gameObject.transform.localScale = new Vector3(1f,1f,1f);
			}
			if(smallAlien.hits == 1 && BulletParent.transform.childCount > 0){
			}
		}
		else if (charMan.dead){
			// After the player dies the alien retreats to the spawner chosen in Start.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position, smallAlien.speed*Time.deltaTime);
			if(gameObject.transform.position.x > deathPos.transform.position.x){
				gameObject.transform.localScale = new Vector3(-1f,1f,1f);
			}
			else if(gameObject.transform.position.x < deathPos.transform.position.x){
				gameObject.transform.localScale = new Vector3(1f,1f,1f);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag=="Bullet")
		{
			Bullets tmpBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = tmpBullet.sprayBullet.damage;
			smallAlien.hits -= dmg;
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

			Destroy(other.gameObject);
		}
		// A pierce bullet deals damage but is not destroyed, so it can go on to hit other enemies.
		if(other.tag=="pierceBullet")
		{
			Bullets tmpBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = tmpBullet.sprayBullet.damage;
			smallAlien.hits -= dmg;
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}
		if(other.tag == "AlliBullet")
		{
			AlliBullet tmpBullet = other.gameObject.GetComponent<AlliBullet>();
			int dmg = tmpBullet.alliBullet.damage;
			smallAlien.hits -= dmg;
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}
		else if(other.tag == "MegaBullet")
		{

			// A mega bullet sets hits straight to 0 whatever their current value.
			smallAlien.hits = 0;
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "Bob"){
			if (charMan.bob.shield > 0){
			}
		}
		else if(other.tag == "Missle"){
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			smallAlien.hits -= missle.missle.damage;
			missle.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
		}
		else if(other.tag == "missleExplosion"){
			Misslegun tMissle = other.gameObject.GetComponent<Misslegun>();
			smallAlien.hits -= tMissle.missleExp.damage;
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
		}
		else if(other.tag == "fireBlaster")
		{
			Bullets tmpBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = tmpBullet.sprayBullet.damage;
			onFire.SetActive(true);
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			smallAlien.hits -= dmg;
			StartCoroutine(BulletAnim());
			StartCoroutine(OnFire());
			// Fire and freeze shots survive the hit while the special mode is active.
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}
		else if(other.tag == "freeze")
		{
			Bullets tmpBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = tmpBullet.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			smallAlien.hits -= dmg;
			// Each freeze hit slows the alien, but only the first starts the thaw timer, so a
			// second hit at 1 s still thaws at 1.4 s.
			smallAlien.speed = 0.17f;
			StartCoroutine(BulletAnim());
			if (isFrozen == false){
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}
		else if(other.tag == "mineExplosion"){
			smallAlien.hits -= 5;
			anim.SetBool("shot",true);
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(BulletAnim());
		}
		else if(other.tag == "Bomb"){
			// Bombs subtract a fixed 4 hits, mine explosions 5 and meteor showers all hits.
			smallAlien.hits -= 4;
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
		}
		else if(other.tag == "MeteorShower"){
			smallAlien.hits = 0;
		}
	}
	void OnTriggerStay2D(Collider2D other){

			// Continuous overlap costs one hit at most every 0.5 s; staying inside for 1.2 s gives
			// hits at 0, 0.5 and 1.0 s.
			if (other.tag == "SmallMegaBullet"){
			if (damage){
			smallAlien.hits --;
			SoundManager.PlaySFX ("Enemie_hit", false, 0, float.MaxValue, float.MaxValue);
			StartCoroutine(StepKill());
				damage = false;
			}
		}
	}

	IEnumerator StepKill(){
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}

	/// <summary>
	/// Turns the hit flash off 0.05 s after any damage.
	/// </summary>
	IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f);
		anim.SetBool("shot", false);
	}

	/// <summary>
	/// Restores normal speed and hides the frost effect after 1.4 s.
	/// </summary>
	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		smallAlien.speed = 0.35f;
	}

	/// <summary>
	/// The loop runs once: one extra hit of burn damage 0.3 s after ignition, then the flames are
	/// hidden 1 s later.
	/// </summary>
	IEnumerator OnFire(){
		for(int i = 0; i < 1; i++){
				yield return new WaitForSeconds(0.3f);
				smallAlien.hits --;
				anim.SetBool("shot",true);
				StartCoroutine(BulletAnim());
			}
		yield return new WaitForSeconds(1f);
		onFire.SetActive(false);
	}

	public int GetHits()
	{
		return smallAlien.hits;
	}

	/// <summary>
	/// Spawns a floating score label that follows the alien, showing base points or double points
	/// in combo; without a HUD root it removes only this component.
	/// </summary>
	void Points(){
		if (!charMan.isCombo){
		if (HUDRoot.go == null){
			Destroy(this);
			return;
		}
		GameObject tmp = NGUITools.AddChild(HUDRoot.go,ScorePrefab);
		tmpHudChild = tmp;
		mText = tmp.GetComponentInChildren<HUDText>();
		tmp.AddComponent<UIFollowTarget>().target = transform;
		mText.Add(smallAlien.points, Color.white, 2f);
		}
		else if (charMan.isCombo){
			if (HUDRoot.go == null){
				Destroy(this);
				return;
			}
			GameObject tmp = NGUITools.AddChild(HUDRoot.go,ScoreGold);
			tmpHudChild = tmp;
			mText = tmp.GetComponentInChildren<HUDText>();
			tmp.AddComponent<UIFollowTarget>().target = transform;
			int doubleScore = smallAlien.points*2;
			mText.Add(doubleScore, Color.white, 2f);
		}
	}

	void ParticlesDeath(){
		GameObject particles = Instantiate(Particles_Death,transform.position,Quaternion.identity) as GameObject;
		particles.SetActive(true);
	}

	/// <summary>
	/// Removes the score label before the alien itself so the label does not outlive it.
	/// </summary>
	void Death(){
		Destroy(tmpHudChild);
		Destroy(gameObject);
	}

	IEnumerator StopReverse(){
		yield return new WaitForSeconds(4f);
		Reversed = false;
		// StopCoroutine with a name only stops a coroutine that was started by that name.
		StopCoroutine("Reverse");
	}

	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}

	IEnumerator Reverse(){
		int tmpContLifePos = lifePos.Count;
		for(int i = 0; i < tmpContLifePos; i++){
			yield return new WaitForSeconds(0.05f);
			gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}

	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1f);
		// An awake alien goes through the normal kill path in Update and gives rewards; a dormant
		// one is removed without any.
		if(anim.enabled){
			smallAlien.hits = 0;
		}
		else{
			Destroy (gameObject);
		}
	}

	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}

	/// <summary>
	/// Event handlers are removed again in OnDisable so the static events never call a destroyed
	/// alien.
	/// </summary>
	void OnEnable(){
		MeteorButton.onMeteor += StartMeteor;
		CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
	}

	void OnDisable(){
		MeteorButton.onMeteor -= StartMeteor;
		CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
	}

	void HandleonExtraLifeGet ()
	{
		if(anim.enabled){
			smallAlien.hits = 0;
		}
		else{
			Destroy (gameObject);
		}
	}

	void GoBack(){
		// The trigger flag makes this run only once per alien.
		if(trigger){return;}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}

	//////////// REVENGE FX
	void RevengeFX(){
		isRevenge = true;
	}
}
