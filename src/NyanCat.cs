/*
 * Drives one enemy that flies sideways across the screen. Each time it passes the left or right
 * camera edge it steps up by a random 0.2 to 0.8 units, turns around and spawns a trail object,
 * and it is removed once it rises above the top edge. Tagged weapon colliders lower its hit count,
 * and Update checks that count every frame, running the death rewards once when it drops below 1.
 * Speed is shared state: freeze hits halve it, while edge turns and OnFrozen reset it to 3.4 or
 * 1.7 by sign. Static events from trails, the character manager and the meteor button re-arm
 * movement or force the hit count to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using SIS;

public class NyanCat : MonoBehaviour {
	/// <summary>
	/// Holds the hit count, point value and current signed speed. It is created in Start, so Update
	/// and the trigger handlers depend on Start having run.
	/// </summary>
	EnemyProperties cat;
	public CharacterManager charMan;
	public GameObject SpecialFuel;
	public Animator anim;
	public GameObject trail;
	public GameObject trailRight;
	NyanTrail nyanTrailScript;
	public GameObject TrailParent;
	public GameObject bulletParticle;
	public GameObject onFrozen;
	public GameObject onFire;
	/// <summary>
	/// True when the enemy spawned at positive x, which also mirrors its sprite in Start. In Update
	/// it changes only the order in which the two edges are checked.
	/// </summary>
	public bool left = false;
	/// <summary>
	/// Set while a freeze slowdown is active, so edge turns use half speed and later freeze hits do
	/// not start another OnFrozen timer.
	/// </summary>
	private bool isFrozen = false;

	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
  /// <summary>
  /// Allows one edge turn. Each turn clears it, and only NyanTrail's onTrailCheck event sets it
  /// again, so until then the enemy keeps flying past the edge.
  /// </summary>
  public bool startMove = true;

	HUDText mText;
	/// <summary>
	/// Floating score label created by Points and destroyed together with the enemy in Death.
	/// </summary>
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;

	public delegate void SendFxDetail ();
	public static event SendFxDetail sendFxDetail;


	private int lifeTime; // counter for the object age (start at 0)
	private bool inReverse; // is recorder inReverse
	private List<Vector2> lifePos = new List<Vector2>();
	private bool Reversed = false; // isReversed bool to find out if the recorder is reversed
	private bool isRevenge = false;
	private bool isAlive = true;
	private bool trigger = false;
	/// <summary>
	/// Gates the death block in Update so kills, score, fuel and mission progress are counted once,
	/// even though hits stays below 1 on every later frame.
	/// </summary>
	bool missionCheck = true;
	/// <summary>
	/// Cooldown flag for SmallMegaBullet contact damage, which StepKill sets back after 0.5
	/// seconds.
	/// </summary>
	bool damage = true;

	// Use this for initialization
	void Start () {
		// With z at 0, the upper-right screen corner gives the world-space right and top limits,
		// and the lower-left corner on the next line gives the left limit.
		cameraEndZone= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		cameraBeginZone= Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));

		cat = new EnemyProperties(4,1,100,"Enemy",-3.4f);
		// Enemies spawned right of x 0 are mirrored to face left and flagged. At exactly 0 or
		// below, nothing changes.
		if(transform.position.x > 0) {
			transform.localScale = new Vector3 (-transform.localScale.x,transform.localScale.y,transform.localScale.z);
			left = true;
		}else if(transform.position.x < 0){
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Hits below 1 means dead: the death animation starts and speed drops to 0, so the body
		// stays in place while the animation plays.
		if (cat.hits < 1) {
			anim.SetBool("death",true);
			cat.speed = 0;
			if(missionCheck == true){
			SoundManager.PlaySFX ("enemie_death");
			charMan.bob.kills ++;
			charMan.bob.meteorKills ++;
			charMan.bob.waveKills ++;
				// Destroy is deferred to the end of the frame, so childCount stays the same during
				// the loop and every trail under TrailParent is removed.
				if(TrailParent.transform.childCount > 0){
					for(int i =0; i < TrailParent.transform.childCount; i++){
					 Destroy(TrailParent.transform.GetChild (i).gameObject);
					}
				}
			// Fuel appears at a random point inside x -2.4 to 2.4 and y -0.35 to 2.4, and only
			// when the special mode is not already on.
			if(!charMan.isSpecial){
				GameObject newFuel = Instantiate(SpecialFuel,new Vector3(UnityEngine.Random.Range(-2.4f,2.4f),UnityEngine.Random.Range(-0.35f,2.4f),0),Quaternion.identity) as GameObject;
				newFuel.SetActive(true);
			}
				// Outside a combo, a kill adds 10 to the combo counter plus the base points.
				// Inside a combo it adds double points without raising the combo counter, and the
				// stored score gets the same amount.
				if(!charMan.isCombo){
					charMan.bob.combo += 10;
					charMan.bob.score+= cat.points;
						DBManager.IncrementPlayerData ("score",cat.points);
				}else if(charMan.isCombo){
					charMan.bob.score+= (cat.points*2);
						DBManager.IncrementPlayerData ("score",cat.points*2);
				}
				charMan.Missions(null, 1, 0, 0, 0, null);
				onFrozen.SetActive(false);
				DBManager.IncrementPlayerData ("enemykills",1);
				missionCheck = false;

			}
			
		}
		// Moves along local right by speed each frame, so the sign of cat.speed sets the direction
		// and 0 stops it.
		this.gameObject.transform.Translate (Vector2.right * cat.speed * Time.deltaTime);

    // At an edge the enemy is lifted, faced back toward the screen and given the inbound speed.
    // For example, past the right edge it gets -3.4, or -1.7 while frozen, and the trail prefab
    // spawned matches that direction.
    if(startMove){
			if(left == false){
				if(transform.position.x > cameraEndZone.x) {
						transform.position = new Vector3(transform.position.x,transform.position.y+UnityEngine.Random.Range(0.2f,0.8f),transform.position.z);
						transform.localScale = new Vector3 (-1.3f,transform.localScale.y,transform.localScale.z);
						if(isFrozen == false){
							cat.speed = -3.4f;
						}else if(isFrozen == true){
							cat.speed = -1.7f;
						}
						GameObject newTrail = Instantiate(trailRight,this.transform.position,Quaternion.identity) as GameObject;
						NyanTrail nextTrail = newTrail.GetComponent<NyanTrail>();
						nextTrail.cat = this.gameObject;
						newTrail.SetActive (true);
            startMove = false;
				}
				if(transform.position.x < cameraBeginZone.x) {
						transform.position = new Vector3(transform.position.x,transform.position.y+UnityEngine.Random.Range(0.2f,0.8f),transform.position.z);
						transform.localScale = new Vector3 (1.3f,transform.localScale.y,transform.localScale.z);
						if(isFrozen == false){
							cat.speed = 3.4f;
						}else if(isFrozen == true){
							cat.speed = 1.7f;
						}
						GameObject newTrail = Instantiate(trail,this.transform.position,Quaternion.identity) as GameObject;
						NyanTrail nextTrail = newTrail.GetComponent<NyanTrail>();
						nextTrail.cat = this.gameObject;
						newTrail.SetActive (true);
            startMove = false;
				}
			}else{
				if(transform.position.x < cameraBeginZone.x) {
						transform.position = new Vector3(transform.position.x,transform.position.y+UnityEngine.Random.Range(0.2f,0.8f),transform.position.z);
						transform.localScale = new Vector3 (1.3f,transform.localScale.y,transform.localScale.z);
						if(isFrozen == false){
							cat.speed = 3.4f;
						}else if(isFrozen == true){
							cat.speed = 1.7f;
						}
						GameObject newTrail = Instantiate(trail,this.transform.position,Quaternion.identity) as GameObject;
						NyanTrail nextTrail = newTrail.GetComponent<NyanTrail>();
						nextTrail.cat = this.gameObject;
						newTrail.SetActive (true);
            startMove = false;
				}
				if(transform.position.x > cameraEndZone.x) {
						transform.position = new Vector3(transform.position.x,transform.position.y+UnityEngine.Random.Range(0.2f,0.8f),transform.position.z);
						transform.localScale = new Vector3 (-1.3f,transform.localScale.y,transform.localScale.z);
						if(isFrozen == false){
							cat.speed = -3.4f;
						}else if(isFrozen == true){
							cat.speed = -1.7f;
						}

						GameObject newTrail = Instantiate(trailRight,this.transform.position,Quaternion.identity) as GameObject;
						NyanTrail nextTrail = newTrail.GetComponent<NyanTrail>();
						nextTrail.cat = this.gameObject;
						newTrail.SetActive (true);
            startMove = false;
				}
			}
		}
		// Once the stepping has carried it above the top limit, the enemy is removed.
		if(transform.position.y > cameraEndZone.y){
			Destroy(this.gameObject);
		}
		
	}
	/// <summary>
	/// Each tag applies its own damage. Projectiles read damage from their component, MegaBullet
	/// and MeteorShower set hits to 0, mineExplosion takes 5 and Bomb takes 4. The death itself
	/// happens in the next Update.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Bullet"){
			Bullets bullet = other .gameObject.GetComponent<Bullets>();
			int damage = bullet.sprayBullet.damage;
			cat.hits -= damage;
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			
			StartCoroutine (BulletAnim ());
			Instantiate(bulletParticle, other.gameObject.transform.position,Quaternion.identity);
			Destroy(other.gameObject);
		}else if(other.tag == "AlliBullet"){
			AlliBullet alliBullet= other .gameObject.GetComponent<AlliBullet>();
			int damage = alliBullet.alliBullet.damage;
			cat.hits -= damage;
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			StartCoroutine (BulletAnim ());
			Instantiate(bulletParticle, other.gameObject.transform.position,Quaternion.identity);
			Destroy(other.gameObject);
		}else if(other.tag == "pierceBullet"){
			Bullets bullet = other .gameObject.GetComponent<Bullets>();
			int damage = bullet.sprayBullet.damage;
			cat.hits -= damage;
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			
			StartCoroutine (BulletAnim ());
			Instantiate(bulletParticle, other.gameObject.transform.position,Quaternion.identity);
		}else if(other.tag == "MegaBullet"){

			cat.hits = 0;
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			
			StartCoroutine (BulletAnim ());
		}else if(other.tag == "Bob"){
			if(charMan.bob.shield > 0){
				}
		}else if(other.tag == "Missle"){
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			StartCoroutine (BulletAnim ());

			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			cat.hits -= missle.missle.damage;
			missle.Explosion (other.gameObject.transform);
			Destroy(other.gameObject);
		}else if(other.tag == "missleExplosion"){
			Misslegun missleEx = other.gameObject.GetComponent<Misslegun>();
			cat.hits -= missleEx.missleExp.damage;
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			StartCoroutine (BulletAnim ());
		}else if(other.tag == "mineExplosion"){
			cat.hits -= 5;
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			
			StartCoroutine (BulletAnim ());
		}else if(other.tag == "freeze"){
			Bullets freezeBullet = other.gameObject.GetComponent<Bullets>();
			int dmg = freezeBullet.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			cat.hits -= dmg;
			cat.speed = cat.speed/2;
			
			StartCoroutine (BulletAnim ());
			if(isFrozen == false){
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "fireBlaster"){
			Bullets fireBullet = other.gameObject.GetComponent<Bullets>();
			int damage = fireBullet.sprayBullet.damage;
			onFire.SetActive(true);
			anim.SetBool ("shot", true);
			SoundManager.PlaySFX ("Enemie_hit");
			cat.hits-=damage;
			
			StartCoroutine (BulletAnim ());
			StartCoroutine(OnFire());
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "Bomb"){
			cat.hits -= 4;
			SoundManager.PlaySFX ("Enemie_hit");
		}else if(other.tag == "MeteorShower"){
			cat.hits = 0;
		}
	}

	/// <summary>
	/// While a SmallMegaBullet overlaps, at most one hit is removed every 0.5 seconds, because the
	/// damage flag blocks further hits until StepKill sets it back.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if(other.tag == "SmallMegaBullet" && damage == true){
			cat.hits --;
			StartCoroutine(StepKill());
			damage = false;

		}
	}

	/// <summary>
	/// After 1.4 seconds, ends the slowdown and restores full speed in the current direction. A
	/// speed of exactly 0, as after death, stays 0.
	/// </summary>
	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		if(cat.speed>0){
			cat.speed = 3.4f;
		}else if(cat.speed<0){
			cat.speed = -3.4f;
		}
		
	}

	IEnumerator StepKill(){
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}

	/// <summary>
	/// Turns the hit-flash animation flag off 0.05 seconds after a hit.
	/// </summary>
	IEnumerator BulletAnim () {
		yield return new WaitForSeconds(0.05f);
		anim.SetBool ("shot", false);
	}

	/// <summary>
	/// The loop runs once: after 0.3 seconds one more hit is taken with a flash, and the fire
	/// effect is hidden a second later. Each fireBlaster hit starts its own run.
	/// </summary>
	IEnumerator OnFire () {
		for(int i =0; i<1; i++){
			yield return new WaitForSeconds(0.3f);
			cat.hits --;
			anim.SetBool ("shot", true);
			StartCoroutine (BulletAnim ());
		}
		yield return new WaitForSeconds(1f);
		onFire.SetActive(false);
	}

	/// <summary>
	/// Trails made here and in NextTrail are parented to TrailParent, which lets the death block in
	/// Update remove them. The trails spawned in Update are not parented.
	/// </summary>
	IEnumerator CreatTrail () {
		GameObject tmpTrail = Instantiate(trail,this.transform.position,Quaternion.identity) as GameObject;
		tmpTrail.transform.parent = TrailParent.transform;
		tmpTrail.SetActive (true);
		nyanTrailScript = tmpTrail.GetComponent<NyanTrail>();
		nyanTrailScript.cat = this.gameObject;
		yield return 0;
	}

	IEnumerator CreatTrailLeft () {
		GameObject tmpTrail = Instantiate(trail,this.transform.position,Quaternion.identity) as GameObject;
		tmpTrail.transform.parent = TrailParent.transform;
		tmpTrail.SetActive (true);
		nyanTrailScript = tmpTrail.GetComponent<NyanTrail>();
		nyanTrailScript.cat = this.gameObject;
		nyanTrailScript.trailSpeed *= 1;
		yield return 0;
	}

	/// <summary>
	/// Turns the enemy around in place: lifts it 0.4 units, reverses speed and facing, then after
	/// 0.2 seconds spawns a parented trail with its trailSpeed negated. NextTrailLeft does the same
	/// but keeps the trail speed's sign.
	/// </summary>
	IEnumerator NextTrail () {
		transform.position = new Vector3(transform.position.x,transform.position.y + 0.4f,transform.position.z);
		cat.speed *= -1;
		transform.localScale = new Vector3 (transform.localScale.x *-1,transform.localScale.y, transform.localScale.z);
		yield return new WaitForSeconds(0.2f);

		GameObject tmpTrail = Instantiate(trail,this.transform.position,Quaternion.identity) as GameObject;
		tmpTrail.transform.parent = TrailParent.transform;
		tmpTrail.SetActive (true);
		nyanTrailScript = tmpTrail.GetComponent<NyanTrail>();
		nyanTrailScript.cat = this.gameObject;

		nyanTrailScript.trailSpeed *= -1;
		
	}

	IEnumerator NextTrailLeft () {
		transform.position = new Vector3(transform.position.x,transform.position.y + 0.4f,transform.position.z);
		cat.speed *= -1;
		transform.localScale = new Vector3 (transform.localScale.x *-1,transform.localScale.y, transform.localScale.z);
		yield return new WaitForSeconds(0.2f);

		GameObject tmpTrail = Instantiate(trail,this.transform.position,Quaternion.identity) as GameObject;
		tmpTrail.transform.parent = TrailParent.transform;
		tmpTrail.SetActive (true);
		nyanTrailScript = tmpTrail.GetComponent<NyanTrail>();
		nyanTrailScript.cat = this.gameObject;

		nyanTrailScript.trailSpeed *= 1;
		
	}

	/// <summary>
	/// Remaining hit count, which is 0 or less after death.
	/// </summary>
	public int GetHits(){
		return cat.hits;
		}

	/// <summary>
	/// Shows a floating score label that follows the enemy, gold with doubled points in combo mode.
	/// If the HUD root is missing, only this script component is destroyed and no label appears.
	/// </summary>
	private void Points(){
		if (!charMan.isCombo) {
			if (HUDRoot.go == null) {
				Destroy (this);
				return;
			}

			GameObject go = NGUITools.AddChild (HUDRoot.go, ScorePrefab);
			tmpHudChild = go;
			mText = go.GetComponentInChildren<HUDText>();
			
			UIFollowTarget follow = go.AddComponent <UIFollowTarget>();
			follow.target = this.transform;
			
			mText.Add (cat.points, Color.white, 2f);
		}else if(charMan.isCombo){
			if (HUDRoot.go == null)
			{
				Destroy(this);
				return;
			}
			GameObject go = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = go;
			mText = go.GetComponentInChildren<HUDText>();
			
			UIFollowTarget follow = go.AddComponent<UIFollowTarget>();
			follow.target = this.transform;
			int points2 = cat.points * 2;
			mText.Add(points2, Color.white, 2f);
		}

	}

	private void ParticlesDeath () {

		GameObject tmp = Instantiate(Particles_Death,this.transform.position,Quaternion.identity) as GameObject;
		tmp.SetActive(true);
	}

	/// <summary>
	/// Removes the score label and then the enemy itself.
	/// </summary>
	private void Death(){
	
		Destroy(tmpHudChild);
		Destroy(this.gameObject);
	}

  /// <summary>
  /// After 4 seconds, clears the reversed state and stops the Reverse coroutine by name.
  /// </summary>
  IEnumerator StopReverse(){
		yield return new WaitForSeconds (4f);
		Reversed = false;
		StopCoroutine ("Reverse");
	}
	
	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;	
	}
  /// <summary>
  /// Every 0.05 seconds, moves the enemy to the recorded position at lifeTime and steps lifeTime
  /// back by one, once per stored position.
  /// </summary>
  IEnumerator Reverse(){
		for(int i = 0 ;i < lifePos.Count;i++){
			yield return new WaitForSeconds(0.05f);
			this.gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}
  /// <summary>
  /// One second after the meteor event, the hit count is set to 0, so the next Update runs the
  /// normal death rewards.
  /// </summary>
  IEnumerator MeteorDest () {
		yield return new WaitForSeconds(1f);
		cat.hits = 0;
	}

  void StartMeteor () {
		StartCoroutine ("MeteorDest");
	}

  /// <summary>
  /// Static event handlers are added on enable and removed on disable, so a disabled or destroyed
  /// enemy is not called.
  /// </summary>
  void OnEnable () {
    NyanTrail.onTrailCheck += HandleonTrailCheck;
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}

  void OnDisable () {
		NyanTrail.onTrailCheck -= HandleonTrailCheck;
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	/// <summary>
	/// An extra life kills this enemy through the normal death path, score included.
	/// </summary>
	void ExtraDestroy(){
		cat.hits = 0;
	}

  /// <summary>
  /// A trail signalling back re-arms the next edge turn.
  /// </summary>
  private void HandleonTrailCheck(){
    startMove = true;
  }

	/// <summary>
	/// The trigger flag lets this run once per instance. It marks the object reversed and starts
	/// the 4-second StopReverse timer.
	/// </summary>
	void GoBack(){
		if(trigger == true){
			return;
		}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;	
	}

	void RevengeFX () {
		isRevenge = true;
	}
	
}
