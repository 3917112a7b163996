/*
 * Drives one homing enemy: Start reads the screen edges, builds its stats and picks a retreat
 * point, then Update turns on its animator and collider once it is inside the screen, steers and
 * rotates it toward Bob each frame, and runs the kill bookkeeping once when its hits drop below 1.
 * Trigger callbacks take hits off the shared missle stats, and the freeze, fire and throttle
 * coroutines change its speed, flags and effect objects later. Meteor and extra-life events,
 * hooked in OnEnable and unhooked in OnDisable, either zero its hits or remove it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;

public class Missle : MonoBehaviour
{
	public EnemyProperties missle;
    public GameObject Bob;
	public CharacterManager charMan;
	public Animator anim;
    public GameObject bulletParticle;
	public GameObject onFire;

	public Collider2D coll;

    public GameObject[] SpawnerPos;
	GameObject deathPos;

    //Scren Boundaries
	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;

    /// <summary>
    /// Hit count right after construction, used to tell whether the enemy was damaged before it
    /// went live.
    /// </summary>
    int initLife;
	/// <summary>
	/// Becomes true once the enemy has entered the screen, after which the boundary check stops
	/// running.
	/// </summary>
	bool startColl;

    //Check if enemy is frozen
	bool isFrozen;
	public GameObject onFrozen;

    //Text hud points
	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab, ScoreGold;

	//Death Particle
	public GameObject Particles_Death;
    
    #region
    //Reverse some porter logic
    int lifeTime;
    List<Vector2> lifePos = new List<Vector2>();
    bool inReverse;
    bool Reversed;
    bool isAlive = true;
    bool isRevenge;
    #endregion

    /// <summary>
    /// Lets the kill rewards run once, although Update sees hits below 1 on every later frame.
    /// </summary>
    bool missionCheck = true;
	/// <summary>
	/// Throttle for SmallMegaBullet contact damage; StepKill sets it back to true.
	/// </summary>
	bool damage = true;

	/// <summary>
	/// Set by the first GoBack call so later calls do nothing.
	/// </summary>
	bool trigger;

	void Start()
    {
        //This calculate the world coordinates from screen coordinates based on camera mid-option
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);

		//Instantiate enemy properties
        missle = new EnemyProperties(2, 1, 20, "Enemy", 0.5f);
		initLife = missle.hits;

        // SpawnerPos must hold at least one element: Random.Range(0, 0) returns 0 and indexing an
        // empty array throws.
        deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
	}
	
	void Update()
    {

		// Damaged before it went live, for example while still off screen with the collider off:
		// the enemy is removed without going through the kill and score path below.
		if (!anim.enabled && missle.hits < initLife) {
			startColl = true;
			coll.enabled = true;
			anim.enabled = true;

			Destroy(this.gameObject);
		}


		if (!startColl) {

			//If enemy is not on boundaries it must disable animatior and collider else, it start operating
			if (this.gameObject.transform.localPosition.x < -cameraEndZone.x || this.gameObject.transform.localPosition.x > cameraEndZone.x ||
			    this.gameObject.transform.localPosition.y < cameraBeginZone.y || this.gameObject.transform.localPosition.y > cameraEndZone.y) {
				anim.enabled = false;
				coll.enabled = false;
			} else {
				coll.enabled = true;
				anim.enabled = true;
				startColl = true;
			}




		}

		// With a bullet damage of 1 and 2 hits, two bullets bring hits to 0 and the death path
		// starts on the next frame.
		if (missle.hits < 1) {
			
			anim.SetBool("death", true);

			// Zero speed makes the MoveTowards calls below leave the enemy where it is while the
			// death animation plays.
			missle.speed = 0;

			if (missionCheck) {
                
                SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;

				// Outside combo the points are added once and the combo meter grows by 10; in
				// combo mode a points value of 10 adds 20 instead.
				if (!charMan.isCombo) {
					charMan.bob.combo += 10;
					charMan.bob.score += missle.points;


				DBManager.IncrementPlayerData("score", missle.points);

				} else if (charMan.isCombo) {
					charMan.bob.score += missle.points * 2;
					DBManager.IncrementPlayerData("score", missle.points * 2);
				}

				charMan.Missions(null, 1, 0, 0, 0, null);
				onFrozen.SetActive(false);
				DBManager.IncrementPlayerData("enemykills", 1);
				missionCheck = false;


			}

		} 



		if (charMan.dead == false)
		{
			
			// MoveTowards moves at most speed times frame time per frame and never overshoots Bob.
			transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, missle.speed * Time.deltaTime);

			if (transform.position.x < Bob.transform.position.x){
				transform.localScale = new Vector3(-1, 1, 1);
				
			}
			else if (transform.position.x > Bob.transform.position.x){
				// Right of Bob the rotation below comes out near 180 degrees, and flipping y keeps
				// the sprite upright.
				transform.localScale = new Vector3(-1, -1, 1);
				
			}



            Vector3 dir  = Bob.transform.position - transform.position;
            dir.Normalize();
            // Atan2 gives the heading in degrees, for example dir (0, 1) gives 90 and dir (-1, 0)
            // gives 180.
            float angle  = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}

		else if (charMan.dead == true)
		{
            // While the player is dead, the enemy heads for the spawner point chosen in Start,
            // with the same flip and rotation rules as above.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position,missle.speed * Time.deltaTime);
            if (gameObject.transform.position.x < deathPos.transform.position.x)
			{
                gameObject.transform.localScale = new Vector3(-1, 1, 1);
				
			}
            else if (gameObject.transform.position.x > deathPos.transform.position.x)
			{
                gameObject.transform.localScale = new Vector3(-1, -1, 1);
				
			}


            Vector3 dir  = deathPos.transform.position - transform.position;
            dir.Normalize();
            float angle  = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}

    }

   
    #region Collision
	void OnTriggerEnter2D(Collider2D other)
	{

		if (other.tag == "Bullet"){

			Bullets b = other.gameObject.GetComponent<Bullets>();
			int d = b.sprayBullet.damage;

			missle.hits -= d;
			// Layer 1 weight 1 shows the hit layer, and BulletAnim sets it back to 0 after 0.05 s.
			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());


			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			// Plain bullets are used up on impact, while pierceBullet below is left alive so it
			// can go on to hit other targets.
			Destroy(other.gameObject);
		}

		else if (other.tag == "pierceBullet"){

			Bullets b = other.gameObject.GetComponent<Bullets>();
			int d = b.sprayBullet.damage;

			missle.hits -= d;
			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());

			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}

		else if (other.tag == "AlliBullet"){

			AlliBullet b = other.gameObject.GetComponent<AlliBullet>();
			int d = b.alliBullet.damage;

			missle.hits -= d;
			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());

			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}

		else if (other.tag == "MegaBullet"){

			// MegaBullet and MeteorShower set hits to 0 at once, whatever is left.
			missle.hits = 0;
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());

            SoundManager.PlaySFX("Enemie_hit");
		}

		else if (other.tag == "Bob")
		{
            if(charMan.bob.shield > 0)
            {
                
            }
		}

		else if (other.tag == "Missle"){

			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());

            MissleScript m = other.gameObject.GetComponent<MissleScript>();
			missle.hits -= m.missle.damage;
            // The other missile plays its explosion at its own transform before it is destroyed.
            m.Explosion(other.gameObject.transform);

            Destroy(other.gameObject);
		}

		else if (other.tag == "missleExplosion"){

            Misslegun m = other.gameObject.GetComponent<Misslegun>();
            missle.hits -= m.missleExp.damage;
			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}

		else if (other.tag == "freeze"){
			Bullets b = other.gameObject.GetComponent<Bullets>();
			int d = b.sprayBullet.damage;

			onFrozen.SetActive(true);
			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			missle.hits -= d;
            // Every freeze hit sets speed to 0.3, but isFrozen lets only one OnFrozen timer run,
            // so the 0.5 speed comes back 1.4 s after the first hit.
            missle.speed = 0.3f;
            StartCoroutine(BulletAnim());
			if (isFrozen == false) {
				StartCoroutine(OnFrozen());
				isFrozen = true;
			}

			// Freeze and fire shots survive impact while the character's special mode is on.
			if (!charMan.isSpecial){
				Destroy(other.gameObject);
			}

		} 

		else if (other.tag == "fireBlaster"){

			Bullets b = other.gameObject.GetComponent<Bullets>();
			int d = b.sprayBullet.damage;

			onFire.SetActive(true);
			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			missle.hits -= d;
			StartCoroutine(BulletAnim());
			StartCoroutine(OnFire());

			if (!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		} 

        else if (other.tag == "mineExplosion"){

			anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			missle.hits -= 5;
            StartCoroutine(BulletAnim());
		}

		else if (other.tag == "Bomb"){

            // Bomb damage does not show the hit layer.
            missle.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");
		}

		else if(other.tag == "MeteorShower"){
			missle.hits = 0;
		} 
	}


    void OnTriggerStay2D(Collider2D other)
    {
        

        // The bullet can stay inside the collider for many frames, so the damage flag limits this
        // to 1 hit per 0.5 s.
        if (other.tag == "SmallMegaBullet" && damage){
        
            missle.hits -= 1;
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(StepKill());
            damage = false;
        }
        
    }
    #endregion

    #region Oen Frozen and On Fire
	IEnumerator OnFrozen()
	{
		yield return new WaitForSeconds(1.4f);
		isFrozen = false;
		onFrozen.SetActive(false);
		missle.speed = 0.5f;
	}

	IEnumerator OnFire()
	{
		// The loop runs once, so each fire hit adds one extra hit of damage 0.3 s later, and the
		// fire effect is hidden 1 s after that.
		for (int i = 0; i < 1; i++)
		{
			yield return new WaitForSeconds(0.3f);
            missle.hits -= 1;
			anim.SetLayerWeight(1, 1);
			StartCoroutine(BulletAnim());
		}
		yield return new WaitForSeconds(1);
		onFire.SetActive(false);
	}
    #endregion

	IEnumerator StepKill()
	{
		yield return new WaitForSeconds(0.5f);
		damage = true;
	}

	public IEnumerator BulletAnim()
	{
        yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1, 0);
		
	}

    void Points()
    {
        if (charMan.isCombo == false)
        {
            if (HUDRoot.go == null)
            {
                // Destroy(this) removes only this component, and the enemy object stays in the
                // scene.
                Destroy(this);
                return;
            }
    
            GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
            // Kept so that Death can remove the floating score label together with the enemy.
            tmpHudChild = hudChild;
            mText = hudChild.GetComponentInChildren<HUDText>();
    
            // The label follows the enemy's transform, and the combo branch below uses the gold
            // prefab and shows double the points.
            hudChild.AddComponent<UIFollowTarget>().target = transform;
            mText.Add(missle.points, Color.white, 2f);
           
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
    
            hudChild.AddComponent<UIFollowTarget>().target = transform;
			int tmpSc = missle.points * 2;
            mText.Add(tmpSc, Color.white, 2f);
        }

    }

    void ParticlesDeath()
    {
        // The cast with as returns null if the spawned object is not a GameObject.
        GameObject dieHard = Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
        dieHard.SetActive(true);
    }

    void Death()
    {
        Destroy(tmpHudChild);
        Destroy(gameObject);
    }


    public int GetHits()
    {
        return missle.hits;
    }

    #region Time Voids
    /// <summary>
    /// Clears Reversed after 4 s and stops any coroutine started under the name "Reverse".
    /// </summary>
    IEnumerator StopReverse()
    {
        yield return new WaitForSeconds(4f);
        Reversed = false;
        StopCoroutine("Reverse");
    }

    IEnumerator RecorderCounter()
    {
        yield return new WaitForSeconds(0.1f);
        isAlive = true;
    }

    /// <summary>
    /// Every 0.05 s, moves the enemy to the recorded position at index lifeTime and steps that
    /// index back by one, lifePos.Count times in all.
    /// </summary>
    IEnumerator Reverse() 
    {

        for(int i = 0; i < lifePos.Count; i++) 
        {
           
            yield return new WaitForSeconds(0.05f);
            gameObject.transform.position = lifePos[lifeTime];
            lifeTime--;
        }

    }
    #endregion

    #region MeteorShower
    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1f);

        // An enabled animator means the enemy is live on screen, so zeroing hits sends it through
        // the normal death and reward path, while an inactive off-screen enemy is simply removed.
        if (anim.enabled)
        {
            missle.hits = 0;

        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    } 
    #endregion

    void OnEnable()
    {
        // The handlers are removed in OnDisable so that the static events do not keep calling into
        // disabled or destroyed enemies.
        MeteorButton.onMeteor += StartMeteor;
        CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
        
    }
    void OnDisable()
    {
        MeteorButton.onMeteor -= StartMeteor;
        CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
    }


    void HandleonExtraLifeGet()
    {
        // Same rule as MeteorDest, but it runs at once when an extra life is gained.
        if (anim.enabled)
        {
            missle.hits = 0;

        }
        else
        {
            Destroy(this.gameObject);
        }


    }

    void GoBack ()
    {

        if (trigger) return;
        trigger = true;
        StartCoroutine(StopReverse());
        
        Reversed = true;

    }

    void RevengeFX()
    {
        isRevenge = true;
    }
}
