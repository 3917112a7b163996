/*
 * Controls an enemy that chases the Bob object, takes damage from many projectile tags and dies
 * through an animator flag. Update keeps its animator and collider off until it first enters the
 * camera view. After that it steers the enemy each frame toward Bob, or toward a spawner picked in
 * Start once the player is dead. OnTriggerEnter2D and the fire, freeze and step coroutines lower
 * starMan.hits, and when hits drop below one Update scores the kill once, guarded by missionCheck.
 * Static meteor and extra-life events either zero the hits or, while the enemy is still
 * off-screen, destroy it outright.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;

public class StarmanRage : MonoBehaviour {
	public EnemyProperties starMan;
	public GameObject Bob;
	public CharacterManager charMan;
	public Animator anim;
	public GameObject bulletParticle;
	public GameObject onFire;
	public GameObject onFrozen;
	public Collider2D coll;
	public GameObject[] SpawnerPos;
	GameObject deathPos;
	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
	int initLife;
	bool startColl;
	bool isFrozen;
	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;

	void Start () {
		// These are the world corners of the screen: cameraEndZone is the top-right and
		// cameraBeginZone the bottom-left, and Update uses them for its on-screen test.
		cameraEndZone = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		cameraBeginZone = Camera.main.ScreenToWorldPoint (Vector3.zero);
		starMan = new EnemyProperties (5, 1, 50, "Enemy", 0.7f);
		// initLife keeps the starting hit count so Update can tell whether the enemy has taken
		// damage.
		initLife = starMan.hits;
		// The spawner chosen here stays the retreat target for the enemy's whole life once the
		// player dies.
		deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
	}

	void Update () {
		// An enemy that lost hits while its animator was still off is destroyed at once instead of
		// playing the death animation.
		if(!anim.enabled && starMan.hits < initLife){
			startColl = true;
			coll.enabled = true;
			anim.enabled = true;		
			Destroy (gameObject);
		}
		
		if(!startColl){
			// The left edge is taken as the negated right edge. Until the enemy is first inside
			// these bounds it stays inert with animator and collider off. Once it is inside,
			// startColl latches and later exits are no longer checked.
			if(gameObject.transform.localPosition.x < -cameraEndZone.x || gameObject.transform.localPosition.x > cameraEndZone.x || gameObject.transform.localPosition.y < cameraBeginZone.y || gameObject.transform.localPosition.y > cameraEndZone.y){
				anim.enabled = false;
				coll.enabled = false;
			}else{
				coll.enabled = true;
				anim.enabled = true;
				startColl = true;
			}
		}
		
		if(starMan.hits < 1){
			anim.SetBool("death", true);
			starMan.speed = 0;
			
			// The hits test stays true on every later frame, so missionCheck is what makes the
			// scoring, kill counters and mission update run only once.
			if(missionCheck){
				SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				
				// Outside combo mode a kill adds 10 to combo plus the base points. In combo mode
				// it doubles the points, so a kill worth p scores 2p, and combo is not raised.
				if(!charMan.isCombo){
					charMan.bob.combo += 10;
					charMan.bob.score += starMan.points;
					DBManager.IncrementPlayerData("score", starMan.points);
				}else if(charMan.isCombo){
					charMan.bob.score += starMan.points*2;
					DBManager.IncrementPlayerData("score", starMan.points*2);
				}
				
				charMan.Missions(null, 1,0,0,0,null);
				onFrozen.SetActive(false);
				DBManager.IncrementPlayerData("enemykills", 1);
				missionCheck = false;
			}		
		}	
		
		if(!charMan.dead){
			// MoveTowards caps each step at speed times frame time and never overshoots the
			// target. The x scale of 1 or -1 flips the sprite to face the target and is left
			// unchanged when both x positions are equal.
			transform.position = Vector2.MoveTowards (transform.position, Bob.transform.position, starMan.speed * Time.deltaTime);
			
			if(gameObject.transform.position.x > Bob.transform.position.x){
				gameObject.transform.localScale = new Vector3(1,1,1);
			}else if(gameObject.transform.position.x < Bob.transform.position.x){
				gameObject.transform.localScale = new Vector3(-1,1,1);
			}
		}else if(charMan.dead){
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, deathPos.transform.position, starMan.speed * Time.deltaTime);
			
			if(gameObject.transform.position.x > deathPos.transform.position.x){
				gameObject.transform.localScale = new Vector3(1,1,1);
			}else if(gameObject.transform.position.x < deathPos.transform.position.x){
				gameObject.transform.localScale = new Vector3(-1,1,1);
			}
		}
	}
	
	/// <summary>
	/// Most handlers set animator layer 1 to full weight, and BulletAnim resets it after 0.05
	/// seconds, giving a short hit flash. Pierce, mega, missile-explosion, mine and bomb contacts
	/// leave the other object in place, while normal bullets, ally bullets and missiles are
	/// destroyed.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Bullet") { //normal
			var temp = other.gameObject.GetComponent<Bullets>();
			var hit = temp.sprayBullet.damage;
			starMan.hits -= hit;
			
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			
			Destroy(other.gameObject);
		}
		
		if(other.tag == "pierceBullet"){
			var temp = other.gameObject.GetComponent<Bullets>();
			var hit = temp.sprayBullet.damage;
			starMan.hits -= hit;
			
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}
		
		if (other.tag == "AlliBullet") {
			var temp = other.gameObject.GetComponent<AlliBullet>();
			var hit = temp.alliBullet.damage;
			starMan.hits -= hit;
			
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			
			Destroy(other.gameObject);
		}
		
		if(other.tag == "MegaBullet"){
			starMan.hits = 0;
			
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX("Enemie_hit");
		}
		
		if(other.tag == "Bob"){
			if(charMan.bob.shield > 0 ) {
			} 
		}
		
		if(other.tag == "Missle"){
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			
			var temp = other.gameObject.GetComponent<MissleScript>();
			starMan.hits -= temp.missle.damage;
			temp.Explosion(other.gameObject.transform);
			
			Destroy(other.gameObject);
		}
		
		if(other.tag == "missleExplosion"){
			var temp = other.gameObject.GetComponent<Misslegun>();
			starMan.hits -= temp.missleExp.damage;
			
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		
		if(other.tag == "fireBlaster") {
			var temp = other.gameObject.GetComponent<Bullets>();
			var hit = temp.sprayBullet.damage;
			
			onFire.SetActive(true);
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			starMan.hits -= hit;
			StartCoroutine(BulletAnim());
			StartCoroutine(OnFire());
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}
		
		if(other.tag == "freeze" ) {
			var temp = other.gameObject.GetComponent<Bullets>();
			var hit = temp.sprayBullet.damage;
			
			onFrozen.SetActive(true);
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			starMan.hits -= hit;
			// Freeze slows to 0.25 until OnFrozen restores the starting 0.7.
			starMan.speed = 0.25f;
			StartCoroutine(BulletAnim());
			// isFrozen stops OnFrozen timers from stacking. Repeated freeze hits keep the speed at
			// 0.25, but the restore still comes 1.4 seconds after the first hit.
			if(!isFrozen){
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}
		
		if(other.tag == "mineExplosion") {
			anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			starMan.hits -= 5;
			StartCoroutine(BulletAnim());
		}
		
		if(other.tag == "Bomb") {
			starMan.hits -= 5;
			SoundManager.PlaySFX("Enemie_hit");
		}
		if(other.tag == "MeteorShower"){
			starMan.hits = 0;
		}
		
	}
	
	void OnTriggerStay2D (Collider2D other) {
		// The damage flag limits how fast a SmallMegaBullet overlap does harm: one hit lands, then
		// StepKill re-enables damage after 0.5 seconds. Hits land at 0, 0.5 and 1.0 seconds, so
		// three land during a 1.2-second overlap.
		if(other.tag == "SmallMegaBullet" && damage){
			starMan.hits--;
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(StepKill());
			damage= false;
		}
	}
	
	IEnumerator OnFire(){
		// The loop runs once: one extra hit lands 0.3 seconds after the fire contact, and the fire
		// effect is hidden a second later. Each fireBlaster hit starts its own run.
		for(int i = 0; i < 1; i++){
			yield return new WaitForSeconds(0.3f);
			starMan.hits--;
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());
		}
		yield return new WaitForSeconds(1);
		onFire.SetActive(false);
	}
	
	IEnumerator StepKill(){
		yield return new WaitForSeconds (0.5f);
		damage = true;
	}
	
	public IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1, 0);
	}
	
	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		starMan.speed = 0.7f;
	}
	
	/// <summary>
	/// Spawns a floating score label under the HUD root that follows this enemy. It shows white
	/// base points normally, or the gold prefab with double points in combo mode. With no HUD root
	/// it removes only this component, not the enemy.
	/// </summary>
	void Points(){
		if(charMan.isCombo == false){
			if (HUDRoot.go == null){
				Destroy(this);
				return;
			}
			
			GameObject child = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
			tmpHudChild = child;
			mText = child.GetComponentInChildren<HUDText>();
			child.AddComponent<UIFollowTarget>().target = transform;
			mText.Add(starMan.points, Color.white, 2);
		}else if(charMan.isCombo){
			if (HUDRoot.go == null){
				Destroy(this);
				return;
			}
			GameObject child = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = child;
			mText = child.GetComponentInChildren<HUDText>();
			child.AddComponent<UIFollowTarget>().target = transform;
			int pointsCombo = starMan.points*2;
			mText.Add(pointsCombo, Color.white, 2);
		}
	}
	
	void ParticlesDeath() {
		GameObject particles = Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
		particles.SetActive(true);
	}
	void Death() {
		Destroy(gameObject);
	}
	
	#region Getter
	public int GetHits(){
		return starMan.hits;
	}
	#endregion
	
	#region Recorder
	int lifeTime;
	bool inReverse;
	bool Reversed;
	List<Vector2> lifePos = new List<Vector2>();
	
	IEnumerator StopReverse(){
		yield return new WaitForSeconds(4.0f);
		Reversed = false;
		StopCoroutine("Reverse");
	}
	
	bool isAlive = true;
	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}
	
	IEnumerator Reverse(){
		for(int i = 0; i < lifePos.Count; i++){
			yield return new WaitForSeconds(0.05f);
			gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}
	bool trigger = false;
	#endregion
	
	/// <summary>
	/// A second after a meteor event, an on-screen enemy is killed through the normal scoring path.
	/// One whose animator is still off is removed without any score. HandleonExtraLifeGet makes the
	/// same choice immediately.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1);
		if(anim.enabled){
			starMan.hits = 0;
		}else{
			Destroy(gameObject);
		}
	}
	
	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}
	
	/// <summary>
	/// Handlers are added while the enemy is enabled and removed in OnDisable, so the static events
	/// stop reaching disabled or destroyed enemies.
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
			starMan.hits = 0;
		}else{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// trigger is never reset, so only the first call sets Reversed and starts the four-second
	/// StopReverse timer.
	/// </summary>
	void GoBack(){
		if(trigger){return;}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}
	
	bool isRevenge;
	void RevengeFX(){
		isRevenge = true;
	}
	
	/// <summary>
	/// Both flags start true, so the first kill and the first SmallMegaBullet contact each count.
	/// </summary>
	bool missionCheck = true;
	bool damage = true;
}
