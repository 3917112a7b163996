/*
 * Drives one chasing enemy: each frame it moves toward the Bob object, flips to face it, and keeps
 * its animator and collider off until it first comes within the camera bounds worked out in Start.
 * OnTriggerEnter2D and OnTriggerStay2D lower a shared hit counter by tag, and timed coroutines
 * reset flags or undo slowdowns. Once hits drop below 1, Update plays the kill animation and pays
 * out kills, energy and score once. When the player is dead, the alien walks to a spawner point
 * picked in Start instead. The meteor and extra-life events are subscribed in OnEnable and removed
 * in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;

public class RageAlien : MonoBehaviour
{
    /// <summary>
    /// Holds the hit counter, movement speed and point value that every damage path and Update read
    /// and write.
    /// </summary>
    EnemyProperties smallAlien;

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
    GameObject deathPos;

    /// <summary>
    /// Starting hit count, copied in Start so Update can tell whether the alien has taken any
    /// damage.
    /// </summary>
    int initLife;
    /// <summary>
    /// Stays true until the death rewards are paid, so they are paid only once even though Update
    /// sees hits below 1 on every later frame.
    /// </summary>
    private bool missionCheck = true;
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;
    /// <summary>
    /// Becomes true the first time the alien is inside the camera bounds; from then on the bounds
    /// check is skipped and the collider and animator stay on.
    /// </summary>
    private bool startColl;
    private List<Vector2> lifePos = new List<Vector2>();
    private bool isAlive = true;

    private bool isFrozen;
    /// <summary>
    /// Throttles OnTriggerStay2D damage; StepKill sets it back to true.
    /// </summary>
    private bool damage = true;

    private HUDText mText;
    private GameObject tmpHudChild;
    public GameObject ScorePrefab;
    public GameObject ScoreGold;

    public GameObject Particles_Death;

    private int lifeTime;
    private bool inReverse;
    private bool Reversed;

    private bool isRevenge;


    void Start()
    {
        // World coordinates of the top-right screen corner, used as the right and top limits of
        // the visible area.
        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);

        smallAlien = new EnemyProperties(4, 1, 40, "Enemy", 0.5f);
        initLife = smallAlien.hits;
        // Chosen once at spawn, so the alien always retreats to the same spawner after the player
        // dies.
        deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
    }

    void Update()
    {

        // An alien whose animator is off but which has already lost hits is removed outright, with
        // no death animation or reward.
        if (!anim.enabled && smallAlien.hits < initLife)
        {
            startColl = true;
            coll.enabled = true;
            anim.enabled = true;
            Destroy(this.gameObject);
        }

        if (!startColl)
        {
            // The horizontal range is taken as symmetric around zero by negating the right edge;
            // the vertical range uses both corners.
            if (this.gameObject.transform.localPosition.x < -cameraEndZone.x || this.gameObject.transform.localPosition.x > cameraEndZone.x || this.gameObject.transform.localPosition.y < cameraBeginZone.y || this.gameObject.transform.localPosition.y > cameraEndZone.y)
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

        // Checked every frame. Speed 0 makes the MoveTowards calls below stop the body in place
        // while the kill animation plays.
        if (smallAlien.hits < 1)
        {
            anim.SetBool("kill", true);
            smallAlien.speed = 0;

            if (missionCheck)
            {
                SoundManager.PlaySFX("enemie_death");
                charMan.bob.kills++;
                charMan.bob.meteorKills++;
                charMan.bob.waveKills++;
                charMan.AddEnergy(1);
                // Combo doubles the payout: a point value of 40 adds 80 to the score and stats.
                // Combo is only increased outside a combo.
                if (!charMan.isCombo)
                {
                    charMan.bob.combo += 10;
                    charMan.bob.score += smallAlien.points;
                    DBManager.IncrementPlayerData("score", smallAlien.points);
                }
                else if (charMan.isCombo)
                {
                    charMan.bob.score += (smallAlien.points * 2);
                    DBManager.IncrementPlayerData("score", smallAlien.points * 2);
                }
                charMan.Missions(null, 1, 0, 0, 0, null);
                onFrozen.SetActive(false);
                DBManager.IncrementPlayerData("enemykills", 1);
                missionCheck = false;
            }
        }
        if (!charMan.dead)
        {
            // MoveTowards never overshoots, so the alien stops on the target rather than jittering
            // past it.
            this.gameObject.transform.position = Vector3.MoveTowards(transform.position, Bob.transform.position, smallAlien.speed * Time.deltaTime);

            // A negative x scale mirrors the sprite to face left. When the x values are equal,
            // neither branch runs and the last facing is kept.
            if (this.gameObject.transform.position.x > (Bob.transform.position.x))
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (this.gameObject.transform.position.x < Bob.transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }

            if (smallAlien.hits == 1)
            {
                if (BulletParent.transform.childCount > 0)
                {
                }
            }
        }
        else if (charMan.dead)
        {
            this.gameObject.transform.position = Vector3.MoveTowards(transform.position, deathPos.transform.position, smallAlien.speed * Time.deltaTime);

            if (this.gameObject.transform.position.x > (deathPos.transform.position.x))
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (this.gameObject.transform.position.x < deathPos.transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Each branch lowers hits by the projectile's own damage value. Hits may go below zero,
        // which Update treats the same as zero.
        if (other.tag == "Bullet")
        {
            Bullets temp = other.gameObject.GetComponent<Bullets>();
            int tempDamage = temp.sprayBullet.damage;
            smallAlien.hits -= tempDamage;
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

        }
        else if (other.tag == "pierceBullet")
        {
            Bullets temp = other.gameObject.GetComponent<Bullets>();
            int tempDamage = temp.sprayBullet.damage;
            smallAlien.hits -= tempDamage;
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

        }
        else if (other.tag == "AlliBullet")
        {
            AlliBullet temp = other.gameObject.GetComponent<AlliBullet>();
            int tempDamage = temp.alliBullet.damage;
            smallAlien.hits -= tempDamage;
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

        }
        else if (other.tag == "MegaBullet")
        {
            smallAlien.hits = 0;
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());

        }
        else if (other.tag == "Bob")
        {
            if (charMan.bob.shield > 0)
            {
            }
        }
        else if (other.tag == "Missle")
        {
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            MissleScript temp = other.gameObject.GetComponent<MissleScript>();
            smallAlien.hits -= temp.missle.damage;
            temp.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }
        else if (other.tag == "missleExplosion")
        {
            Misslegun temp = other.gameObject.GetComponent<Misslegun>();
            smallAlien.hits -= temp.missleExp.damage;
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
        }
        else if (other.tag == "fireBlaster")
        {
            Bullets temp = other.gameObject.GetComponent<Bullets>();
            int tempDamage = temp.sprayBullet.damage;
            onFire.SetActive(true);
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            smallAlien.hits -= tempDamage;
            StartCoroutine(BulletAnim());
            StartCoroutine(OnFire());

            // During the special mode, flame and freeze shots are left alive so they keep passing
            // through enemies.
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "freeze")
        {
            Bullets temp = other.gameObject.GetComponent<Bullets>();
            int tempDamage = temp.sprayBullet.damage;
            onFrozen.SetActive(true);
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            smallAlien.hits -= tempDamage;
            // Each freeze hit sets speed to 0.25. Only the first hit starts the thaw timer, so
            // later hits while frozen do not extend it.
            smallAlien.speed = 0.25f;
            StartCoroutine(BulletAnim());
            if (!isFrozen)
            {
                StartCoroutine(OnFrozen());
                isFrozen = true;
            }

            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "mineExplosion")
        {
            smallAlien.hits -= 5;
            anim.SetBool("shot", true);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
        }
        else if (other.tag == "Bomb")
        {
            smallAlien.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");
        }
        else if (other.tag == "MeteorShower")
        {
            smallAlien.hits = 0;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Damages at most once per 0.5 seconds while the overlap lasts: the flag goes false here
        // and StepKill sets it true again.
        if (other.tag == "SmallMegaBullet" && damage)
        {
            smallAlien.hits--;
            SoundManager.PlaySFX("Enemie_hit");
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
    /// Clears the shot flag shortly after a hit so the hit animation plays as a short flash. Each
    /// hit starts its own copy.
    /// </summary>
    IEnumerator BulletAnim()
    {
        yield return new WaitForSeconds(.05f);
        anim.SetBool("shot", false);
    }

    /// <summary>
    /// After 1.4 seconds, removes the frost overlay and puts speed back to 0.5.
    /// </summary>
    IEnumerator OnFrozen()
    {
        yield return new WaitForSeconds(1.4f);
        isFrozen = false;
        onFrozen.SetActive(false);
        smallAlien.speed = 0.5f;

    }

    /// <summary>
    /// The loop makes one pass, dealing one extra hit 0.3 seconds after ignition. The flame overlay
    /// is hidden a second later.
    /// </summary>
    IEnumerator OnFire()
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(0.3f);
            smallAlien.hits--;
            anim.SetBool("shot", true);
            StartCoroutine(BulletAnim());
        }
        yield return new WaitForSeconds(1f);
        onFire.SetActive(false);
    }

    /// <summary>
    /// Both events are static, so removing the handlers in OnDisable keeps them from running on a
    /// disabled or destroyed alien.
    /// </summary>
    void OnEnable()
    {
        MeteorButton.onMeteor += StartMeteor;
        CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
    }

    void OnDisable()
    {
        MeteorButton.onMeteor -= StartMeteor;
        CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
    }

    /// <summary>
    /// An on-screen alien is killed through the hit counter, so Update plays its death and pays the
    /// reward. An off-screen one is simply destroyed.
    /// </summary>
    void HandleonExtraLifeGet()
    {
        if (anim.enabled)
        {
            smallAlien.hits = 0;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public int GetHits()
    {
        return smallAlien.hits;
    }

    /// <summary>
    /// Spawns a floating score label under the HUD root that follows this alien. The gold prefab
    /// and doubled number match the combo scoring in Update.
    /// </summary>
    void Points()
    {
        if (!charMan.isCombo)
        {
            if (HUDRoot.go == null)
            {
                // With no HUD root, only this component is removed; the GameObject stays in the
                // scene.
                Destroy(this);
                return;
            }
            GameObject go = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
            // Kept so Death can remove the label together with the alien.
            tmpHudChild = go;
            mText = go.GetComponentInChildren<HUDText>();
            go.AddComponent<UIFollowTarget>().target = transform;
            mText.Add(smallAlien.points, Color.white, 2f);
        }
        else if (charMan.isCombo)
        {
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }
            GameObject go = NGUITools.AddChild(HUDRoot.go, ScoreGold);
            tmpHudChild = go;
            mText = go.GetComponentInChildren<HUDText>();
            go.AddComponent<UIFollowTarget>().target = transform;
            int tempScore = smallAlien.points * 2;
            mText.Add(tempScore, Color.white, 2f);
        }
    }

    void ParticlesDeath()
    {
        GameObject particles = Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
        particles.SetActive(true);
    }

    /// <summary>
    /// Removes the score label first and then the alien.
    /// </summary>
    void Death()
    {
        Destroy(tmpHudChild);
        Destroy(gameObject);
    }

    /// <summary>
    /// The trigger flag makes this a one-time call: it marks the alien as reversed and starts the
    /// 4-second timer that ends the reversal.
    /// </summary>
    void GoBack()
    {
        if (!trigger)
        {
            trigger = true;
            StartCoroutine(StopReverse());
            Reversed = true;
        }
    }

    IEnumerator StopReverse()
    {
        yield return new WaitForSeconds(4f);
        Reversed = false;
        // Stopping by name only affects a coroutine that was started with the string overload of
        // StartCoroutine.
        StopCoroutine("Reverse");
    }
    private bool trigger;

    IEnumerator RecorderCounter()
    {
        yield return new WaitForSeconds(.1f);
        isAlive = true;
    }

    /// <summary>
    /// Every 0.05 seconds, jumps to the position in lifePos at index lifeTime and then lowers
    /// lifeTime, replaying recorded positions backward.
    /// </summary>
    IEnumerator Reverse()
    {
        for (int i = 0; i < lifePos.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            this.gameObject.transform.position = lifePos[lifeTime];
            lifeTime -= 1;

        }

    }

    /// <summary>
    /// Same outcome as the extra-life handler, but one second after the meteor event fires.
    /// </summary>
    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1);

        if (anim.enabled)
        {
            smallAlien.hits = 0;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void StartMeteor()
    {
        // Started by name, so StopCoroutine("MeteorDest") could cancel it.
        StartCoroutine("MeteorDest");
    }

    public delegate void SendFxDetail();
    public static event SendFxDetail sendFxDetail;
    void RevengeFX()
    {
        isRevenge = true;
    }
}
