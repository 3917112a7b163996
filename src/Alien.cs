/*
 * An enemy that chases the object in Bob, loses hit points to projectiles and blasts (told apart
 * by collider tag), and pays out score and kill counts once its hits drop below 1. Until it first
 * enters the camera view, Update keeps its animator and collider off; entering latches startColl
 * and turns both on. Hit effects run as short coroutines that reset the "shot" flag, undo the
 * freeze slow or deal burn damage. While enabled, it listens to the meteor and extra-life events,
 * which kill it if its animator is on and destroy it otherwise.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using SIS;

/// <summary>
/// Plain holder for an enemy's stats; both Alien and BigRocks fill one in Start and then count hits
/// down in it.
/// </summary>
public class EnemyProperties
{
	public EnemyProperties(int Hits, int Damage, int Points,string Type, float Speed)
	{
		hits = Hits;
		damage = Damage;
		points = Points;
		type = Type;
		speed = Speed;
	}
	public EnemyProperties()
	{}

	public int hits {get;set;}
	public int damage {get;set;}
	public int points {get;set;}
	public float speed {get;set;}
	public string type {get;set;}

	/// <summary>
	/// Virtual so a derived stats type can report hits differently; here it just returns the stored
	/// value.
	/// </summary>
	public virtual int GetHits(){
		return hits;
	}
}

public class Alien : MonoBehaviour {

	public EnemyProperties alien;
	public GameObject Bob;

	public CharacterManager charMan;

	public GameObject child;
	public Animator anim;

	public GameObject BulletParent;
	public GameObject bulletParticle;
	public GameObject onFire;
	public GameObject onFrozen;
	public Collider2D coll;

	public GameObject[] SpawnerPos;
	GameObject deathPos;

	int initLife;

	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;

	bool startColl = false;

	bool isFrozen;

	HUDText mText; 

	GameObject tmpHudChild;


	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;

	List<Vector2>lifePos = new List<Vector2>();

	int lifeTime;
	bool inReverse;
	bool Reversed;
	bool isRevenge;
	bool isAlive = true;
	bool trigger;

	public bool damage = true;

	bool missionCheck = true;

	public delegate void SendFxDetail();
	public static event SendFxDetail sendFxDetail;

	// Use this for initialization
	void Start () {
		// World position of the top-right screen corner, used as the right and top bounds in
		// Update.
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		// World position of the bottom-left screen corner; only its y is used, as the bottom
		// bound.
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
		
		// 4 hits, 1 damage, 20 points, and 0.35 world units per second of chase speed.
		alien = new EnemyProperties(4,1,20,"Enemy",0.35f);

		// Starting hits, kept so Update can tell whether the alien was damaged before it ever came
		// on screen.
		initLife = alien.hits;

		// Retreat target used once the player is dead; the int Range excludes its upper bound, so
		// any index is valid.
		deathPos = SpawnerPos[UnityEngine.Random.Range(0,SpawnerPos.Length)];
	}
	
	// Update is called once per frame
	void Update () {	

		// The animator is off only while the alien has not yet entered the screen; if it was
		// damaged there (for example a meteor shower setting hits to 0, below 4), it is removed
		// with no reward.
		if(anim.enabled == false)
		{
			if(alien.hits < initLife){
				startColl = true;
				coll.enabled = true;
				anim.enabled = true;
				GameObject.Destroy(this.gameObject);
			}
		}

		if(!startColl){
			// The left bound is the negated right edge rather than cameraBeginZone.x, so the check
			// is symmetric about world x = 0.
			if(this.gameObject.transform.localPosition.x < -cameraEndZone.x
			 || this.gameObject.transform.localPosition.x > cameraEndZone.x
			 || this.gameObject.transform.localPosition.y < cameraBeginZone.y
			 || this.gameObject.transform.localPosition.y > cameraEndZone.y ){
				anim.enabled = false;
				coll.enabled = false;
			}else{
				coll.enabled = true;
				anim.enabled = true;
				startColl = true;
			}
		}

		// Runs every frame once dead; the kill animation plays and speed is held at 0, while
		// missionCheck limits the rewards below to the first such frame.
		if(alien.hits < 1){
			anim.SetBool("kill",true);
			alien.speed = 0;
			if(missionCheck){
				SoundManager.PlaySFX("enemie_death"); 
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;

				// Outside combo a kill adds 10 combo and 20 points; in combo it adds 40 points and
				// no combo.
				if(!charMan.isCombo)
				{
					charMan.bob.combo += 10;
					charMan.bob.score += alien.points;
					DBManager.IncrementPlayerData("score",alien.points); //Global score
				}else if(charMan.isCombo)
				{
					charMan.bob.score += (alien.points * 2);
					DBManager.IncrementPlayerData("score",alien.points * 2); //Global score
				}
				
				charMan.Missions(null,1,0,0,0,null);
				onFrozen.SetActive(false);

				DBManager.IncrementPlayerData("enemykills",1); //Global kills

				missionCheck = false;
			}
		}

		if(charMan.dead == false){
			// MoveTowards never overshoots, so the alien stops on Bob rather than jittering past
			// it.
			this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position,Bob.transform.position,alien.speed * Time.deltaTime);
			// Flips the sprite to face its target; when x positions are equal the previous facing
			// is kept.
			if(this.gameObject.transform.position.x > Bob.transform.position.x){
				this.gameObject.transform.localScale = new Vector3(-1,1,1);
			}else if(this.gameObject.transform.position.x < Bob.transform.position.x){
				this.gameObject.transform.localScale = new Vector3(1,1,1);
			}

			if(alien.hits == 1 && BulletParent.transform.childCount > 0){
			}
			

		}else if(charMan.dead == true ){
			this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position,deathPos.transform.position,alien.speed * Time.deltaTime);
			if(this.gameObject.transform.position.x > deathPos.transform.position.x){
				this.gameObject.transform.localScale = new Vector3(-1,1,1);
			}else if(this.gameObject.transform.position.x < deathPos.transform.position.x){
				this.gameObject.transform.localScale = new Vector3(1,1,1);
			}
		}
	}

	/// <summary>
	/// Each tag sets its own damage; most also raise the "shot" animator flag and start BulletAnim
	/// to clear it 0.05 seconds later. Death is not handled here, only by the hits &lt; 1 check in
	/// Update.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Bullet"){
			Bullets tmpBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = tmpBullet.sprayBullet.damage;
				alien.hits -= dmg;
			
			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());
			
			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
			GameObject.Destroy(other.gameObject);
		
		}else if(other.tag == "AlliBullet"){
			AlliBullet AlliBull =  other.gameObject.GetComponent<AlliBullet>();
			int dmg2 = AlliBull.alliBullet.damage;
			alien.hits -= dmg2;

			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());

			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);			
			GameObject.Destroy(other.gameObject);
		
		}else if(other.tag == "pierceBullet"){
			Bullets tmpBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = tmpBullet.sprayBullet.damage;
				alien.hits -= dmg;

			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());

			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
		}else if(other.tag == "MegaBullet"){
			// Instant kill regardless of remaining hits.
			alien.hits = 0;

			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());				
		}else if(other.tag == "Bob"){
			if(charMan.bob.shield > 0){
			}					
		}else if(other.tag == "Missle"){
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
				alien.hits -= missle.missle.damage;
			
			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());
			
			missle.Explosion(other.gameObject.transform);
				GameObject.Destroy(other.gameObject);					
		}else if(other.tag == "fireBlaster"){
			Bullets tmpBullets = other.gameObject.GetComponent<Bullets>();
			int dmg3 = tmpBullets.sprayBullet.damage;
			onFire.SetActive(true);
			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
				alien.hits -= dmg3;
			StartCoroutine(BulletAnim());
			StartCoroutine(OnFire());	
			
			// In special mode fire and freeze shots survive the hit and keep going.
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "freeze"){
			Bullets tmpBullets = other.gameObject.GetComponent<Bullets>();
			int dmg4 = tmpBullets.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
				alien.hits -= dmg4;
				// Slows from 0.35 to 0.25; isFrozen keeps a single OnFrozen timer running, so
				// repeated freezes do not extend it.
				alien.speed = 0.25f;
			StartCoroutine(BulletAnim());

			if(!isFrozen){
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}

			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "missleExplosion"){
			Misslegun misle = other.gameObject.GetComponent<Misslegun>();
				alien.hits -= misle.missleExp.damage;
				
			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());	
		}else if(other.tag == "mineExplosion"){
				// Mines and bombs deal fixed damage (5 and 4) instead of reading it from the other
				// object.
				alien.hits -= 5;
				
			anim.SetBool("shot",true);
			SoundManager.PlaySFX("Enemie_hit"); 
			StartCoroutine(BulletAnim());	
		}else if(other.tag == "Bomb"){
				alien.hits -= 4;
				
			SoundManager.PlaySFX("Enemie_hit"); 
		}else if(other.tag == "MeteorShower"){
			alien.hits = 0;
		}
	}

	/// <summary>
	/// While overlapping a small mega bullet, the damage flag limits it to 1 hit per 0.5 seconds,
	/// reopened by StepKill.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if(other.tag == "SmallMegaBullet"){
			if(damage){
				alien.hits--;
			
				SoundManager.PlaySFX("Enemie_hit"); 
				StartCoroutine(StepKill());
				damage = false;
			}					
		}
	}

	IEnumerator StepKill()
	{
		yield return new WaitForSeconds(0.5f);
		damage = true;	
	}

	void OnParticleCollision(GameObject other){
		Debug.Log(other.name);
	}

	IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f);
		anim.SetBool("shot",false);
	}

	/// <summary>
	/// After 1.4 seconds the slow is lifted and speed is set back to the base 0.35.
	/// </summary>
	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		alien.speed = 0.35f;
	}

	/// <summary>
	/// The loop runs once: 0.3 seconds after ignition one extra hit is taken, and the flame effect
	/// is hidden a second later.
	/// </summary>
	IEnumerator OnFire(){
		int count = 0;
		while(count < 1){
			yield return new WaitForSeconds(0.3f);
			alien.hits--;
			anim.SetBool("shot",true);
			StartCoroutine(BulletAnim());
			count++;
		}		

		yield return new WaitForSeconds(1f);
		onFire.SetActive(false);
	}

	public int GetHits(){
		return alien.hits;
	}

	/// <summary>
	/// Spawns floating score text under the HUD root that follows this alien; in combo it uses the
	/// gold prefab and shows double points (40). With no HUD root, only this component is removed.
	/// </summary>
	void Points(){
		if(!charMan.isCombo){
			if(HUDRoot.go == null){
				Destroy(this);
				return;
			}

			GameObject temp = NGUITools.AddChild(HUDRoot.go,ScorePrefab);
			// Kept so Death can remove the floating text together with the alien.
			tmpHudChild = temp;
			mText = temp.GetComponentInChildren<HUDText>();
			temp.AddComponent<UIFollowTarget>().target = transform;
			mText.Add(alien.points, Color.white, 2f);
		}else if (charMan.isCombo){

			if(HUDRoot.go == null){
				Destroy(this);
				return;
			}

			GameObject temp = NGUITools.AddChild(HUDRoot.go,ScoreGold);
			tmpHudChild = temp;
			mText = temp.GetComponentInChildren<HUDText>();
			temp.AddComponent<UIFollowTarget>().target = transform;
			int doubleScore = alien.points * 2;
			mText.Add(doubleScore, Color.white, 2f);
		}
	}

	void ParticlesDeath(){
		GameObject tmpParticle = (Instantiate(Particles_Death,transform.position,Quaternion.identity) as GameObject);
		tmpParticle.SetActive(true);
	}

	void Death(){
		Destroy(tmpHudChild);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// After 4 seconds clears Reversed and stops the coroutine started under the name "Reverse".
	/// </summary>
	IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4f);
		Reversed = false;
		StopCoroutine("Reverse");
	}

	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}

	/// <summary>
	/// Every 0.05 seconds moves the alien one step back through lifePos, starting at index lifeTime
	/// and counting down, for as many steps as there are entries.
	/// </summary>
	IEnumerator Reverse(){
		int y = 0;
		while(y < lifePos.Count){
			yield return new WaitForSeconds(0.05f);
			this.gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
			y++;
		}
	}

	/// <summary>
	/// One second after a meteor, an on-screen alien is killed through Update so it still pays out;
	/// one still off screen is simply destroyed.
	/// </summary>
	IEnumerator MeteorDest()
	{
		yield return new WaitForSeconds(1f);
		if(anim.enabled)
		{
			alien.hits = 0;
		}else
		{
			Destroy(this.gameObject);
		}
	}

	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling aliens
	/// that are disabled or destroyed.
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
		if(anim.enabled)
		{
			alien.hits = 0;
		}else
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// trigger makes this run once per alien; Reversed stays set for 4 seconds.
	/// </summary>
	void GoBack(){
		if(trigger)return;
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}

	void RevengeFX(){
		isRevenge = true;
	}
}
