using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmallAlienFake : MonoBehaviour
{
    private List<Vector2> lifePos = new List<Vector2>();
    private bool isAlive = true;

    public delegate void SendFxDetail();
    public static event SendFxDetail sendFxDetail;

    private int lifeTime;
    private bool inReverse = false;
	private bool Reversed = false;
	private bool isRevenge = false;
	private bool trigger = false;

	private bool missionCheck = true;

	private bool damage = true;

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
	
	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;

	private bool isFrozen;

	private HUDText mText;
	private GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;

	public GameObject Particles_Death;
	
	void Start (){
		//properties for bulleting
		smallAlien = new EnemyProperties (2, 1, 10, "Enemy", 0.35f);

		//random spawning for moving to gameover
		deathPos = SpawnerPos [Random.Range (0, SpawnerPos.Length)];
	}

	void Update (){	
		//when hits equal to 0, death
		if (smallAlien.hits < 1) {
			anim.SetBool("kill",true); //play the death animation
			smallAlien.speed = 0;

			// Update keeps running while the death animation plays. This flag makes the kill award
			// score, stats and missions only once.
			if(missionCheck){
				SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++; //player kill count
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				// In combo mode the score is doubled, but the combo counter itself does not grow.
				// With 10 points that is 20 score.
				if(!charMan.isCombo){

					charMan.bob.combo += 10; //add to the combo
					charMan.bob.score += smallAlien.points; //player score
					SIS.DBManager.IncrementPlayerData("score",smallAlien.points);
				}
				else if(charMan.isCombo){
					charMan.bob.score += smallAlien.points * 2; //player score
					SIS.DBManager.IncrementPlayerData("score",smallAlien.points * 2);
				}
			
				charMan.Missions(null, 1, 0, 0, 0, null); //mission object destroy

				// Clears the frozen effect in case the alien dies while still frozen.
				onFrozen.SetActive(false);
				SIS.DBManager.IncrementPlayerData("enemykills",1);
				missionCheck = false;
			}
		}

		//when air force aiming bob
		if (!charMan.dead) {
			//movement towards bob
			transform.position = Vector3.MoveTowards (transform.position, Bob.transform.position, smallAlien.speed * Time.deltaTime);
			//flip the sprite
			if (transform.position.x > Bob.transform.position.x) {
				// The sprite is mirrored by the sign of the x scale. When the x values are equal,
				// the previous facing is kept.
				transform.localScale = new Vector3 (-1, 1, 1);
			}
			else if (transform.position.x < Bob.transform.position.x) {
				transform.localScale = new Vector3 (1, 1, 1);
			}
			
			if (smallAlien.hits == 1 && BulletParent.transform.childCount > 0) {
			}
		}

		//when air force when bob is not there, moving away from screen randomly
		else if (charMan.dead) {
			//movement towards the object
			transform.position = Vector3.MoveTowards (transform.position, deathPos.transform.position, smallAlien.speed * Time.deltaTime);

			//flip the sprite
			if (transform.position.x > deathPos.transform.position.x) {
				transform.localScale = new Vector3 (-1, 1, 1);
			}
			else if (transform.position.x < deathPos.transform.position.x) {
				transform.localScale = new Vector3 (1, 1, 1);
			}

		}
	}
    
	//collision
	void OnTriggerEnter2D (Collider2D other) {
		//when bullet in screen
		if(other.tag == "Bullet") {
			//getting the damage from gun object versus enemy
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			// Every bullet type below reads its damage from a component on the hitting object, so
			// that component must be present.
			int dmg = bullet.sprayBullet.damage;
		    smallAlien.hits -= dmg;//hits--

			anim.SetBool("shot",true); //animation started
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			StartCoroutine(BulletAnim()); 
			
			Instantiate(bulletParticle, other.gameObject.transform.position,Quaternion.identity); //instantiate the particle when bullet hit	
			
			// Plain bullets are destroyed on hit, but pierce bullets further down are not, so one
			// pierce bullet can keep hitting other enemies.
			Destroy(other.gameObject); //destroy the bullet object
		}

		//when pierce bullet touch enemy
		else if(other.tag == "pierceBullet") {
			//getting damage from gun object versus enemy
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			int dmg = bullet.sprayBullet.damage;
		    smallAlien.hits -= dmg;//hits--

			anim.SetBool("shot",true);//animation started
			SoundManager.PlaySFX ("Enemie_hit");//sfx
			StartCoroutine(BulletAnim()); 
			
			Instantiate(bulletParticle, other.gameObject.transform.position,Quaternion.identity); //instantiate the particle when bullet hit	
		}

		//when ally bullet is being used
		else if(other.tag == "AlliBullet") {
			//getting damage from ally bullet
			AlliBullet allibullet = other.gameObject.GetComponent<AlliBullet>();
			int dmg = allibullet.alliBullet.damage;
		    smallAlien.hits -= dmg;//hits--

			anim.SetBool("shot",true);//animation started
			SoundManager.PlaySFX ("Enemie_hit");//sfx
			StartCoroutine(BulletAnim()); 
			
			Instantiate(bulletParticle, other.gameObject.transform.position,Quaternion.identity); //instantiate the particle when bullet hit	
			
			Destroy(other.gameObject); //destroying ally bullet
		}

		//when mega bullet is present
		else if(other.tag == "MegaBullet") {
			// Setting hits to zero leaves the kill to Update, so scoring still happens once
			// through missionCheck.
			smallAlien.hits = 0; //instant death

			anim.SetBool("shot",true);//animation started
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			StartCoroutine(BulletAnim()); 
		}

		//bob in the other
		else if(other.tag == "Bob") {
			if(charMan.bob.shield > 0){
			}
		}

		//hit missle
		else if(other.tag == "Missle") {
			anim.SetBool("shot",true); //animation
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			StartCoroutine(BulletAnim());

			MissleScript missleDamage = other.gameObject.GetComponent<MissleScript>();	//missle object
			smallAlien.hits  -= missleDamage.missle.damage; //getting damege from the missle
			missleDamage.Explosion(other.gameObject.transform); //call the EXPLOSION mehtod from the missle
									
			Destroy (other.gameObject); 
		}

		//hit missle explosion
		else if(other.tag == "missleExplosion") {
			Misslegun missleExpDammage = other.gameObject.GetComponent<Misslegun>();
			smallAlien.hits  -= missleExpDammage.missleExp.damage;
			
			anim.SetBool("shot",true); //animation
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			StartCoroutine(BulletAnim());
		}

		//when object is on the view, fireball
		else if(other.tag == "fireBlaster"){			
			Bullets bullet = other.gameObject.GetComponent<Bullets>(); //getting damage from gun object
			int dmg = bullet.sprayBullet.damage;
			
			onFire.SetActive(true);
			anim.SetBool("shot",true); //animation
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			smallAlien.hits -= dmg;//hits--
			StartCoroutine(BulletAnim());

			StartCoroutine(OnFire());
						
			// With isSpecial set, fire and freeze projectiles are not destroyed and can go on to
			// hit other targets.
			if(!charMan.isSpecial){
				Destroy(other.gameObject); //destroy the gun object only if isSpecial is false	
			}
			
		}

		//hit the ice, freezing
		else if(other.tag == "freeze"){			
			Bullets bullet = other.gameObject.GetComponent<Bullets>(); //getting damage from gun object
			int dmg = bullet.sprayBullet.damage;

			onFrozen.SetActive(true);
			anim.SetBool("shot",true); //animation
			SoundManager.PlaySFX ("Enemie_hit");//sfx
			smallAlien.hits -= dmg;//hits--
			// Frozen speed is about half the base speed of 0.35. OnFrozen restores the base speed
			// later.
			smallAlien.speed = 0.17f;
			StartCoroutine(BulletAnim());	

			// Only one restore timer runs at a time. Further freeze hits while frozen do not
			// extend the 1.4 s.
			if(!isFrozen){
				StartCoroutine(OnFrozen());//coroutine to revert speed
				isFrozen = true;
			}

			if(!charMan.isSpecial){
				Destroy(other.gameObject); //destroy the gun object only if isSpecial is false	
			}
		}

		//hit by a mine
		else if(other.tag == "mineExplosion"){	
			smallAlien.hits -= 5;//hits--

			anim.SetBool("shot",true); //animation
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			StartCoroutine(BulletAnim());
		}

		//hit by a bomb
		else if(other.tag == "Bomb"){	
			// Bomb hits skip the hit animation and only lower hits.
			smallAlien.hits -= 4;//hits--

			SoundManager.PlaySFX ("Enemie_hit"); //sfx
		}

		else if(other.tag == "MeteorShower"){	
			smallAlien.hits = 0; //instant death
		}
	}
    
    void OnTriggerStay2D(Collider2D other) {
        // Staying inside this trigger deals 1 hit every 0.5 s. The damage flag stops it from
        // dealing damage every frame.
        if(other.tag == "SmallMegaBullet" && damage){
			smallAlien.hits--;
			
			SoundManager.PlaySFX ("Enemie_hit"); //sfx
			StartCoroutine (StepKill ());
			damage = false;
		}
    }

	IEnumerator StepKill(){
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}

    IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f); //wait
		anim.SetBool("shot",false); //animation end
	}

	/// <summary>
	/// Restores the fixed base speed, not the speed before freezing. If the alien died while frozen
	/// and its speed was zeroed, it would start moving again.
	/// </summary>
	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f); //wait
		isFrozen = false;
		onFrozen.SetActive(false);
		smallAlien.speed = 0.35f; //speed return, out of frozen state
	}

	IEnumerator OnFire(){
		// This loop runs once, so fire deals one extra hit 0.3 s after the hit, and the flames are
		// hidden 1 s later.
		for(int i=0;i<1;i++){
			yield return new WaitForSeconds(0.3f); //wait
				//hits left
				smallAlien.hits--;

				anim.SetBool("shot",true); //animation started
				StartCoroutine(BulletAnim());
		}
		yield return new WaitForSeconds(1f); //wait
		onFire.SetActive(false);
	}

	public int GetHits(){
		return smallAlien.hits;
	}

	/// <summary>
	/// Not called here. The name suggests it is called by name, probably from an animation event.
	/// If there is no HUD root, only this component is removed and no score popup appears.
	/// </summary>
	void Points(){
		
		if(!charMan.isCombo){
			if (HUDRoot.go == null)
			{
				Destroy(this);
				return;
			}

			GameObject hudGo = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
			tmpHudChild = hudGo;
			mText =  hudGo.GetComponentInChildren<HUDText>();
			var followTarget = hudGo.AddComponent<UIFollowTarget>();
			followTarget.target = transform;
			mText.Add( smallAlien.points, Color.white, 2 );
		}
		else if(charMan.isCombo){
			if (HUDRoot.go == null)
			{
				Destroy(this);
				return;
			}

			GameObject hudGo = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = hudGo;
			mText =  hudGo.GetComponentInChildren<HUDText>();
			var followTarget = hudGo.AddComponent<UIFollowTarget>();
			followTarget.target = transform;
			// Matches the doubled score given in combo mode, so the popup shows the points
			// actually earned.
			int combEnemy = smallAlien.points * 2;
			mText.Add( combEnemy, Color.white, 2f );
		}
	}

	void ParticlesDeath(){
		var particlesEnemy = Instantiate (Particles_Death, transform.position, Quaternion.identity) as GameObject;
		particlesEnemy.SetActive(true);
	}

	/// <summary>
	/// Removes the score popup along with the alien, because the popup follows this transform.
	/// </summary>
	void Death (){
		Destroy (tmpHudChild);
		Destroy (gameObject); //destroy object
	}

    IEnumerator StopReverse() {
        yield return new WaitForSeconds(4);
        Reversed = false;
        StopCoroutine("Reverse");
    }

    IEnumerator RecorderCounter() {
        yield return new WaitForSeconds(0.1f);
        isAlive = true;
    }

    IEnumerator Reverse() {
        for (int i = 0; i < lifePos.Count; i++) {
            yield return new WaitForSeconds(0.05f);
            transform.position = lifePos[lifeTime];
            lifeTime--;
        }
    }

	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1f);
		// If the animator is active, the alien dies through the normal scored path. If it is
		// disabled, the object is removed with no reward.
		if(anim.enabled){
			smallAlien.hits = 0;
		}
		else{
			Destroy(gameObject);
		}
	}

	void StartMeteor() {
		StartCoroutine("MeteorDest");
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable so that destroyed aliens do not stay subscribed to
	/// static events.
	/// </summary>
	void OnEnable() {
		MeteorButton.onMeteor+=StartMeteor;
		CharacterManager.onExtraLifeGet+=HandleonExtraLifeGet;
	}

	void OnDisable() {
		MeteorButton.onMeteor-=StartMeteor;
		CharacterManager.onExtraLifeGet-=HandleonExtraLifeGet;
	}

	void HandleonExtraLifeGet(){
		if(anim.enabled){
			smallAlien.hits = 0;
		}
		else{
			Destroy(gameObject);
		}
	}

    void GoBack() {
        if (trigger) {
            return;
        } else {
            trigger = true;
            StartCoroutine(StopReverse());
            Reversed = true;
            return;
        }
    }

	void RevengeFX() {
        isRevenge = true;
    }
}
