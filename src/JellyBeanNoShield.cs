/*
 * Runs one jellybean enemy. It stays dormant, with its animator and collider off, until it first
 * enters the camera rectangle measured in Start. After that, trigger hits of many tags lower the
 * hit counter in jellyBellyProps. Update watches that counter, and below 1 it plays the death
 * animation, stops movement and grants kills, score and mission credit one time only. Hits also
 * call Attack, which speeds up jellyMove and schedules StopAttack to restore the stored speed.
 * Meteor and extra-life events either zero the hits or destroy a still-dormant enemy outright.
 */
using UnityEngine;
using System.Collections;

public class JellyBeanNoShield : MonoBehaviour {

    public delegate void SendFxDetail ();
    public static event SendFxDetail sendFxDetail;
    EnemyProperties jellyShield;

    public EnemyProperties jellyBellyProps ;
    public GameObject Bob;
    public CharacterManager charMan;
    public Animator anim;
    public GameObject BulletParent;
    bool isAttacking;
    public GameObject bulletParticle;
    public JellyMove jellyMove;
    public GameObject onFire;
    public Collider2D coll;
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;
    /// <summary>
    /// Starting hit count. Update compares against it to spot damage taken while the animator is
    /// off.
    /// </summary>
    int initLife;
    /// <summary>
    /// Latches true on first activation. After that the screen-bounds check stops running, so
    /// leaving the screen later does not disable the enemy.
    /// </summary>
    bool startColl;
    public bool attack = true;
    bool isFrozen;
    public GameObject onFrozen;
    public GameObject ScorePrefab;
    private HUDText mText;
     GameObject tmpHudChild;
    public GameObject ScoreGold;

    public GameObject Particles_Death;

    /// <summary>
    /// Once hits fall below 1, Update keeps seeing that every frame until the object is gone. This
    /// flag limits the rewards to a single grant.
    /// </summary>
    bool missionCheck = true;

    /// <summary>
    /// Rate-limit gate for SmallMegaBullet damage. A tick clears it, and StepKill sets it again.
    /// </summary>
    bool damage = true;


    // Use this for initialization
    void Start () 

    {

        // Top-right screen corner in world space. Update uses its negated x as the left edge, so
        // the horizontal bounds are symmetric about world x = 0.
        cameraEndZone = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0));

        jellyBellyProps = new EnemyProperties (2, 1, 20, "jellybean", 0.35f);
        // Read after construction, before any damage can arrive.
        initLife = jellyBellyProps.hits;

        jellyMove.speed = jellyBellyProps.speed;
    }

    // Update is called once per frame
    void Update () {

        // The animator being off while hits already dropped means damage landed before activation.
        // Such an enemy is destroyed without death rewards, though the rest of this Update still
        // runs this frame.
        if (!anim.enabled && jellyBellyProps.hits < initLife)
        {
            startColl = true;
            coll.enabled = true;
            anim.enabled = true;
            Destroy(gameObject);
        } 

        if(!startColl)
        {
            // Bounds are x from -cameraEndZone.x to cameraEndZone.x and y from cameraBeginZone.y
            // to cameraEndZone.y. They are checked against localPosition, so a moved parent shifts
            // the test.
            if ((gameObject.transform.localPosition.x < -cameraEndZone.x) || (gameObject.transform.localPosition.x > cameraEndZone.x) || (gameObject.transform.localPosition.y < cameraBeginZone.y) || (gameObject.transform.localPosition.y > cameraEndZone.y))
            {
                anim.enabled = false;
                coll.enabled = false;
            
            }
            else
            {
                coll.enabled = true;
                anim.enabled = true;
                startColl = true;
            }
        }

        // Stays true on every frame after death. Zeroing the speed repeats harmlessly, while the
        // rewards below are guarded.
        if (jellyBellyProps.hits < 1)
        {
            anim.SetBool ("death", true);
            jellyBellyProps.speed = 0;
            jellyMove.speed = 0;



            if (missionCheck)
            {
                SoundManager.PlaySFX ("enemie_death");

                //points

                charMan.bob.kills++;
                charMan.bob.meteorKills++;
                charMan.bob.waveKills++;

                // Outside combo, a kill adds 10 combo and the base points. In combo it adds no
                // combo and double points, so points P gives 2P both locally and in the stored
                // player data.
                if(!charMan.isCombo)
                {
                    charMan.bob.combo += 10;
                    charMan.bob.score += jellyBellyProps.points;
                    SIS.DBManager.IncrementPlayerData ("score", jellyBellyProps.points);
                }
                else if(charMan.isCombo)
                {
                    charMan.bob.score += (jellyBellyProps.points * 2);
                    SIS.DBManager.IncrementPlayerData ("score",(jellyBellyProps.points*2));
                }

                charMan.Missions(null, 1, 0, 0, 0, null);
                // Hides the frost overlay so it does not linger over the death animation.
                onFrozen.SetActive (false);

                SIS.DBManager.IncrementPlayerData("enemykills", 1);
                missionCheck = false;
            }
        }

    }

    /// <summary>
    /// Each tag subtracts its own damage, and hits may go below zero, since only Update reacts.
    /// Bullet, AlliBullet and Missle projectiles are destroyed here, freeze and fireBlaster ones
    /// only outside special mode, and the other tags are left alive.
    /// </summary>
    void OnTriggerEnter2D (Collider2D other) 
    {
        
        if (other.tag == "Bullet") 
        {
            Bullets spray = other.gameObject.GetComponent<Bullets> ();
            int dmg = spray.sprayBullet.damage;
            jellyBellyProps.hits = jellyBellyProps.hits - dmg;
            SoundManager.PlaySFX ("Enemie_hit");
            // Weight 1 shows the hit layer. BulletAnim drops it back to 0 after 0.05 s.
            anim.SetLayerWeight (1, 1);
            Attack (true);
            StartCoroutine (BulletAnim ());
            Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy (other.gameObject);
        }
            else if (other.tag == "pierceBullet") 
        {
            // Same as Bullet, but the projectile is not destroyed, so it can keep going.
            Bullets spray = other.gameObject.GetComponent<Bullets> ();
            int dmg = spray.sprayBullet.damage;
            jellyBellyProps.hits = jellyBellyProps.hits - dmg;
            SoundManager.PlaySFX ("Enemie_hit");
            anim.SetLayerWeight (1, 1);
            Attack (true);
            StartCoroutine (BulletAnim ());
            Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            }
            else if (other.tag == "AlliBullet") 
        {
            AlliBullet alliSpray = other.gameObject.GetComponent<AlliBullet> ();
            int dmg = alliSpray.alliBullet.damage;
            jellyBellyProps.hits = jellyBellyProps.hits - dmg;
            SoundManager.PlaySFX ("Enemie_hit");
            anim.SetLayerWeight (1, 1);
            Attack (true);
            StartCoroutine (BulletAnim ());
            Instantiate (bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy (other.gameObject);
        }
            else if (other.tag == "MegaBullet") 
        {
            // Instant kill with a flash, and no Attack reaction.
            jellyBellyProps.hits = 0;
            anim.SetLayerWeight (1, 1);
            StartCoroutine (BulletAnim ());
            SoundManager.PlaySFX ("Enemie_hit");
            }
            else if (other.tag == "Missle") 
        {
            anim.SetLayerWeight (1, 1);
            SoundManager.PlaySFX ("Enemie_hit");
            Attack (true);
            StartCoroutine (BulletAnim ());
            MissleScript missle = other.gameObject.GetComponent<MissleScript> ();
            jellyBellyProps.hits = jellyBellyProps.hits - missle.missle.damage;
            // The explosion is spawned from the missile's transform before that object is
            // destroyed.
            missle.Explosion (other.gameObject.transform);
            Destroy (other.gameObject);
        }
            else if (other.tag == "missleExplosion") 
        {
            Misslegun exp = other.gameObject.GetComponent<Misslegun> ();
            jellyBellyProps.hits = jellyBellyProps.hits - exp.missleExp.damage;
            anim.SetLayerWeight (1, 1);
            SoundManager.PlaySFX ("Enemie_hit");
            StartCoroutine (BulletAnim ());
        } 
            else if (other.tag == "freeze") 
        {
            Bullets spray = other.gameObject.GetComponent<Bullets> ();
            int dmg = spray.sprayBullet.damage;
            onFrozen.SetActive (true);
            anim.SetLayerWeight (1, 1);
            // The isFrozen guard keeps only one thaw timer running. Freeze hits during the window
            // do not extend it. It is set before Attack, so the charge runs at the frozen 0.6.
            if (!isFrozen) 
            {
                StartCoroutine (OnFrozen ());
                isFrozen = true;
            }
            Attack (true);
            SoundManager.PlaySFX ("Enemie_hit");
            jellyBellyProps.hits = jellyBellyProps.hits - dmg;
            // Example with freeze at t=0: OnFrozen resets speed to 0.35 at 1.4 s, and StopAttack
            // copies 0.35 into jellyMove at 3 s. A second freeze at t=1 sets 0.2, but the same
            // timer restores 0.35 at 1.4 s.
            jellyBellyProps.speed = 0.2f;
            StartCoroutine (BulletAnim ());
            // In special mode the freeze projectile survives and can hit more enemies.
            if (!charMan.isSpecial) 
            {
                Destroy (other.gameObject);
            }
        }
            else if (other.tag == "fireBlaster") 
        {
            Bullets spray = other.gameObject.GetComponent<Bullets> ();
            int dmg = spray.sprayBullet.damage;
            Attack (true);
            onFire.SetActive (true);
            anim.SetLayerWeight (1, 1);
            SoundManager.PlaySFX ("Enemie_hit");
            jellyBellyProps.hits = jellyBellyProps.hits - dmg;
            StartCoroutine (BulletAnim ());
            // Adds a delayed burn tick on top of the direct damage.
            StartCoroutine (OnFire ());
            if (!charMan.isSpecial) 
            {
                Destroy (other.gameObject);
            }
        }
            else if (other.tag == "mineExplosion") 
        {
            anim.SetLayerWeight (1, 1);
            SoundManager.PlaySFX ("Enemie_hit");
            // Fixed damage of 5, independent of any component on the explosion.
            jellyBellyProps.hits = jellyBellyProps.hits - 5;
            StartCoroutine (BulletAnim ());
        }
        else if (other.tag == "Bomb")
        {
            // Fixed damage of 4, with no hit flash or Attack.
            jellyBellyProps.hits = jellyBellyProps.hits - 4;
            SoundManager.PlaySFX ("Enemie_hit");
        }
        else if (other.tag == "MeteorShower") 
        {
            jellyBellyProps.hits = 0;
        }
    }


    /// <summary>
    /// Fires every physics step while overlapping, so the damage flag limits SmallMegaBullet to 1
    /// hit per 0.5 s. Overlapping for 2 s deals about 4 hits.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "SmallMegaBullet") 
        {
            if (damage) 
            {
                jellyBellyProps.hits -= 1;
                SoundManager.PlaySFX ("Enemie_hit");
                StartCoroutine (StepKill ());
                damage = false;
            }

        }
    }


    IEnumerator StepKill ()
    {
        yield return new WaitForSeconds (0.5f);
        damage = true;
    }

    /// <summary>
    /// Only one runs at a time, because of isFrozen. It resets the stored speed only, and jellyMove
    /// picks it up at the next StopAttack.
    /// </summary>
    IEnumerator OnFrozen ()
    {
        yield return new WaitForSeconds(1.4f);
        isFrozen = false;
        onFrozen.SetActive (false);
        jellyBellyProps.speed = 0.35f;

    }

    IEnumerator OnFire ()
    {
        

        // The loop body runs exactly once: one burn hit 0.3 s after ignition, then the flames hide
        // 1 s later. Repeated fire hits start overlapping burns.
        for (int i = 0; i < 1; i++) 
        {
            yield return new WaitForSeconds (0.3f);
            jellyBellyProps.hits--;
            anim.SetLayerWeight (1, 1);
            StartCoroutine (BulletAnim ());
        }
        yield return new WaitForSeconds (1f);
        onFire.SetActive (false);
    }

    public IEnumerator BulletAnim () 
    {
        yield return new WaitForSeconds (0.05f);
        anim.SetLayerWeight (1, 0);
    
    }

    /// <summary>
    /// Each call starts its own StopAttack without cancelling earlier ones. The first pending one
    /// therefore ends the charge 3 s after the earliest hit, even under continued fire. The charge
    /// speed is 1.2, or 0.6 while frozen.
    /// </summary>
    public void Attack (bool isAttack) {
        anim.SetBool ("attack", isAttack);
        jellyMove.attack = isAttack;
        if (!isFrozen) {
            jellyMove.speed = 1.2f;
        } else if (isFrozen) {
            jellyMove.speed = 0.6f;

        }
        StartCoroutine (StopAttack ());
    }

    IEnumerator StopAttack ()
    {
        yield return new WaitForSeconds(3f);
        anim.SetBool ("attack", false);
        jellyMove.attack = false;
        jellyMove.tmpPos = true;
        // Restores whatever speed is stored now: 0 after death, 0.2 during a freeze, otherwise the
        // normal value.
        jellyMove.speed = jellyBellyProps.speed;
    }

    /// <summary>
    /// Spawns a floating score under the HUD root that follows this enemy. Gold shows doubled
    /// points in combo. Without a HUD root, only this script component is removed.
    /// </summary>
    void Points () {

        if (!charMan.isCombo) 
        {

            if(HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }
                GameObject popup = NGUITools.AddChild (HUDRoot.go, ScorePrefab);
                // Kept so Death can remove the popup along with the enemy.
                tmpHudChild = popup;
            mText = popup.GetComponentInChildren<HUDText> ();

            popup.AddComponent<UIFollowTarget> ().target = this.transform;

                mText.Add (jellyBellyProps.points, Color.white, 2f);
        }
        //--------------------------- Checks for combo < -------------------
        else if (charMan.isCombo) 
        {
            if(HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }
                GameObject popup = NGUITools.AddChild (HUDRoot.go, ScoreGold);
                tmpHudChild = popup;
            mText = popup.GetComponentInChildren<HUDText> ();

            popup.AddComponent<UIFollowTarget> ().target = this.transform;
            
            int tmpPoints = jellyBellyProps.points * 2;
                mText.Add (tmpPoints, Color.white, 2f);
        }
    }

    void ParticlesDeath ()
    {
        // Activated explicitly in case the prefab is stored inactive.
        GameObject particles = Instantiate (Particles_Death, transform.position, Quaternion.identity) as GameObject;
        
        particles.SetActive(true);

    }


    /// <summary>
    /// Removes the score popup, the mover's object and this object. Destroy skips a null popup.
    /// </summary>
    void Death () {

		Destroy(tmpHudChild);
        Destroy (jellyMove.gameObject);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Raw counter, which can be zero or negative after overkill.
    /// </summary>
    public int GetBellyHits()
    {
        return (jellyBellyProps.hits);

    }

    /// <summary>
    /// One second after a meteor: an active enemy is zeroed and dies normally with rewards, while a
    /// dormant one is removed without them.
    /// </summary>
    IEnumerator MeteorDest () 
    {
        yield return new WaitForSeconds (1);
        if (anim.enabled)
        {
            jellyBellyProps.hits = 0;
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    void StartMeteor ()
    {
        // Started by name, so it can also be stopped by name.
        StartCoroutine ("MeteorDest");

    }

    /// <summary>
    /// Subscribed here and removed in OnDisable, so disabled or destroyed enemies stop receiving
    /// these static events.
    /// </summary>
    void OnEnable () {
        MeteorButton.onMeteor += StartMeteor;
        CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;      

    }

    void OnDisable () {
        MeteorButton.onMeteor -= StartMeteor;
        CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
    }

	/// <summary>
	/// Same split as MeteorDest but immediate: active enemies die with rewards, dormant ones are
	/// simply destroyed.
	/// </summary>
	void HandleonExtraLifeGet () {
		if (anim.enabled) {
			jellyBellyProps.hits = 0;
		}
		else {
			Destroy(this.gameObject);
		}
	}
	

}
