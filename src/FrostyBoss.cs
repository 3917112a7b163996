/*
 * Runs the ice boss fight. The boss moves in until it sits about one unit inside the right edge of
 * the screen, then follows the player's height while cycling through four attacks, each held for 3
 * seconds before another is drawn. Trigger hits from many projectile tags, and two static events,
 * reduce its hits. Update turns those hits into the health bar value, a blink warning under a
 * quarter of starting health, and a fuel drop for every 100 lost. Once hits fall below 1, it also
 * grants one-time score, mission and unlock rewards.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class FrostyBoss : MonoBehaviour {

    public delegate void OnPowerStop();
    public static event OnPowerStop onPowerStop;

    public GameObject Bob;
    public bool attacking;
    public EnemyProperties vickingBoss;
    public CharacterManager charMan;
    public Animator anim, leftAnim, rightAnim;
    public GameObject bulletParticle, headExplosion;
    public SpawnerManager spawnerManager;
    public AudioClip MainTheme;
    public GameObject icerocks,Lazer,LazerPos,spawnPos,spawnParent,fuel;
    public bool inAttack;
    private int id;
    private int tmpBosslife;
    public GameObject BossFx;
    public EnemyBar enemyBar;
    public UIProgressBar mainBar;
    private UISpriteAnimation barBlink;
    private int blinkProcentage;
    private int startLife;
    public Vector3 cameraEndZone, cameraBeginZone;
    public Transform[] spawners;
    public GameObject[] smallEnemies;
    public GameObject BossBirthParent;
	private bool blinking;
    private bool start = true;
    private bool missionCheck = true;
    private bool hadAttack = true;
    private bool hadIdle, hadChildren, hadLazer, hadTransparency;
    private int tmpAttack = -1;
    bool dogAttack = false;

    HUDText mText;
    GameObject tmpHudChild;
    public GameObject ScorePrefab, ScoreGold;

	void Start () {
        
        // These are the world-space corners of the screen: top-right becomes cameraEndZone and
        // bottom-left becomes cameraBeginZone. Only the end zone's x is used, to stop the entry
        // slide.
        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);

        vickingBoss = new EnemyProperties(400, 1, 4000, "frosty", 0.4f);
        // tmpBosslife tracks the next fuel-drop threshold, while startLife stays fixed as the
        // denominator for the health bar.
        tmpBosslife = vickingBoss.hits;
        startLife = vickingBoss.hits;
        barBlink = enemyBar.frostyMainAnim;
        mainBar = enemyBar.mainEnemyBar_Frosty;
        mainBar.gameObject.SetActive(true);
        // This is an integer quarter of the starting hits; for example, 400 hits gives 400*25/100
        // = 100, so blinking starts below 100.
        blinkProcentage = (tmpBosslife * 25) / 100;

        SoundManager.PlaySFX("FROSTYKING_cry");

	}
	void Update () {
        
        // The cast to float keeps the fraction from being truncated to 0 by integer division.
        mainBar.value = (float)vickingBoss.hits / startLife;

        // The blinking flag latches, so the blink animation is enabled only once.
        if (vickingBoss.hits < blinkProcentage && !blinking)
        {
            barBlink.enabled = true;
            blinking = true;
        }
        // This block runs on every frame after death; only the part under missionCheck is limited
        // to a single run.
        if (vickingBoss.hits < 1)
        {
            anim.SetBool("death", true);
            vickingBoss.speed = 0f;
            Destroy(Lazer.gameObject);
            if (missionCheck)
            {
                SoundManager.PlaySFX("BOSS_die(phase1)");
                BossFx.SetActive(true);
                // Outside combo, the kill adds 100 combo and the base points; in combo, it adds
                // double points and no combo.
                if (!charMan.isCombo)
                {
                    charMan.bob.combo += 100;
                    charMan.bob.score += vickingBoss.points;
                    SIS.DBManager.IncrementPlayerData("score", vickingBoss.points);
                }
                else if (charMan.isCombo)
                {
                    charMan.bob.score += vickingBoss.points * 2;
                    SIS.DBManager.IncrementPlayerData("score", vickingBoss.points * 2);
                }

                PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_PAST", true);
                charMan.Missions(null, 0, 0, 0, 0, vickingBoss.type);
                SIS.DBManager.IncrementPlayerData("frosty", 1);
                var data = SIS.DBManager.GetPlayerData("frosty");
                // The check is for equality, so the unlock fires only on the kill that brings the
                // counter to exactly 2.
                if (data.AsInt == 2)
                {
                    UnlockItems.unlockItems.ItemUnlocked(8);
                }
                // This removes the rocks and minions that SpawnDroids and SpawnEnemies parent
                // here. Destroy is deferred until after the frame, so childCount and the child
                // indices stay stable during the loop.
                if (BossBirthParent.transform.childCount > 0)
                {
                    for (int i = 0; i < BossBirthParent.transform.childCount; i++)
                    {
                        Destroy(BossBirthParent.transform.GetChild(i).gameObject);
                    }
                }
                barBlink.enabled = false;
                // Raises the static power-stop event for its subscribers.
                onPowerStop();
                missionCheck = false;
            }
        }

        // Each 100 hits lost drops one fuel pickup at a random point, with x between -2.5 and 0
        // and y between -0.3 and 2.4. Only one drop happens per frame. From a threshold of 400, a
        // single hit down to 150 drops fuel at 300 on the first frame and at 200 on the next, then
        // stops because 150 > 100.
        if (vickingBoss.hits <= tmpBosslife - 100)
        {
            GameObject go = Instantiate(fuel, new Vector3(UnityEngine.Random.Range(-2.5f,0f), UnityEngine.Random.Range(-0.3f, 2.4f), 0f), Quaternion.identity) as GameObject;
            go.SetActive(true);
            tmpBosslife -= 100;
        }

        // During entry, the boss slides toward a point 1.01 units left of the screen's right edge
        // at height 1. Once its x is no longer beyond the edge-minus-1 line, it draws the first
        // attack and starts tracking.
        if (start)
        {
            if (transform.position.x > cameraEndZone.x - 1)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector3(cameraEndZone.x - 1.01f, 1f,0), vickingBoss.speed * Time.deltaTime);
            }
            else
            {
                PickAttack();
                start = false;
                attacking = true;
            }
        }

        if (attacking)
        {
            // Only y changes here: the boss keeps its x and chases the player's height at the boss
            // speed.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, Bob.transform.position.y), vickingBoss.speed * Time.deltaTime);
        }
    }
    private void PickAttack()
    {
        // The integer Range excludes its max, so the result is an attack from 0 to 3. Redrawing on
        // a match with tmpAttack prevents the same attack twice in a row. tmpAttack starts at -1,
        // so the first draw is always accepted.
        int pickedAttack = UnityEngine.Random.Range(0, 4);
        if (tmpAttack == pickedAttack)
        {
            this.PickAttack();
            return;
        }
        else
        {
            if (!(tmpAttack == pickedAttack))
            {
                AttackMessageSender(pickedAttack);
                return;
            }
        }
    }
    private void AttackMessageSender(int attack)
    {
        // Each case sets attacking, records itself in tmpAttack for the next draw, and starts a
        // 3-second AttackTimer that chains into the next draw. Case 0 adds no animation, cases 1
        // and 2 fire the left and right arm animations, and case 3 turns the boss transparent.
        switch (attack)
        {
            case 0:
                attacking = true;
                StartCoroutine(AttackTimer(3f));
                tmpAttack = attack;
                break;
            case 1:
				leftAnim.SetBool("shoot",true);
                attacking = true;
				StartCoroutine(AttackTimer(3f));
                tmpAttack = attack;
                break;
            case 2:
				rightAnim.SetBool("shoot",true);
                attacking = true;
				StartCoroutine(AttackTimer(3f));
                tmpAttack = attack;
                break;
            case 3:
                SoundManager.PlaySFX("FROSTY_invisible");
				anim.SetBool("transparent",true);
				attacking = true;
				StartCoroutine(AttackTimer(3f));
                tmpAttack = attack;
                break;
        }
    }
    /// <summary>
    /// After 5 seconds, this ends the entry phase the same way the end of the slide in Update does.
    /// </summary>
    IEnumerator StartMove()
    {
        yield return new WaitForSeconds(5f);        
        start = false;
        attacking = true;
    }
    /// <summary>
    /// Alternative selector that tracks which attacks have already run; nothing in this class calls
    /// it.
    /// </summary>
    private void AttackMessageSender_(int attack)
    {
        // If the chosen attack's flag is already set, this clears the other three flags and waits
        // 0.5 s in ReAttack instead of attacking. Otherwise it runs the attack and sets its flag;
        // case 1 holds for 4 s and the others for 3 s.
        switch (attack)
        {
            case 0:
                if (hadIdle)
                {
                    hadChildren = false;
                    hadLazer = false;
                    hadTransparency = false;
                    StartCoroutine(ReAttack());
                    return;
                }
                else if (!hadIdle)
                {
                    attacking = true;
                    StartCoroutine(AttackTimer(3f));
                    hadIdle = true;
                    return;
                }
                break;
            case 1:
                if (hadChildren)
                {
                    hadIdle = false;
                    hadLazer = false;
                    hadTransparency = false;
                    StartCoroutine(ReAttack());
                    return;
                }
                else
                {
                    if (!hadChildren)
                    {
                        leftAnim.SetBool("shoot", true);
                        attacking = true;
                        StartCoroutine(AttackTimer(4f));
                        hadChildren = true;
                        return;
                    }
                }
                break;
            case 2:
                if (hadLazer)
                {
                    hadIdle = false;
                    hadChildren = false;
                    hadTransparency = false;
                    StartCoroutine(ReAttack());
                    return;
                }
                else
                {
                    if (!hadLazer)
                    {
                        rightAnim.SetBool("shoot", true);
                        attacking = true;
                        StartCoroutine(AttackTimer(3f));
                        hadLazer = true;
                    }
                }
                break;
            case 3:
                if (hadTransparency)
                {
                    hadIdle = false;
                    hadChildren = false;
                    hadLazer = false;
                    StartCoroutine(ReAttack());
                }
                else
                {
                    if (!hadTransparency)
                    {
                        SoundManager.PlaySFX("FROSTY_invisible");
                        anim.SetBool("transparent", true);
                        attacking = true;
                        StartCoroutine(AttackTimer(3f));
                        hadTransparency = true;
                    }
                }
                break;
        }
    }

    void SpawnEnemies()
    {
        // The loop runs once, spawning one random small enemy at a random spawner. Parenting it
        // under BossBirthParent lets the death cleanup in Update remove it.
        for (int i = 0; i < 1; i++)
        {
            GameObject en = Instantiate(smallEnemies[UnityEngine.Random.Range(0, smallEnemies.Length)], spawners[UnityEngine.Random.Range(0, spawners.Length)].position, Quaternion.identity) as GameObject;
            en.SetActive(true);
            en.transform.parent = BossBirthParent.transform;            
        }
    }

    IEnumerator ReAttack()
    {
        yield return new WaitForSeconds(0.5f);
        inAttack = false;
        hadAttack = true;
    }
    /// <summary>
    /// Clears all three attack animation bools, whichever attack ran, then draws the next attack,
    /// so attacks loop through this coroutine alone.
    /// </summary>
    IEnumerator AttackTimer(float time)
    {
        yield return new WaitForSeconds(time);
        leftAnim.SetBool("shoot", false);
        anim.SetBool("transparent", false);
        rightAnim.SetBool("shoot", false);
        PickAttack();
    }

    public void SpawnDroids()
    {
        // Parented under BossBirthParent, so the death block in Update destroys any rock still
        // present.
        GameObject droid = Instantiate(icerocks, spawnPos.transform.position, Quaternion.identity) as GameObject;
        droid.SetActive(true);
        SoundManager.PlaySFX("FROSTYKING_Throwing");
        droid.transform.parent = BossBirthParent.transform;
    }

    void ShootLazer()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Bullet-type hits subtract the projectile's damage, flash animator layer 1 for 0.05 s
        // through BulletAnim, and play a hit sound. Hits are not clamped here, so they can go
        // below zero.
        if(other.tag == "Bullet")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            vickingBoss.hits -= damage;
            anim.SetLayerWeight(1, 1f);            
            StartCoroutine(BulletAnim());
            SoundManager.PlaySFX("Enemie_hit");
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

        }else if(other.tag =="pierceBullet")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            vickingBoss.hits -= damage;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine(BulletAnim());
            SoundManager.PlaySFX("Enemie_hit");
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

        }else if (other.tag =="AlliBullet")
        {
            AlliBullet bullet = other.gameObject.GetComponent<AlliBullet>();
            int damage = bullet.alliBullet.damage;
            vickingBoss.hits -= damage;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

        }else if(other.tag == "MegaBullet")
        {
            // Deals a fixed 10 damage at most once every 5 seconds; DogReset clears the flag.
            if (!dogAttack)
            {
                vickingBoss.hits -= 10;
                anim.SetLayerWeight(1, 1f);
                StartCoroutine(BulletAnim());
                SoundManager.PlaySFX("Enemie_hit");
                StartCoroutine(DogReset());
                dogAttack = true;
            }
        }else if(other.tag == "Bob")
        {
            // A shielded player touching the boss causes nothing in this handler.
            if(charMan.bob.shield > 0)
            {
                return;
            }
        }
        else if (other.tag == "Missle")
        {
            anim.SetLayerWeight(1, 1f);            
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            MissleScript mis = other.gameObject.GetComponent<MissleScript>();
            vickingBoss.hits -= mis.missle.damage;
            // The missile deals its own damage, explodes at its own position, and is then removed.
            mis.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }else if (other.tag =="missleExplosion")
        {
            Misslegun mis = other.gameObject.GetComponent<Misslegun>();
            vickingBoss.hits -= mis.missleExp.damage;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
        }else if(other.tag == "fireBlaster")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            vickingBoss.hits -= damage;
            StartCoroutine(BulletAnim());
            // fireBlaster and freeze shots survive the hit while charMan.isSpecial is set.
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }else if (other.tag == "freeze")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            vickingBoss.hits -= damage;
            StartCoroutine(BulletAnim());
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }
        }
        else if(other.tag == "mineExplosion")
        {
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            vickingBoss.hits -= 1;
            StartCoroutine(BulletAnim());
        }
        else if(other.tag == "Bomb")
        {
            // A Bomb deals 4 damage without the hit flash.
            vickingBoss.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");            
        }else if(other.tag == "MeteorShower")
        {
            vickingBoss.hits -= 10;
            anim.SetLayerWeight(1, 1f);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
        }
    }

    /// <summary>
    /// Resets the damage-flash layer weight that the trigger handler raises to 1.
    /// </summary>
    IEnumerator BulletAnim()
    {
        yield return new WaitForSeconds(0.05f);
        anim.SetLayerWeight(1, 0f);
    }
    IEnumerator DogReset()
    {
        yield return new WaitForSeconds(5f);
        dogAttack = false;
    }

    void WhiteSheet()
    {
        HOTween.PlayForward("WhiteSheet");
        headExplosion.SetActive(true);
    }
    void BossFxDis()
    {
        BossFx.SetActive(false);
    }
	void FinishWave(){
		spawnerManager.BossDeath(id);
	}
    /// <summary>
    /// Spawns a floating score label that follows the boss: base points from ScorePrefab normally,
    /// or double points from ScoreGold during combo. With no HUD root, it destroys only this
    /// component.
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

            var go = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
            tmpHudChild = go;
            mText = go.GetComponentInChildren<HUDText>();
            var follow = go.AddComponent<UIFollowTarget>();
            follow.target = transform;
            mText.Add(vickingBoss.points, Color.white, 2f);
        }else if(charMan.isCombo)
        {
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }

            var go = NGUITools.AddChild(HUDRoot.go, ScoreGold);
            tmpHudChild = go;
            mText = go.GetComponentInChildren<HUDText>();
            var follow = go.AddComponent<UIFollowTarget>();
            follow.target = transform;
            int gold = vickingBoss.points * 2;
            mText.Add(gold, Color.white, 2f);
        }
    }

    /// <summary>
    /// Removes the last score label, plays the final cry, stops the music, hides the effects and
    /// the health bar, then destroys the boss.
    /// </summary>
    void Death()
    {
        Destroy(tmpHudChild);
        SoundManager.PlaySFX("BOSS_die(phase2)");
        SoundManager.StopMusic();
        BossFxDis();
        mainBar.gameObject.SetActive(false);
        Destroy(this.gameObject);        
    }
    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1);
        vickingBoss.hits -= 15;
    }
    /// <summary>
    /// Started by name, so the 15 damage lands 1 second after the meteor button event.
    /// </summary>
    void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    }

    /// <summary>
    /// Paired with OnDisable, so the static events stop calling this boss once it is disabled or
    /// destroyed.
    /// </summary>
    void OnEnable()
    {
        CharacterManager.onExtraLifeGet += ExtraDestroy;
        MeteorButton.onMeteor += StartMeteor;
    }
    void OnDisable()
    {
        CharacterManager.onExtraLifeGet -= ExtraDestroy;
        MeteorButton.onMeteor -= StartMeteor;
    }
    /// <summary>
    /// Each time the player gains an extra life, the boss takes 15 damage.
    /// </summary>
    void ExtraDestroy()
    {
        vickingBoss.hits -= 15;
    }
}
