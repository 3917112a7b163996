/*
 * Drives a homing enemy that flies toward the player object Bob, turning to face it, until the
 * shared CharacterManager reports the player dead; after that it heads for a randomly chosen
 * spawner point. Its hit counter lives in an EnemyProperties instance created in Start.
 * OnTriggerEnter2D and OnTriggerStay2D subtract from that counter according to the projectile's
 * tag. Update turns a count below 1 into the death animation plus a one-time reward of kills,
 * score and mission progress. Until it first enters the camera bounds, its animator and collider
 * stay off, and meteor or extra-life events kill it on-screen or remove it off-screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissleRage : MonoBehaviour
{

    /// <summary>
    /// Holds hits, speed and points; Start replaces it with a new instance, so Inspector values are
    /// not used.
    /// </summary>
    public EnemyProperties missle;
    public GameObject Bob;
    public CharacterManager charMan;
    public Animator anim;
    public GameObject bulletParticle;
    public GameObject onFire;
    /// <summary>
    /// Cleared after the first death reward, so the counters in Update rise once even though the
    /// hits check runs every frame.
    /// </summary>
    private bool missionCheck = true;

    public Collider2D coll;
    public GameObject[] SpawnerPos;
    private GameObject deathPos;

    /// <summary>
    /// Top-right (this field) and bottom-left (next field) screen corners in world space, filled in
    /// Start and used by Update as the visible area.
    /// </summary>
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;

    /// <summary>
    /// Starting hit count; Update compares against it to tell whether the enemy has been damaged.
    /// </summary>
    private int initLife;
    /// <summary>
    /// Set the first time the enemy is inside the camera bounds; from then on Update stops toggling
    /// the animator and collider.
    /// </summary>
    private bool startColl;





    /// <summary>
    /// Gate for OnTriggerStay2D, false for 0.5 s after each SmallMegaBullet tick until StepKill
    /// resets it.
    /// </summary>
    bool damage = true;

    /// <summary>
    /// Keeps OnFrozen from being restarted while a freeze runs; repeated freeze hits still reapply
    /// damage and slowdown.
    /// </summary>
    private bool isFrozen;

    #region neImport
    public GameObject onFrozen;

    private HUDText mText;
    private GameObject tmpHudChild;
    public GameObject ScorePrefab;
    public GameObject ScoreGold;
    public GameObject Particles_Death;

    int lifeTime;
    /// <summary>
    /// Positions read by Reverse, starting at index lifeTime and going downward.
    /// </summary>
    private List<Vector2> lifePos = new List<Vector2>();

    bool inReverse;
    bool Reversed;

    bool isAlive = true;

    bool isRevenge;

    bool trigger;

    #endregion


    // Use this for initialization
    void Start()
    {

        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
        missle = new EnemyProperties(2, 1, 20, "Enemy", 0.7f);
        // Read straight after construction, so initLife always equals the starting hits.
        initLife = missle.hits;
        // SpawnerPos must hold at least one element, otherwise Random.Range(0, 0) returns 0 and
        // the index throws.
        deathPos = SpawnerPos[Random.Range(0,SpawnerPos.Length)];
        
         
      
            
        
    }

    // Update is called once per frame
    void Update()
    {



        // The animator is off only before the enemy has entered the screen, so damage taken out
        // there removes it at once, with no death animation or reward.
        if (!anim.enabled && missle.hits < initLife)
        {

            startColl = true;
            coll.enabled = true;
            anim.enabled = true;
            Destroy(this.gameObject);




        }







        if (!startColl)
        {

            // The left bound is the negated right-edge x, while the vertical test uses both
            // corners.
            if (gameObject.transform.localPosition.x < -cameraEndZone.x || gameObject.transform.localPosition.x > cameraEndZone.x ||
                gameObject.transform.localPosition.y < cameraBeginZone.y || gameObject.transform.localPosition.y > cameraEndZone.y)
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
         
       


        if (missle.hits < 1)
        {

            // Speed drops to 0 so the MoveTowards calls below stop moving the dying enemy.
            anim.SetBool("death", true);
            missle.speed = 0f;

            if (missionCheck == true)
            {

                SoundManager.PlaySFX("enemie_death");
                charMan.bob.kills++;
                charMan.bob.meteorKills++;
                charMan.bob.waveKills++;
                // For example, with points of 20, a non-combo kill adds 20 to score and 10 to
                // combo, while a combo kill adds 40 to score and nothing to combo.
                if (!charMan.isCombo)
                {

                    charMan.bob.combo += 10;
                    charMan.bob.score += missle.points;
                    SIS.DBManager.IncrementPlayerData("score", missle.points);

                }
                else if (charMan.isCombo)
                {

                    charMan.bob.score += (missle.points * 2);
                    SIS.DBManager.IncrementPlayerData("score", missle.points * 2);

                }

                charMan.Missions(null, 1);
                // Hides the frost overlay so it does not stay on the dying sprite.
                onFrozen.SetActive(false);
                SIS.DBManager.IncrementPlayerData("enemykills", 1);
                missionCheck = false;
            }
        }


        if (!charMan.dead)
        {

            // MoveTowards caps each step at speed times deltaTime, so the enemy never overshoots
            // Bob.
            transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, missle.speed * Time.deltaTime);

            // When the target is to the left, the angle below is near 180°, which would turn the
            // sprite upside down; a y-scale of -1 cancels that. The x-scale is -1 in both cases.
            if (transform.position.x < Bob.transform.position.x)
            {

                transform.localScale = new Vector3(-1, 1, 1);

            }
            else if (transform.position.x > Bob.transform.position.x)
            {

                transform.localScale = new Vector3(-1, -1, 1);

            }

            Vector3 dir = Bob.transform.position - transform.position;
            dir.Normalize();
            // Atan2 yields -180..180 degrees, where 0 means the target is directly to the right.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;


            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        }
        else if (charMan.dead)
        {


            // Same steering as above, aimed at the spawner chosen in Start.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position, missle.speed * Time.deltaTime);

            if (gameObject.transform.position.x < deathPos.transform.position.x)
            {

                gameObject.transform.localScale = new Vector3(-1, 1, 1);

            }
            else if (gameObject.transform.position.x > deathPos.transform.position.x)
            {

                gameObject.transform.localScale = new Vector3(-1, -1, 1);

            }

            Vector3 dir = deathPos.transform.position - transform.position;
            dir.Normalize();
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;


            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        }



    }



    void OnTriggerEnter2D(Collider2D other)
    {


        if (other.tag == "Bullet")
        {

            Bullets bullet = other.gameObject.GetComponent<Bullets>();

            int damage = bullet.sprayBullet.damage;

            missle.hits -= damage;


            // Layer 1 at full weight shows the hit flash, and BulletAnim sets it back to 0 after
            // 0.05 s.
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            // Normal bullets are consumed, whereas the pierceBullet branch leaves its projectile
            // alive.
            Destroy(other.gameObject);

        }
        else if (other.tag == "pierceBullet")
        {

            Bullets bullet = other.gameObject.GetComponent<Bullets>();

            int damage = bullet.sprayBullet.damage;

            missle.hits -= damage;


            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

        }
        else if (other.tag == "AlliBullet")
        {

            AlliBullet bullet = other.gameObject.GetComponent<AlliBullet>();

            int damage = bullet.alliBullet.damage;

            missle.hits -= damage;


            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

        }

        else if (other.tag == "MegaBullet")
        {


            // Kills regardless of remaining hits, and the projectile is left in place.
            missle.hits = 0;

            anim.SetLayerWeight(1, 1f);
            StartCoroutine(BulletAnim());
            SoundManager.PlaySFX("Enemie_hit");


        }
        else if (other.tag == "Bob")
        {

            if (charMan.bob.shield > 0)
            {



            }

        }
        else if (other.tag == "Missle")
        {


            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());

            // This local shadows the field, so the field is reached through this.missle.
            MissleScript missle = other.gameObject.GetComponent<MissleScript>();

            this.missle.hits -= missle.missle.damage;



            // The explosion is spawned at the projectile's position before the projectile is
            // removed.
            missle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);

        }
        else if (other.tag == "missleExplosion")
        {


            Misslegun missle = other.gameObject.GetComponent<Misslegun>();

            this.missle.hits -= missle.missleExp.damage;

            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());




        }
        else if (other.tag == "freeze")
        {

            Bullets bullet = other.gameObject.GetComponent<Bullets>();

            int damage = bullet.sprayBullet.damage;



            onFrozen.SetActive(true);
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            missle.hits -= damage;
            // Halves the base speed of 0.7; OnFrozen later writes 0.7 back.
            missle.speed = 0.35f;





            StartCoroutine(BulletAnim());

            if (!isFrozen)
            {

                StartCoroutine(OnFrozen());
                isFrozen = true;

            }




            // In special mode the projectile survives and can hit further enemies.
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }


        }

        else if (other.tag == "fireBlaster")
        {

            Bullets bullet = other.gameObject.GetComponent<Bullets>();

            int damage = bullet.sprayBullet.damage;




            onFire.SetActive(true);
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            missle.hits -= damage;
            StartCoroutine(BulletAnim());


            // Each fireBlaster hit starts its own OnFire, so overlapping hits each add a burn
            // tick.
            StartCoroutine(OnFire());

            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }


        }
        else if (other.tag == "mineExplosion")
        {

            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            // Mines and bombs deal fixed damage of 5 and 4 rather than reading a projectile value.
            missle.hits -= 5;
            StartCoroutine(BulletAnim());


        }
        else if (other.tag == "Bomb")
        {

            missle.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");

        }

        else if (other.tag == "MeteorShower")
        {

            missle.hits = 0;

        }

    }

    void OnTriggerStay2D(Collider2D other)
    {

        // While overlapping a SmallMegaBullet, the enemy loses at most one hit per 0.5 s.
        if (other.tag == "SmallMegaBullet" && damage == true)
        {


            missle.hits--;


            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(StepKill());
            damage = false;
        }
    }

    IEnumerator OnFrozen()
    {

        yield return new WaitForSeconds(1.4f);
        isFrozen = false;
        onFrozen.SetActive(false);
        missle.speed = 0.7f;

    }

    IEnumerator OnFire()
    {


        // The loop runs once: one burn tick after 0.3 s, then the fire overlay goes off 1 s later,
        // 1.3 s in total.
        for (int i = 0; i < 1; i++)
        {

            yield return new WaitForSeconds(0.3f);
            missle.hits--;


            anim.SetLayerWeight(1, 1f);
            StartCoroutine(BulletAnim());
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
    /// Ends the hit flash started by every damaging branch.
    /// </summary>
    public IEnumerator BulletAnim()
    {

        yield return new WaitForSeconds(0.05f);
        anim.SetLayerWeight(1, 0f);

    }

    /// <summary>
    /// Spawns a floating score label under HUDRoot that follows this enemy, gold and doubled in
    /// combo mode to match the score added in Update.
    /// </summary>
    void Points()
    {

        if (!charMan.isCombo)
        {

            if (HUDRoot.go == null)
            {
                // Destroys only this component, not the GameObject.
                GameObject.Destroy(this);
                return;
            }

            GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScorePrefab);

            // Kept so Death can remove the label together with the enemy.
            tmpHudChild = hudChild;


            mText = hudChild.GetComponentInChildren<HUDText>();
            UIFollowTarget followScript = hudChild.AddComponent<UIFollowTarget>();
            followScript.target = this.transform;

            mText.Add(missle.points, Color.white, 2f);


        }
        else if (charMan.isCombo)
        {

            if (HUDRoot.go == null)
            {
                GameObject.Destroy(this);
                return;
            }

            GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScoreGold);

            tmpHudChild = hudChild;

            mText = hudChild.GetComponentInChildren<HUDText>();
            UIFollowTarget followScript = hudChild.AddComponent<UIFollowTarget>();
            followScript.target = this.transform;

            int points = missle.points * 2;

            mText.Add(points, Color.white, 2f);


        }

    }

    void ParticlesDeath()
    {

        // The instance is activated explicitly, so the prefab may be stored inactive.
        GameObject deathParticles = Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
        deathParticles.SetActive(true);

    }

    /// <summary>
    /// Removes the score label first, then the enemy itself.
    /// </summary>
    void Death()
    {


        Destroy(tmpHudChild);
        Destroy(this.gameObject);



    }

    /// <summary>
    /// Returns remaining hits, which can be zero or negative after a kill.
    /// </summary>
    public int GetHits()
    {

        return missle.hits;

    }

    /// <summary>
    /// StopCoroutine with a string stops only coroutines that were started by that name.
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
    /// Every 0.05 s it moves the enemy to the position at lifeTime and then steps lifeTime down by
    /// one, once per stored position.
    /// </summary>
    IEnumerator Reverse()
    {

        for (int i = 0; i < lifePos.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            gameObject.transform.position = lifePos[lifeTime];
            lifeTime = lifeTime - 1;

           

        }

    }

    /// <summary>
    /// After 1 s, an enemy on screen is killed through the hits check in Update, which grants the
    /// reward; one still off-screen is simply destroyed.
    /// </summary>
    IEnumerator MeteorDest()
    {

        yield return new WaitForSeconds(1f);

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

        // Started by name, so a string StopCoroutine call can cancel it.
        StartCoroutine("MeteorDest");

    }

    void OnEnable()
    {
        // Removal in OnDisable works with a fresh delegate because delegates compare equal by
        // target and method.
        MeteorButton.onMeteor += new MeteorButton.OnMeteor(StartMeteor);
        CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
    }

    void OnDisable()
    {
        MeteorButton.onMeteor -= new MeteorButton.OnMeteor(StartMeteor);
        CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
    }

    /// <summary>
    /// Same outcome as MeteorDest, but immediate.
    /// </summary>
    void HandleonExtraLifeGet ()
    {
        if (anim.enabled)
        {

            missle.hits = 0;

        }
        else
        {

            Destroy(this.gameObject);

        }
    }

    void GoBack()
    {


        // trigger is never cleared in this class, so GoBack takes effect once per instance.
        if (trigger)
        {

            return;

        }

        trigger = true;

        StartCoroutine(StopReverse());
        Reversed = true;


    }

    void RevengeFX()
    {

        // Only sets the flag; nothing in this class reads it.
        isRevenge = true;

    }

}
