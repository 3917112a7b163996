/*
 * Runs one jellybean enemy: it stays hidden and unhittable until it first enters the camera box,
 * takes damage from trigger hits by tag, and on reaching zero hits plays its death and pays out
 * kill rewards once. Hits lower the shared hits counter in jellyBellyProps, which Update polls
 * each frame to detect death. Each hit calls Attack, which starts a charge on jellyMove, and a
 * 3-second StopAttack timer restores the stored speed. Freeze and fire start their own timers that
 * change speed or effects, and the meteor and extra-life events kill or remove the bean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JellyBeanRage : MonoBehaviour
{

    private EnemyProperties jellyShield;
    public EnemyProperties jellyBellyProps;
    public GameObject Bob;
    public CharacterManager charMan;
    public Animator anim;
    public GameObject BulletParent;
    private bool isAttacking;
    public GameObject bulletParticle;
    public JellyMove jellyMove;
    public GameObject onFire;
    public Collider2D coll;
    public bool attack = true;
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;
    private int initLife;
    private bool startColl;
    private bool missionCheck = true;
    private bool isFrozen;
    public GameObject onFrozen;
    private HUDText mText;
    private GameObject tmpHudChild;
    public GameObject ScorePrefab;
    public GameObject ScoreGold;
    public GameObject Particles_Death;
    public delegate void SendFxDetail();
    public static event SendFxDetail sendFxDetail;
    private bool damage = true;

    // Use this for initialization
    void Start()
    {
        // Top-right screen corner in world space; the bounds check uses its x negated as the left
        // edge.
        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);

        jellyBellyProps = new EnemyProperties(4, 1, 40, "jellybean", 0.5f); // ich brauche die hits  um zu wissen wenn der jellybean tot ist.
        // Hits at spawn, kept so Update can tell whether a still-inactive bean has taken any
        // damage.
        initLife = jellyBellyProps.hits;
        // Copied once here; after that, Attack sets the chase speed and StopAttack resets it from
        // jellyBellyProps.speed.
        jellyMove.speed = jellyBellyProps.speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (!anim.enabled)
        {
            // A bean that is still inactive off screen and has already taken damage is removed
            // outright, with no death animation or reward.
            if (jellyBellyProps.hits < initLife)
            {
                startColl = true;
                coll.enabled = true;
                anim.enabled = true;
                Destroy(gameObject);
            }
        }
        if (!startColl)
        {
            // Until the bean first enters this box, its animator and collider stay off, so it can
            // neither move visibly nor be hit. The first frame inside turns both on and sets
            // startColl, and after that leaving the box no longer disables it.
            if (gameObject.transform.localPosition.x < -cameraEndZone.x || gameObject.transform.localPosition.x > cameraEndZone.x || gameObject.transform.localPosition.y < cameraBeginZone.y || gameObject.transform.localPosition.y > cameraEndZone.y)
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

        // This runs on every frame while hits stay below 1, so the death flag and zero speed are
        // set again each frame; missionCheck limits the rewards below to the first such frame.
        if (jellyBellyProps.hits < 1)
        {
            anim.SetBool("death", true);

            jellyBellyProps.speed = 0;
            jellyMove.speed = 0;
            if (missionCheck)
            {
                SoundManager.PlaySFX("enemie_death", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1F);
                charMan.bob.kills++;
                charMan.bob.meteorKills++;
                charMan.bob.waveKills++;
                // Example with points p: outside a combo the player gets p score and combo rises
                // by 10; during a combo the player gets 2p and combo is unchanged.
                if (!charMan.isCombo)
                {
                    charMan.bob.combo += 10;
                    charMan.bob.score += jellyBellyProps.points;
                    SIS.DBManager.IncrementPlayerData("score", jellyBellyProps.points); // Untaged Highscore
                }
                else if (charMan.isCombo)
                {
                    charMan.bob.score += jellyBellyProps.points * 2;
                    SIS.DBManager.IncrementPlayerData("score", jellyBellyProps.points*2); // Untaged Highscore
                }

                charMan.Missions(null, 1, 0, 0, 0, null);
                onFrozen.SetActive(false);
                SIS.DBManager.IncrementPlayerData("enemykills", 1);
                missionCheck = false;
            }

        }


    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Each tag applies its own damage. Most branches set animator layer 1 to full weight and
        // start BulletAnim, which drops it back after 0.05 s as a hit flash.
        if (other.tag == "Bullet")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int dam = bullet.sprayBullet.damage;
            jellyBellyProps.hits -= dam;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            Attack(true);
            StartCoroutine("BulletAnim");
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

            // Plain bullets are consumed; the pierceBullet branch below does not destroy its
            // projectile, so it keeps flying through.
            Destroy(other.gameObject);
          

        }
        else if (other.tag == "pierceBullet")
        {

            Bullets pierceBullet = other.gameObject.GetComponent<Bullets>();
            int dam = pierceBullet.sprayBullet.damage;
            jellyBellyProps.hits -= dam;
            anim.SetLayerWeight(1, 1f);
            Attack(true);
            StartCoroutine("BulletAnim");
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
        }

        else if (other.tag == "AlliBullet")
        {
            AlliBullet bullet = other.gameObject.GetComponent<AlliBullet>();
            int dam = bullet.alliBullet.damage;
            jellyBellyProps.hits -= dam;
            anim.SetLayerWeight(1, 1f);
            Attack(true);
            StartCoroutine("BulletAnim");
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

            Destroy(other.gameObject);
        }
        else if (other.tag == "MegaBullet")
        {

            // MegaBullet kills in one hit whatever damage is left, and the projectile is not
            // destroyed.
            jellyBellyProps.hits =0;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("BulletAnim");
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

        }
        else if (other.tag == "Missle")
        {
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            Attack(true);
            StartCoroutine("BulletAnim");
            MissleScript missle = other.gameObject.GetComponent<MissleScript>();
            jellyBellyProps.hits -= missle.missle.damage;
            // The missile is told to explode at its own position before it is destroyed, so its
            // explosion can still hit things afterwards.
            missle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }
        else if (other.tag == "missleExplosion")
        {
            Misslegun missleGun = other.gameObject.GetComponent<Misslegun>();
            jellyBellyProps.hits -= missleGun.missleExp.damage;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            StartCoroutine("BulletAnim");
        }
        else if (other.tag == "freeze")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            onFrozen.SetActive(true);
            anim.SetLayerWeight(1, 1f);
            // Only one thaw timer runs at a time, so further freeze hits while frozen do not
            // extend the freeze. Set before Attack, so the charge runs at the frozen 0.6.
            if (!isFrozen)
            {
                StartCoroutine("OnFrozen");
                isFrozen = true;
            }

            Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            // Slowed speed is stored in jellyBellyProps, so a pending StopAttack restores 0.3
            // instead of the normal pace until OnFrozen resets it.
            jellyBellyProps.hits -= damage;
            jellyBellyProps.speed = .3F;
            StartCoroutine("BulletAnim");

                       // While the player's special is active, freeze projectiles are not
                       // destroyed and keep hitting.
                       if (!charMan.isSpecial) {
                   
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "fireBlaster")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            onFire.SetActive(true);
            anim.SetLayerWeight(1, 1f);

            Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            jellyBellyProps.hits -= damage;

            StartCoroutine("BulletAnim");
            // Each fire hit starts its own OnFire timer, so repeated hits stack extra damage
            // ticks.
            StartCoroutine("OnFire");

            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "mineExplosion")
        {
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            // Mines and bombs deal fixed damage (5 and 4) regardless of the projectile's own
            // values.
            jellyBellyProps.hits -= 5;

            StartCoroutine("BulletAnim");
        }
        else if (other.tag == "Bomb")
        {
     
            jellyBellyProps.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        }
        else if (other.tag == "MeteorShower") {

            jellyBellyProps.hits = 0;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        // Damage over time while overlapping: the damage flag lets through one hit, then StepKill
        // re-arms it after 0.5 s. Staying inside for 1.2 s therefore costs about three hits.
        if (other.tag == "SmallMegaBullet" && damage)
        {
            jellyBellyProps.hits--;
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
            StartCoroutine(StepKill());
            damage = false;

        }
    }

  
    IEnumerator StepKill()
    {
        yield return new WaitForSeconds(0.5f);
        damage = true;
    }


    /// <summary>
    /// Thaw timer. After 1.4 s it clears isFrozen so new charges run at 1.2 again, hides the ice
    /// effect and restores the stored speed.
    /// </summary>
    IEnumerator OnFrozen()
    {
        yield return new WaitForSeconds(1.4f);
        isFrozen = false;

        onFrozen.SetActive(false);
        jellyBellyProps.speed = 0.5F;
    }
    /// <summary>
    /// The loop runs a single time: one extra hit 0.3 s after the fire hit, then the fire effect is
    /// hidden 1 s later.
    /// </summary>
    IEnumerator OnFire()
    {
  
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(.3f);
            jellyBellyProps.hits--;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("BulletAnim");
        }
        yield return new WaitForSeconds(1f);
        onFire.SetActive(false);
    }

    /// <summary>
    /// Public so other components can run the same hit-flash reset.
    /// </summary>
    public IEnumerator BulletAnim()
    {
        yield return new WaitForSeconds(0.05f);
        anim.SetLayerWeight(1, 0f);
    }

    /// <summary>
    /// Every hit restarts the charge. Its speed depends on isFrozen at call time, and each call
    /// queues its own StopAttack. As a result, the earliest pending timer ends the charge: hits at
    /// t=0 and t=2 stop it at t=3.
    /// </summary>
    public void Attack(bool isAttack)
    {
        anim.SetBool("attack", isAttack);
        jellyMove.attack = isAttack;
        if (!isFrozen)
        {
            jellyMove.speed = 1.2f;
        }
        else if (isFrozen)
        {
            jellyMove.speed = 0.6f;
        }
        StartCoroutine("StopAttack");
    }

    private IEnumerator StopAttack()
    {
        yield return new WaitForSeconds(3);
        anim.SetBool("attack", false);
        jellyMove.attack = false;
        // Sets jellyMove.tmpPos back to true once the charge ends.
        jellyMove.tmpPos = true;
        jellyMove.speed = jellyBellyProps.speed;
    }

    /// <summary>
    /// Spawns floating score text that follows this bean, showing the same amount Update adds: gold
    /// text with double points during a combo. Without a HUD root, only this component is
    /// destroyed, not the game object.
    /// </summary>
    void Points()
    {
        if (!charMan.isCombo)
        {
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }
            GameObject ngui = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
            tmpHudChild = ngui;
            mText = ngui.GetComponentInChildren<HUDText>();
            ngui.AddComponent<UIFollowTarget>().target = transform;
            mText.Add(jellyBellyProps.points, Color.white, 2f);
        }
        else if (charMan.isCombo)
        {

            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }
            GameObject ngui = NGUITools.AddChild(HUDRoot.go, ScoreGold);
            tmpHudChild = ngui;
            mText = ngui.GetComponentInChildren<HUDText>();
            ngui.AddComponent<UIFollowTarget>().target = transform;
            int addScore = jellyBellyProps.points * 2;
            mText.Add(addScore, Color.white, 2f);
        }
    }
    void ParticlesDeath()
    {
        GameObject partDeath = Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
        partDeath.SetActive(true);
    }

    /// <summary>
    /// Removes the floating score text, the movement object and this object together.
    /// </summary>
    void Death()
    {
  
        Destroy(tmpHudChild);
        Destroy(jellyMove.gameObject);
        Destroy(gameObject);
    }

    public int GetBellyHits()
    {
        return jellyBellyProps.hits;
    }
    /// <summary>
    /// One second after a meteor, an active bean is killed through the normal death path with
    /// rewards; a bean still inactive off screen is removed without any.
    /// </summary>
    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1f);

        if (anim.enabled)
        {
            jellyBellyProps.hits = 0;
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

    void OnEnable()
    {
        // These are static events, so the handlers are removed again in OnDisable; otherwise a
        // destroyed bean would stay subscribed.
        MeteorButton.onMeteor += StartMeteor;
        CharacterManager.onExtraLifeGet+=HandleonExtraLifeGet;

    }
    void OnDisable()
    {
        MeteorButton.onMeteor -= StartMeteor;
        CharacterManager.onExtraLifeGet-=HandleonExtraLifeGet;
    }

    /// <summary>
    /// Same rule as MeteorDest, applied immediately: an active bean dies with rewards, and an
    /// inactive one is simply removed.
    /// </summary>
    void HandleonExtraLifeGet ()
    {
        if (anim.enabled)
        {
            jellyBellyProps.hits = 0;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
