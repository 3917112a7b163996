/*
 * Drives a homing enemy: each frame it moves toward and faces the player object, or, once the
 * character manager reports the player dead, a spawner point picked at random in Start. Trigger
 * contacts with projectiles, blasts and power effects subtract from the hit count in iceRock. When
 * hits drops below 1, Update plays the death animation, stops movement and awards kills, score and
 * mission progress once, guarded by missionCheck. Short coroutines end the hit flash, burning,
 * freezing and the contact-damage cooldown. Meteor and extra-life events, subscribed while
 * enabled, zero the hits or destroy an object whose animator is off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IceRock_Fake : MonoBehaviour
{

	/// <summary>
	/// Replaced with fresh values in Start, so whatever was assigned here before Start is
	/// discarded.
	/// </summary>
	public EnemyProperties iceRock;
	public GameObject Bob;
	public CharacterManager charMan;
	public Animator anim;
	public GameObject bulletParticle;
	public GameObject onFire,onFrozen;
	public GameObject[] iceCharts;
	public Collider2D coll;
	public GameObject[] SpawnerPos;
	/// <summary>
	/// Picked once in Start and used as the destination after the player dies.
	/// </summary>
	private GameObject deathPos;

	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;

	private bool isFrozen;
	/// <summary>
	/// Cleared after the first death pass so rewards are not granted again on later frames while
	/// hits stays below 1.
	/// </summary>
	private bool missionCheck=true;
	private HUDText mText;
	private GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;
	/// <summary>
	/// Cooldown gate for SmallMegaBullet contact damage: cleared on a hit and restored by StepKill
	/// after 0.5 s, so staying inside deals about one hit per half second.
	/// </summary>
	private bool damage=true;
	private	List<Vector2> lifePos=new List<Vector2>();
	private int lifeTime;
	bool inReverse;
	private bool Reversed;
	bool isRevenge;
	bool trigger;
	bool isAlive=true;
	// Use this for initialization
	void Start ()
	{
		iceRock=new EnemyProperties(4,1,30,"frosty",0.5f);
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1;
		// an empty array would make index 0 out of range.
		deathPos=SpawnerPos[Random.Range(0,SpawnerPos.Length)];
	}

	// Update is called once per frame

	void Update ()
	{

		// Overkill can push hits negative, which still counts as dead here.
		if(iceRock.hits<1){										
			anim.SetBool("death",true);
			// With speed 0 the MoveTowards calls below hold the rock in place during the death
			// animation.
			iceRock.speed=0;
			if(missionCheck){
				SoundManager.PlaySFX ("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				// With p points, a normal kill adds p score and 10 combo; a combo kill adds 2p
				// score and no combo.
				if(!charMan.isCombo){
					charMan.bob.combo+=10f;
					charMan.bob.score+=iceRock.points;					
					SIS.DBManager.IncrementPlayerData("score",iceRock.points);
				}
				else if(charMan.isCombo){
					charMan.bob.score+=iceRock.points*2;					
					SIS.DBManager.IncrementPlayerData("score",iceRock.points*2);
				}
				charMan.Missions (null,  1, 0, 0,0,null);
				onFrozen.SetActive(false);
				SIS.DBManager.IncrementPlayerData("enemykills",1);
				missionCheck=false;
			}
		}
		if (charMan.dead==false) {
			// MoveTowards never overshoots, so the rock stops on the player when speed*deltaTime
			// exceeds the remaining distance.
			transform.position= Vector2.MoveTowards(transform.position,Bob.transform.position,iceRock.speed*Time.deltaTime);

			// The y-scale flips when the target is to the left, where the heading nears 180°, so
			// the sprite is not drawn upside down; equal x keeps the last scale.
			if(transform.position.x<Bob.transform.position.x){
				transform.localScale=new Vector3(-1f,1f,1f);
			}
			else if(transform.position.x>Bob.transform.position.x){
				transform.localScale=new Vector3(-1f,-1f,1f);
			}		

			Vector3 targetPos=Bob.transform.position-transform.position;
			targetPos.Normalize();
			// Atan2 of the unit direction gives the heading in degrees, e.g. a target straight
			// above gives (0,1) and 90°.
			float angle=Mathf.Atan2(targetPos.y,targetPos.x)*Mathf.Rad2Deg;	
			transform.rotation=Quaternion.Euler(0,0,angle);
		}
		else if(charMan.dead==true){
			// Same move, flip and turn logic as above, aimed at deathPos instead of the player.
			gameObject.transform.position= Vector3.MoveTowards(gameObject.transform.position,deathPos.transform.position,iceRock.speed*Time.deltaTime);

			if(gameObject.transform.position.x<deathPos.transform.position.x){
				gameObject.transform.localScale=new Vector3(-1f,1f,1f);
			}
			else if(gameObject.transform.position.x>deathPos.transform.position.x){
				gameObject.transform.localScale=new Vector3(-1f,-1f,1f);
			}		

			Vector3 targetPos=deathPos.transform.position-transform.position;
			targetPos.Normalize();
			float angle=Mathf.Atan2(targetPos.y,targetPos.x)*Mathf.Rad2Deg;	
			transform.rotation=Quaternion.Euler(0,0,angle);
		}

	}

	void OnTriggerEnter2D (Collider2D other)
	{

		// Plain bullets deal their damage and are destroyed; pierce bullets below deal damage but
		// are left alive.
		if(other.tag == "Bullet"){
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damagebullet=bullet.sprayBullet.damage;
			iceRock.hits -= damagebullet;
			// Weight 1 on layer 1 shows the hit flash; BulletAnim sets it back to 0 after 0.05 s.
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());		

			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
			Destroy(other.gameObject);	

		}
		else if(other.tag=="pierceBullet"){
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damagebullet=bullet.sprayBullet.damage;
			iceRock.hits-=damagebullet;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());	
			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
		}


		else if(other.tag == "AlliBullet"){
			AlliBullet bullet=other.gameObject.GetComponent<AlliBullet>();
			int damageAlli=bullet.alliBullet.damage;
			iceRock.hits-=damageAlli;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle,other.gameObject.transform.position,Quaternion.identity);
			Destroy(other.gameObject);	
		}

		else if(other.tag=="MegaBullet"){
			// Kills outright whatever hits remain; the MegaBullet itself is not destroyed.
			iceRock.hits=0;
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX("Enemie_hit");
		}



		else if(other.tag=="Bob"){
			if(charMan.bob.shield>0){}
		}

		else if(other.tag=="Missle"){
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			MissleScript ms=other.gameObject.GetComponent<MissleScript>();
			iceRock.hits-=ms.missle.damage;
			ms.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
		}
		else if(other.tag=="missleExplosion"){
			Misslegun ms=other.gameObject.GetComponent<Misslegun>();
			iceRock.hits-=ms.missleExp.damage;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}

		else if(other.tag=="fireBlaster"){
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int damagebullet=bullet.sprayBullet.damage;
			// Adds one burn tick through OnFire; the projectile survives while the character
			// manager's special flag is set.
			onFire.SetActive(true);
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			iceRock.hits-=damagebullet;
			StartCoroutine(BulletAnim());	
			StartCoroutine(OnFire());
			if(!charMan.isSpecial){
				Destroy(other.gameObject);	
			}
		}
		else if(other.tag=="freeze"){
			Bullets bullet =other.gameObject.GetComponent<Bullets>();
			int damagebullet=bullet.sprayBullet.damage;
			onFrozen.SetActive(true);
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			iceRock.hits-=damagebullet;
			// Slows the rock until OnFrozen restores 0.5 after 1.4 s; isFrozen stops repeat hits
			// from starting more timers, so the first timer ends the slow.
			iceRock.speed=0.3f;
			StartCoroutine(BulletAnim());	
			if(!isFrozen){
				StartCoroutine(OnFrozen());
				isFrozen=true;
			}
			if(!charMan.isSpecial){

				Destroy(other.gameObject);
			}

		}
		else if(other.tag == "mineExplosion"){								
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			// Fixed splash damage, not read from the colliding object.
			iceRock.hits-=5;
			StartCoroutine(BulletAnim());	
		}

		else if(other.tag == "Bomb"){
			iceRock.hits-=4;
			SoundManager.PlaySFX("Enemie_hit");
		}


		else if(other.tag=="MeteorShower"){
			iceRock.hits=0;
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if(other.tag=="SmallMegaBullet"&&damage){
			iceRock.hits-=1;
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(StepKill());
			damage=false;		}



	}

	IEnumerator OnFire(){
		// A single pass: one hit of burn damage after 0.3 s, then the flame effect stays one more
		// second.
		for (int i = 0; i < 1; i++) {			
			yield return new WaitForSeconds(0.3f);
			iceRock.hits--;
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());	
		}
		yield return new WaitForSeconds(1f);

		onFire.SetActive(false);
	}

	IEnumerator StepKill (){

		yield return new WaitForSeconds(0.5f);
		damage=true;
	}

	public IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1,0);
	}

	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f);
		isFrozen=false;
		onFrozen.SetActive(false);
		iceRock.speed=0.5f;
	}

	/// <summary>
	/// Shows a floating score label under the HUD root that follows this rock, p normally or 2p in
	/// combo; with no HUD root it destroys only this component, not the game object.
	/// </summary>
	void Points(){
		if(!charMan.isCombo){

			if (HUDRoot.go==null)
			{			
				Destroy(this);
				return;			
			}


			GameObject go = NGUITools.AddChild(HUDRoot.go,ScorePrefab);

			// Kept so Death can remove the label together with the rock.
			tmpHudChild=go;
			mText = go.GetComponentInChildren<HUDText>();
			go.AddComponent<UIFollowTarget>().target=transform;

			mText.Add(iceRock.points,Color.white,2f);
		}
		else if(charMan.isCombo){			
			if (HUDRoot.go==null)
			{			
				Destroy(this);
				return;			
			}			

			GameObject go = NGUITools.AddChild(HUDRoot.go,ScoreGold);
			tmpHudChild=go;
			mText = go.GetComponentInChildren<HUDText>();
			go.AddComponent<UIFollowTarget>().target=transform;
			int scoreVal=iceRock.points*2;
			mText.Add(scoreVal,Color.white,2f);	

		}
	}	

	void ParticlesDeath(){
		GameObject obj = Instantiate(Particles_Death,transform.position,Quaternion.identity) as GameObject;
		obj.SetActive(true);

	}

	/// <summary>
	/// Spawns every ice chunk prefab at the current position, then destroys the label and the whole
	/// object.
	/// </summary>
	void Death(){

		for (int i = 0; i < iceCharts.Length; i++) {
			GameObject obj = Instantiate(iceCharts[i],transform.position,Quaternion.identity) as GameObject;
			obj.SetActive(true);
		}
		Destroy(tmpHudChild);
		Destroy(this.gameObject);
	}

	public int GetHits(){
		return iceRock.hits ;
	}

	//*************************REvenge iceRock *************************
	IEnumerator StopReverse(){
		yield return new WaitForSeconds(4f);
		Reversed=false;
		StopCoroutine("Reverse");
	}

	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive=true;
	}

	/// <summary>
	/// Moves the rock to lifePos entries every 0.05 s, stepping lifeTime downward.
	/// </summary>
	IEnumerator Reverse(){
		for(int i=0;i<lifePos.Count;i++){
			yield return new WaitForSeconds(0.05f);
			gameObject.transform.position=lifePos[lifeTime];
			lifeTime-=1;
		}
	}

	/// <summary>
	/// One second after the meteor event, an animated rock dies through the normal path in Update,
	/// while one with its animator off is destroyed outright.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1f);

		if(anim.enabled){
			iceRock.hits=0;

		}
		else {
			Destroy(gameObject);
		}
	}

	void StartMeteor(){
		// Started by name so it can also be stopped by name.
		StartCoroutine("MeteorDest");
	}

	void OnEnable(){
		// Pairing these subscriptions with the removals in OnDisable keeps the static events from
		// calling into disabled or destroyed rocks.
		MeteorButton.onMeteor += StartMeteor;
		CharacterManager.onExtraLifeGet+=HandleonExtraLifeGet;
	}

	void OnDisable(){
		MeteorButton.onMeteor -= StartMeteor;
		CharacterManager.onExtraLifeGet-=HandleonExtraLifeGet;
	}

	void HandleonExtraLifeGet(){
		if(anim.enabled){
			iceRock.hits=0;

		}
		else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// trigger latches after the first call, so the four-second reverse window starts at most once
	/// per rock.
	/// </summary>
	void GoBack(){
		if(trigger){
			return;
		}

		else{
			trigger=true;
			StartCoroutine(StopReverse());
			Reversed=true;
		}
	}

	void RevengeFX(){
		isRevenge=true;
	}
}
