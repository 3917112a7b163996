/*
 * Tracks one boss tentacle's health, shows it on a UI bar and runs its slap attack. Damage arrives
 * through tagged trigger hits and through static events from the extra-life and meteor systems.
 * Update reads the hit count every frame to fill the bar, start blinking below a quarter of
 * starting health, and award score once on death. An attack is armed by WipeAttack; Update then
 * aims at Bob and starts Kick and ReKick once, and HandleonWipeSecondStop returns the tentacle to
 * rest. Start must fill legBar and barBlink from enemyBar before Update reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidTentacle04 : MonoBehaviour {

    public SquidLegFollower legFollow;
    public GameObject Bob;
    public CharacterManager charMan;
    public GameObject bulletParticle;
    public Animator anim;
    public EnemyProperties squidLeg;
    /// <summary>
    /// Flags that Update checks every frame; SquidHead event handlers and the Kick coroutine set
    /// and clear them.
    /// </summary>
    public bool attack = false, kick = false, reset = false;
    public GameObject fuel;
    Vector3 currSize = new Vector3(1, 1, 1), currSizeBack = new Vector3(1, -1, 1);

    public SquidHead squidHead;
    public EnemyBar enemyBar;
    public UIProgressBar legBar;//Бар життя щупальців ф
    UISpriteAnimation barBlink;
    /// <summary>
    /// startLife is the hit count at Start and the bar's denominator; blinkProcentage is the hit
    /// count below which the bar blinks.
    /// </summary>
    int blinkProcentage, startLife;
    /// <summary>
    /// dogAttack lets MegaBullet hits deal damage at most once per five-second window that DogReset
    /// closes.
    /// </summary>
    bool blinking = false, dogAttack;
    /// <summary>
    /// While true, the next attack frame starts the kick coroutines; clearing it keeps them from
    /// starting again every frame.
    /// </summary>
    public bool isKick = true;
    HUDText mText;
    GameObject tmpHudChild;
    public GameObject ScorePrefab, ScoreGold;
    /// <summary>
    /// Cleared after the death block runs so score is added only once, even though hits stays below
    /// 1 afterwards.
    /// </summary>
    bool scoreSecurity = true;
    private void Start()
    {
        legFollow.tentacle = gameObject;
        squidLeg = new EnemyProperties(100, 1, 500, "Boss", 0);
        legBar = enemyBar.squidLeg_04;
        startLife = squidLeg.hits;
        barBlink = enemyBar.leg04Anim;
        // Integer math: with startLife 100 this is 25, and with startLife 10 it is 250 / 100 = 2.
        blinkProcentage = (startLife * 25) / 100;
    }

    void Update()
    {

        // Overkill can push hits below zero, so this ratio can go negative.
        legBar.value = (float)squidLeg.hits / (float)startLife;

        // The blinking flag keeps this branch from re-enabling the animation on later frames.
        if (squidLeg.hits < blinkProcentage && !blinking)
        {
            barBlink.enabled = true;
            blinking = true;
        }


        // "Less than 1" catches both exactly zero and overkill below zero.
        if (squidLeg.hits < 1 && scoreSecurity)
        {
            anim.SetBool("death", true);
            SoundManager.PlaySFX("tentacle_kill");

            // Without combo the kill gives its points and sets combo to 100; with combo, points p
            // become 2p, so 500 becomes 1000.
            if (!charMan.isCombo)
            {
                charMan.bob.combo = 100;
                charMan.bob.score += squidLeg.points;
                SIS.DBManager.IncrementPlayerData("score", squidLeg.points);
            }
            else if (charMan.isCombo)
            {
                charMan.bob.score += squidLeg.points * 2;
                SIS.DBManager.IncrementPlayerData("score", squidLeg.points * 2);
            }

            // The death animation is already set here, so the head's destroy event no longer needs
            // to reach this leg.
            SquidHead.onDestroy -= OnDestroyLeg;
            scoreSecurity = false;
        }

        if (attack)
        {
            anim.SetBool("reset", false);
            // Atan2 gives the angle from the tentacle to Bob, and 170 degrees are added; Bob
            // straight to the right gives 0 + 170 = 170.
            Vector3 delta = Bob.transform.position - transform.position;
            delta.Normalize();
            float rotZ = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, rotZ + 170);
            
            if(isKick)
            {
                StartCoroutine(Kick());
                StartCoroutine(ReKick());
                isKick = false;
            }
           
        }

        // kick stays true until a stop handler clears it, so the bool is set again every frame.
        if (kick)
        {
            anim.SetBool("kick", true);
        }
        // While reset is set, local rotation is zeroed every frame, which overrides aiming until
        // WipeAttack clears it.
        if (reset)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Each branch subtracts its tag's damage and most set animation layer 1 to full weight, which
    /// BulletAnim drops back after 0.05 s.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")// зменшення кьлкости ХП при ударі
        {
            Bullets bullets = other.gameObject.GetComponent<Bullets>();
            int damage = bullets.sprayBullet.damage;
            squidLeg.hits -= damage;
            anim.SetLayerWeight(1, 1);
            StartCoroutine(BulletAnim());

            SoundManager.PlaySFX("Enemie_hit");

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);


        }
        else if (other.tag == "pierceBullet")// зменшення кьлкости ХП при ударі
        {
            // The pierce bullet is not destroyed here, so it keeps flying after the hit.
            Bullets pierceBullet = other.gameObject.GetComponent<Bullets>();
            int damage = pierceBullet.sprayBullet.damage;
            squidLeg.hits -= damage;
            anim.SetLayerWeight(1, 1);

            SoundManager.PlaySFX("Enemie_hit");

            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

        }
        else if (other.tag == "AlliBullet")// зменшення кьлкости ХП при ударі
        {
            AlliBullet alliBullets = other.gameObject.GetComponent<AlliBullet>();
            int damage = alliBullets.alliBullet.damage;
            squidLeg.hits -= damage;
            anim.SetLayerWeight(1, 1);


            SoundManager.PlaySFX("Enemie_hit");

            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

        }
        else if (other.tag == "MegaBullet")// зменшення кьлкости ХП при ударі
        {
            // MegaBullet deals a fixed 10 and then is ignored until DogReset clears dogAttack.
            if (!dogAttack)
            {
                squidLeg.hits -= 10;
                anim.SetLayerWeight(1, 1);

                SoundManager.PlaySFX("Enemie_hit");

                StartCoroutine(BulletAnim());
                StartCoroutine(DogReset());
                dogAttack = true;
            }

        }
        else if (other.tag == "Bob")
        {
            if (charMan.bob.shield > 0)
            {
            }

        }
        else if (other.tag == "Missle")// зменшення кьлкости ХП при ударі
        {

            anim.SetLayerWeight(1, 1);

            SoundManager.PlaySFX("Enemie_hit");

            StartCoroutine(BulletAnim());
            MissleScript missle = other.gameObject.GetComponent<MissleScript>();
            squidLeg.hits -= missle.missle.damage;
            missle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);

        }
        else if (other.tag == "missleExplosion")// зменшення кьлкости ХП при ударі
        {
            Misslegun missleGun = other.gameObject.GetComponent<Misslegun>();
            squidLeg.hits -= missleGun.missleExp.damage;
            anim.SetLayerWeight(1, 1);

            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
        }
        else if (other.tag == "fireBlaster")// зменшення кьлкости ХП при ударі
        {
            Bullets fireBlaster = other.gameObject.GetComponent<Bullets>();
            int damage = fireBlaster.sprayBullet.damage;
            anim.SetLayerWeight(1, 1);

            SoundManager.PlaySFX("Enemie_hit");
            squidLeg.hits -= damage;
            StartCoroutine(BulletAnim());
            // Fire blaster and freeze shots survive the hit while charMan.isSpecial is true.
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "freeze")// зменшення кьлкости ХП при ударі
        {
            Bullets freeze = other.gameObject.GetComponent<Bullets>();
            int damage = freeze.sprayBullet.damage;
            anim.SetLayerWeight(1, 1);

            SoundManager.PlaySFX("Enemie_hit");
            squidLeg.hits -= damage;
            StartCoroutine(BulletAnim());
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "mineExplosion")// зменшення кьлкости ХП при ударі
        {
            anim.SetLayerWeight(1, 1);

            SoundManager.PlaySFX("Enemie_hit");
            // A mine explosion always removes exactly one hit.
            squidLeg.hits--;
            StartCoroutine(BulletAnim());
        }
        else if (other.tag == "Bomb")
        {
            // Bomb damage plays no hit-flash layer change.
            squidLeg.hits -= 4;

            SoundManager.PlaySFX("Enemie_hit");
        }
        else if (other.tag == "MeteorShower")
        {
            squidLeg.hits -= 10;

            SoundManager.PlaySFX("Enemie_hit");
            anim.SetLayerWeight(1, 1);
            StartCoroutine(BulletAnim());
        }
    }
    /// <summary>
    /// Each hit starts its own coroutine, so with overlapping hits the first one to finish clears
    /// the flash.
    /// </summary>
    IEnumerator BulletAnim()//анімація та значеннятривалості
    {
        yield return new WaitForSeconds(0.05f); anim.SetLayerWeight(1, 0);
    }

    IEnumerator DogReset()
    {
        yield return new WaitForSeconds(5.0f); dogAttack = false;
    }

    /// <summary>
    /// After one second the slap plays, kick turns on and attack turns off, so Update stops
    /// re-aiming and holds the kick animation.
    /// </summary>
    IEnumerator Kick()
    {
        yield return new WaitForSeconds(1);
        SoundManager.PlaySFX("ZERGANOID_slap");
        kick = true;
        attack = false;
    }

    /// <summary>
    /// Runs alongside Kick, giving three more slaps at 1.2, 2.4 and 3.6 seconds, each re-aimed at
    /// Bob's current position.
    /// </summary>
    IEnumerator ReKick()
    {
        for (int i = 0; i < 3; ++i)
        {
            yield return new WaitForSeconds(1.2f);
            SoundManager.PlaySFX("ZERGANOID_slap");
            ReCalulateTent();
        }



    }
    /// <summary>
    /// Same aiming math as in Update, applied once per call.
    /// </summary>
    void ReCalulateTent()
    {
        Vector3 delta = Bob.transform.position - transform.position;
        delta.Normalize();
        float rotZ = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, rotZ + 170);
    }

    /// <summary>
    /// Waits four seconds, returns to rest the same way as HandleonWipeSecondStop, and then
    /// notifies squidHead.
    /// </summary>
    IEnumerator Reset()
    {
        yield return new WaitForSeconds(4);

        kick = false;
        reset = true;
        anim.SetBool("kick", false);
        anim.SetBool("reset", true);
        squidHead.ExternalCoroutineCall();

    }

    /// <summary>
    /// Spawns floating score text that follows this tentacle, using the gold prefab and double
    /// points during combo; if no HUD root exists, only this component is destroyed.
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
            GameObject temp = NGUITools.AddChild(HUDRoot.go, ScorePrefab);

            tmpHudChild = temp;
            mText = temp.GetComponentInChildren<HUDText>();
            temp.AddComponent<UIFollowTarget>().target = transform;

            mText.Add(squidLeg.points, Color.white, 2);
        }
        else if (charMan.isCombo)
        {
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }

            GameObject temp = NGUITools.AddChild(HUDRoot.go, ScoreGold);

            tmpHudChild = temp;
            mText = temp.GetComponentInChildren<HUDText>();
            temp.AddComponent<UIFollowTarget>().target = transform;

            // Matches the doubled amount added to the score in Update, for example 500 becomes
            // 1000.
            int n = squidLeg.points * 2;

            mText.Add(n, Color.white, 2);

        }
    }


    /// <summary>
    /// Removes the score text and stops the bar blink; a fuel pickup drops only when health
    /// actually ran out.
    /// </summary>
    void Death()
    {
        Destroy(tmpHudChild);
        if (squidLeg.hits < 1)
        {
            // The pickup lands at a random world position, with x from -2.5 to 0 and y from -0.3
            // to 2.4.
            GameObject sp = Instantiate(fuel, new Vector3(Random.Range(-2.5f, 0), Random.Range(-0.3f, 2.4f), 0), Quaternion.identity) as GameObject;
            sp.SetActive(true);
        }
        barBlink.enabled = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Meteor damage of 15 lands one second after the button event.
    /// </summary>
    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1);
        squidLeg.hits -= 15;
    }

    void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    }

    /// <summary>
    /// Each extra life the player gets costs this tentacle 15 hits.
    /// </summary>
    void ExtraDestroy()
    {
        squidLeg.hits -= 15;
    }

    /// <summary>
    /// Static events outlive this object, so handlers are added on enable and removed on disable
    /// and destroy.
    /// </summary>
    void OnEnable()
    {
        SquidHead.onWipeSecond += WipeAttack;
        SquidHead.onWipeSecondStop += HandleonWipeSecondStop;
        SquidHead.onDestroy += OnDestroyLeg;

        CharacterManager.onExtraLifeGet += ExtraDestroy;
        MeteorButton.onMeteor += StartMeteor;
    }

    void OnDisable()
    {
        SquidHead.onWipeSecond -= WipeAttack;
        SquidHead.onWipeSecondStop -= HandleonWipeSecondStop;
        SquidHead.onDestroy -= OnDestroyLeg;

        CharacterManager.onExtraLifeGet -= ExtraDestroy;
        MeteorButton.onMeteor -= StartMeteor;
    }

    /// <summary>
    /// Removing a handler that is already gone does nothing, so repeating the removals after
    /// OnDisable is harmless.
    /// </summary>
    void OnDestroy()
    {
        SquidHead.onWipeSecond -= WipeAttack;
        SquidHead.onWipeSecondStop -= HandleonWipeSecondStop;
        SquidHead.onDestroy -= OnDestroyLeg;

        CharacterManager.onExtraLifeGet -= ExtraDestroy;
        MeteorButton.onMeteor -= StartMeteor;
    }

    void HandleonWipeSecondStop()
    {
        kick = false;
        reset = true;
        anim.SetBool("kick", false);
        anim.SetBool("reset", true);
    }

    /// <summary>
    /// Arms the attack: Update aims at Bob and, because isKick is true, starts the kick coroutines
    /// on the next frame.
    /// </summary>
    void WipeAttack()
    {
        attack = true;
        reset = false;
        isKick = true;
    }

    void OnDestroyLeg()
    {
        anim.SetBool("death", true);
    }
}
