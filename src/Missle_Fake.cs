/*
 * Drives a chasing enemy that moves toward the player object Bob every frame and turns to face it.
 * Trigger collisions, sorted by tag, subtract from missle.hits. Update watches that count and runs
 * the death branch once it drops below 1. Once charMan.dead is set, the enemy flies to a spawner
 * position chosen in Start instead. Short coroutines undo hit flashes, the freeze slowdown and the
 * burn effect. OnEnable and OnDisable subscribe and unsubscribe the meteor and extra-life events
 * that force a death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Missle_Fake : MonoBehaviour {

    public EnemyProperties missle;
    public GameObject Bob;    
    public CharacterManager charMan;
    public Animator anim;
    public GameObject bulletParticle;
    public GameObject onFire;
    public Collider2D coll;
    public GameObject[] SpawnerPos;
    GameObject deathPos;   
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;
    bool isFrozen = false;
    public GameObject onFrozen;
    HUDText mText;
    private GameObject tmpHudChild;
    public GameObject ScorePrefab;
    public GameObject ScoreGold;
    public GameObject Particles_Death;
    bool missionCheck = true;
    bool damage = true;
    int lifeTime;
    bool inReverse;
    bool Reversed;
    bool isRevenge;
    bool trigger;
    List<Vector2> lifePos = new List<Vector2>();
    private bool isAlive = true;

    // Use this for initialization
    void Start()
    {
        missle = new EnemyProperties(2, 1, 20, "Enemy", 0.5f);
        // Random.Range with ints excludes the upper bound, so any array element can be picked. An
        // empty SpawnerPos array yields Random.Range(0, 0) = 0, and indexing element 0 then
        // throws.
        deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
    }
	
	// Update is called once per frame
	void Update () {
        // Damage can push hits below zero, so the test is "< 1" rather than "== 0". This branch
        // runs again every frame while dead, and setting speed to 0 freezes both movement branches
        // below.
        if (missle.hits < 1)
        {
            // Enemy dead       
            anim.SetBool("death", true);
            missle.speed = 0;
            // missionCheck is cleared at the end of the block, so kills, score and database
            // increments are counted once even though the death state persists across frames.
            if (missionCheck)
            {
                SoundManager.PlaySFX("enemie_death");
                charMan.bob.kills++;
                charMan.bob.meteorKills++;
                charMan.bob.waveKills++;                
                // Ich implementiere hier die Combo
                if (!charMan.isCombo)
                {
                    // Outside combo, the kill adds 10 to the combo meter plus the base points. In
                    // combo mode the score is doubled instead, so a kill worth 20 points adds 40.
                    charMan.bob.combo += 10;
                    charMan.bob.score += missle.points;
                    SIS.DBManager.IncrementPlayerData("score", missle.points); // Inkrementierung
                }
                else if (charMan.isCombo)
                {
                    charMan.bob.score += (missle.points * 2);
                    SIS.DBManager.IncrementPlayerData("score", (missle.points * 2)); // Inkrementierung
                }
                charMan.Missions(null, 1, 0, 0, 0, null);
                // Hides the freeze effect, which would otherwise stay visible during the death
                // animation.
                onFrozen.SetActive(false);
                // Enemykills for skintroll
                SIS.DBManager.IncrementPlayerData("enemykills", 1);
                missionCheck = false;
            }
            
        }
        
        // Rotation keeps tracking the target even when speed is 0, so a dying enemy still turns
        // toward Bob.
        if (!charMan.dead)
        {
            // Position of DAVIN
            transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, missle.speed * Time.deltaTime);
            // "Flip" Enemy
            if (transform.position.x < Bob.transform.position.x)
            {
                // The x scale stays -1 in both cases. Only y is flipped: pointing left means a
                // rotation near 180°, which would turn the sprite upside down, and the negative y
                // mirrors it upright. Equal x values leave the previous scale in place.
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else if (transform.position.x > Bob.transform.position.x)
            {
                transform.localScale = new Vector3(-1f, -1f, 1f);
            }
            //Pfeil zeigt immer auf DAVIN
            Vector3 vectorToTarget = Bob.transform.position - transform.position;
            vectorToTarget.Normalize();
            // Atan2 gives the heading from the +x axis. For example, a target up and to the left,
            // (-1, 1), gives 135°.
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        } else if (charMan.dead)
        {
            // Rotation after dying
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position, missle.speed * Time.deltaTime);
            // Uses the same flip and rotation rule as the chase branch, but aims at the spawner
            // chosen in Start.
            if (gameObject.transform.position.x < deathPos.transform.position.x)
            {
                gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else if (gameObject.transform.position.x > deathPos.transform.position.x)
            {
                gameObject.transform.localScale = new Vector3(-1f, -1f, 1f);
            }
            //Pfeil zeigt immer auf DAVIN
            Vector3 vectorToTarget = deathPos.transform.position - transform.position;
            vectorToTarget.Normalize();
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    // bei Contact mit Bullet soll Enemy Life minus die Schadenspunkte von jeweiligen Bullettypen
    void OnTriggerEnter2D(Collider2D other)
    {
        // Each tag is tested on its own. Hit-type branches set animator layer 1 to full weight as
        // a hit flash, and BulletAnim clears it 0.05 s later.
        if (other.tag == "Bullet")
        {
            Bullets sprayBullet;
            sprayBullet = other.gameObject.GetComponent<Bullets>();
            int bulletDmg = sprayBullet.sprayBullet.damage;
            missle.hits -= bulletDmg;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }

        // Same damage as "Bullet", but the projectile is not destroyed, so it carries on through.
        if (other.tag == "pierceBullet")
        {
            {
                Bullets sprayBullet;
                sprayBullet = other.gameObject.GetComponent<Bullets>();
                int bulletDmg = sprayBullet.sprayBullet.damage;
                missle.hits -= bulletDmg;
                anim.SetLayerWeight(1, 1);
                SoundManager.PlaySFX("Enemie_hit");
                StartCoroutine("BulletAnim");

                Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            }
        }

        if (other.tag == "AlliBullet")
        {
            AlliBullet alliBullet;
            alliBullet = other.gameObject.GetComponent<AlliBullet>();
            int bulletDmg = alliBullet.alliBullet.damage;
            missle.hits -= bulletDmg;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }

        // Sets hits to 0, killing outright whatever remains.
        if (other.tag == "MegaBullet")
        {
            missle.hits = 0;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("BulletAnim");
            SoundManager.PlaySFX("Enemie_hit");
        }

        if (other.tag == "Missle")
        {
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");
            MissleScript missleScript;
            missleScript = other.gameObject.GetComponent<MissleScript>();
            missle.hits -= missleScript.missle.damage;
            // Explosion is called before the missile object is destroyed, so it can still read
            // that object's transform.
            missleScript.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }

        if (other.tag == "missleExplosion")
        {
            Misslegun missleGun;
            missleGun = other.gameObject.GetComponent<Misslegun>();
            missle.hits -= missleGun.missleExp.damage;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");
        }

        if (other.tag == "freeze")
        {
            Bullets freezBullet;
            freezBullet = other.gameObject.GetComponent<Bullets>();
            int bulletDmg = freezBullet.sprayBullet.damage;
            // Freeze slows the enemy to 0.3f. Only the first hit starts the OnFrozen timer, so
            // repeated hits while frozen do not extend it.
            onFrozen.SetActive(true);
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            missle.hits -= bulletDmg;
            missle.speed = 0.3f;
            StartCoroutine("BulletAnim");

            if (!isFrozen)
            {
                StartCoroutine(OnFrozen());
                isFrozen = true;
            }

            // While charMan.isSpecial is true, freeze and fire projectiles survive the hit and can
            // strike other enemies.
            if (charMan.isSpecial != true)
            {
                Destroy(other.gameObject);
            }
        }

        if (other.tag == "fireBlaster")
        {
            Bullets fireBullet;
            fireBullet = other.gameObject.GetComponent<Bullets>();
            int bulletDmg = fireBullet.sprayBullet.damage;
            onFire.SetActive(true);
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            missle.hits -= bulletDmg;
            StartCoroutine("BulletAnim");
            // Every fire hit starts its own OnFire, and each adds one more damage tick.
            StartCoroutine(OnFire());

            if (charMan.isSpecial != true)
            {
                Destroy(other.gameObject);
            }
        }

        if (other.tag == "mineExplosion")
        {
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            missle.hits -= 5;
            StartCoroutine("BulletAnim");
        }

        // Bomb damage skips the hit-flash animation used by the other branches.
        if (other.tag == "Bomb")
        {
            missle.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");
        }

        if (other.tag == "MeteorShower")
        {
            missle.hits = 0;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // While a SmallMegaBullet overlaps, the damage flag limits damage to 1 per StepKill period
        // of 0.5 s. An overlap of about 1.2 s deals roughly 3 hits.
        if (other.tag == "SmallMegaBullet" && damage == true)
        {
            missle.hits--;
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("StepKill");
            damage = false;
        }
    }

    IEnumerator OnFrozen()
    {
        // After 1.4 s, speed returns to 0.5f, matching the last constructor argument in Start.
        yield return new WaitForSeconds(1.4f);
        isFrozen = false;
        onFrozen.SetActive(false);
        missle.speed = 0.5f;
    }

    IEnumerator OnFire()
    {
        // Deals one tick of 1 damage 0.3 s after the hit, then hides the flame effect 1 s later.
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(0.3f);
            missle.hits--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("BulletAnim");
        }
        yield return new WaitForSeconds(1f);
        onFire.SetActive(false);
    }

    IEnumerator StepKill()
    {
        yield return new WaitForSeconds(0.5f);
        damage = true;
    }

    /// <summary>
    /// Resetting layer 1 to weight 0 ends the hit flash.
    /// </summary>
    public IEnumerator BulletAnim()
    {
        yield return new WaitForSeconds(0.05f);
        anim.SetLayerWeight(1, 0);
    }

    void Points()
    {
        if(charMan.isCombo == false)
        {
            // If there is no HUD root, only this script component is removed; the enemy object
            // remains.
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }

            // Spawns floating score text under the HUD root and makes it follow this enemy.
            // tmpHudChild is kept so Death can remove it.
            GameObject hudTextGO = NGUITools.AddChild(HUDRoot.go, ScorePrefab);

            tmpHudChild = hudTextGO;
            mText = hudTextGO.GetComponentInChildren<HUDText>();

            UIFollowTarget uft = hudTextGO.AddComponent<UIFollowTarget>();
            uft.target = transform;

            mText.Add(missle.points, Color.white, 2f);
        }
        else if (charMan.isCombo == true)
        {
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }

            GameObject hudTextGO = NGUITools.AddChild(HUDRoot.go, ScoreGold);

            tmpHudChild = hudTextGO;
            mText = hudTextGO.GetComponentInChildren<HUDText>();

            UIFollowTarget uft = hudTextGO.AddComponent<UIFollowTarget>();
            uft.target = transform;
            // Shows the doubled amount, matching the score added in combo mode in Update.
            int comboMissle = missle.points * 2;
            mText.Add(comboMissle, Color.white, 2f);
        }
    }

    void ParticlesDeath()
    {
        GameObject particlesDeath = (GameObject)Instantiate(Particles_Death, transform.position, Quaternion.identity);
        // Instantiating an inactive source gives an inactive copy, so it is activated explicitly.
        particlesDeath.SetActive(true);
    }

    void Death()
    {
        // Removes the floating score text together with the enemy.
        Destroy(tmpHudChild);
        Destroy(gameObject);
    }

    public int GetHits()
    {
        // May return zero or a negative value once the enemy is dead.
        return missle.hits;
    }

    #region REVERSE

    /// <summary>
    /// After 4 s, clears Reversed and stops the Reverse coroutine, which had to be started by name
    /// for StopCoroutine("Reverse") to find it.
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

    IEnumerator Reverse()
    {
        // Every 0.05 s, moves to lifePos[lifeTime] and steps lifeTime back by one, for
        // lifePos.Count steps.
        for (int i = 0; i < lifePos.Count; i++)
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
        // With the animator enabled, zeroing hits sends the enemy through Update's death branch
        // and its rewards. Otherwise the object is removed at once, with no reward.
        if (anim.enabled)
        {
            missle.hits = 0;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    }

    #endregion

    #region ON/OFF FUNCTIONS

    void OnEnable()
    {
        // These are static events. Unsubscribing in OnDisable stops them from calling into
        // disabled or destroyed instances.
        MeteorButton.onMeteor += StartMeteor;
        CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
    }

    void OnDisable()
    {
        MeteorButton.onMeteor -= StartMeteor;
        CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
    }

    #endregion

    #region EVENTS

    private void HandleonExtraLifeGet()
    {
        // Follows the same rule as MeteorDest, but without the 1 s delay.
        if (anim.enabled)
        {
            missle.hits = 0;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #endregion

    #region BOOMERANG

    void GoBack()
    {
        // trigger is never cleared in this class, so only the first GoBack starts the 4 s
        // StopReverse timer.
        if (trigger == true)
        {
            return;
        }
        else
        {
            trigger = true;
            // cancel timer and stay in reverse mode
            StartCoroutine(StopReverse());
            Reversed = true;
        }
    }

    void RevengeFX()
    {
        // Only sets the isRevenge flag.
        isRevenge = true;
    }


    #endregion

}
