/*
 * Runs the jelly boss fight. It holds the boss's hit points, turns incoming trigger hits into
 * damage, and each frame updates the health bar, fuel drops, the shield crack and the death
 * sequence. Attacks run as a chain that repeats itself: PickAttack chooses a move,
 * AttackMessageSender starts its animation and an AttackTimer coroutine, and that coroutine resets
 * the attack state and calls PickAttack again. Damage state lives in JellyBoss.hits, which
 * CheckDamage maps to a BossCondition and an active animator layer after each hit flash.
 * Extra-life and meteor events subscribed in OnEnable take fixed amounts off the boss's hits.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class JellyBossProperties : MonoBehaviour
{
    public EnemyProperties JellyBoss;
    public CharacterManager charMan;

    public delegate void OnPowerStop();
    /// <summary>
    /// Static event raised from Update the first time the boss's hits fall below 1.
    /// </summary>
    public static event OnPowerStop onPowerStop;

    public Animator anim;

    public GameObject Spike;

    public GameObject bulletParticle;

    public AudioClip MainTheme;

    public SpawnerManager spawnerManager;

    /// <summary>
    /// Passed to spawnerManager.BossDeath in FinishWave.
    /// </summary>
    private int id = 2;

    private int AnimationLayer;

    /// <summary>
    /// Guards the death block in Update so score, missions, the unlock check and cleanup happen a
    /// single time.
    /// </summary>
    private bool missionCheck = true;

    /// <summary>
    /// Makes the shield crack start only on the first frame that hits fall below 101.
    /// </summary>
    private bool crackCheck = true;

    public JellyBossProperties.BossCondition bossCondition;

    public enum BossCondition
    {
        First,
        LightDamage,
        HeavyDamage,
        NoShield
    }

    /// <summary>
    /// Set by ShieldCrack after its delay; CheckDamage only switches to NoShield once this is true.
    /// </summary>
    private bool cracked;

    private bool inAttack;

    private bool hasAttack = true;

    public JellyBoss jellyBossMove;

    public GameObject[] attack_01;

    public GameObject headExplosion;

    public GameObject Heart;

    public GameObject fuel;

    /// <summary>
    /// Next fuel-drop threshold: a fuel spawns whenever hits reach 100 below this value, which then
    /// drops by 100.
    /// </summary>
    private int tmpBosslife;

    public GameObject BossFx;

    public EnemyBar enemyBar;

    public UIProgressBar mainBar;

    private UISpriteAnimation barBlink;

    /// <summary>
    /// A quarter of the starting hits; below this the bar's blink animation is switched on.
    /// </summary>
    private int blinkProcentage;

    private int startLife;

    private UISprite barSprite;

    private string noShieldBar = "02BigBar(HALF)";

    public Transform[] spawners;

    public GameObject[] smallEnemies;

    public GameObject BossBirthParent;

    /// <summary>
    /// Stops the blink animation from being re-enabled every frame.
    /// </summary>
    private bool blinking;

    private bool hadIdle;

    private bool hadCharge;

    private bool hadBirth;

    private bool hadSpikes;

    /// <summary>
    /// MegaBullet cooldown flag, set on a hit and cleared by DogReset after 5 seconds.
    /// </summary>
    private bool dogAttack;

    private HUDText mText;

    /// <summary>
    /// Score popup created by Points and destroyed again in Death.
    /// </summary>
    private GameObject tmpHudChild;

    public GameObject ScorePrefab;

    public GameObject ScoreGold;

    /// <summary>
    /// Lets Update start the attack chain a single time.
    /// </summary>
    public bool firstAttack = true;

    /// <summary>
    /// Last attack chosen. It starts at -1 so the first roll, which is 0 to 3, can never match it.
    /// </summary>
    private int tmpAttack = -1;

    private void Start()
    {
        JellyBoss = new EnemyProperties(300, 1, 3000, "jellypod", 0.2f);
        // tmpBosslife and startLife both copy the initial hits, so fuel thresholds and the bar
        // fraction are measured from it.
        tmpBosslife = JellyBoss.hits;
        barBlink = enemyBar.jellyMainAnim;
        mainBar = enemyBar.mainEnemyBar_Jelly;
        mainBar.gameObject.SetActive(true);
        barSprite = enemyBar.JellyBarChild;
        startLife = JellyBoss.hits;
        // Integer math: with a start of 300 hits this gives 300*25/100 = 75, so blinking starts at
        // 74 hits or fewer.
        blinkProcentage = (startLife * 25) / 100;

        SoundManager.PlaySFX("JELLYBEAN_cry");

    }

    private void Update()
    {
        // The cast to float comes before the division; integer division would give 0 for every
        // value below full life. For example, 150 of 300 gives 0.5.
        mainBar.value = (float)JellyBoss.hits / startLife;
        if (JellyBoss.hits < blinkProcentage && !blinking)
        {
            barBlink.enabled = true;
            blinking = true;
        }
        // Overkill can push hits below zero, so the test is < 1 and not == 0.
        if (JellyBoss.hits < 1)
        {
            anim.SetBool("death", true);
            JellyBoss.speed = 0;
            if (missionCheck)
            {
                BossFx.SetActive(true);
                SoundManager.PlaySFX("BOSS_die(phase1)");
                // A kill outside combo adds 100 to combo and awards base points. A combo kill
                // awards double points with no combo bonus. Both add the points to the stored
                // score.
                if (!charMan.isCombo)
                {
                    charMan.bob.combo += 100f;
                    charMan.bob.score += JellyBoss.points;
                    SIS.DBManager.IncrementPlayerData("score", JellyBoss.points);
                }
                else if (charMan.isCombo)
                {
                    charMan.bob.score += (JellyBoss.points * 2);
                    SIS.DBManager.IncrementPlayerData("score", (JellyBoss.points * 2));
                }
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER", true);
                charMan.Missions(null, 0, 0, 0, 0, this.JellyBoss.type);
                SIS.DBManager.IncrementPlayerData("jelly", 1);
                SimpleJSON.JSONNode jellyCount = SIS.DBManager.GetPlayerData("jelly");
                // Item 6 unlocks only when the stored count is exactly 2, which is the second
                // jelly kill.
                if (jellyCount.AsInt == 2)
                {
                    UnlockItems.unlockItems.ItemUnlocked(6);
                }
                // Unity's Destroy takes effect at the end of the frame, so childCount stays fixed
                // during the loop and every spawned child is reached by index.
                if (BossBirthParent.transform.childCount > 0)
                {
                    for (int i = 0; i < BossBirthParent.transform.childCount; i++)
                    {
                        Destroy(BossBirthParent.transform.GetChild(i).gameObject);
                    }
                }
                barBlink.enabled = false;
                onPowerStop();
                missionCheck = false;
            }
        }
        // At most one fuel spawns per frame. A drop from 300 to 90 hits spawns on two successive
        // frames (tmpBosslife 300→200→100), then stops because 90 is not ≤ 0.
        if (JellyBoss.hits <= (tmpBosslife - 100))
        {
            GameObject tmpFuel = Instantiate(fuel, new Vector3(Random.Range(-2.5f, 0), Random.Range(-0.3f, 2.4f), 0), Quaternion.identity) as GameObject;
            tmpFuel.SetActive(true);
            tmpBosslife -= 100;
        }
        if (JellyBoss.hits < 101 && crackCheck)
        {
            // The crack animation starts now; ShieldCrack waits 1.2 s before marking the shield
            // cracked and moving to NoShield.
            anim.SetBool("crackShield", true);
            StartCoroutine(ShieldCrack());
            crackCheck = false;
            
        }

        // The first PickAttack waits until jellyBossMove.start is false; after that, each pick
        // comes from AttackTimer.
        if ((!jellyBossMove.start) && (firstAttack))
        {
            PickAttack();
            firstAttack = false;
        }
    }

    /// <summary>
    /// Rerolls by recursion until the roll differs from tmpAttack, so no move runs twice in a row.
    /// For example, with tmpAttack 2, a roll of 2 recurses and a roll of 0 calls
    /// AttackMessageSender(0). Random.Range with ints excludes 4, giving 0 to 3.
    /// </summary>
    private void PickAttack()
    {
        int val = Random.Range(0, 4);

        if (tmpAttack == val)
        {
            PickAttack();
        }
        else if (tmpAttack != val)
        {
            AttackMessageSender(val);
        }
    }

    /// <summary>
    /// Maps hits to a band: above 250 is First, 201–250 LightDamage, 101–200 HeavyDamage, and 1–100
    /// NoShield once cracked. Each step zeroes the previous layer's weight and raises the next. At
    /// 100 hits or fewer before the crack, nothing changes.
    /// </summary>
    private void CheckDamage()
    {
        if (JellyBoss.hits > 250)
        {
            anim.SetLayerWeight(0, 1);
            bossCondition = BossCondition.First;
        }
        else if (JellyBoss.hits < 251 && JellyBoss.hits > 200)
        {
            anim.SetLayerWeight(0, 0);
            anim.SetLayerWeight(1, 1);
            bossCondition = BossCondition.LightDamage;
        }
        else if (JellyBoss.hits < 201 && JellyBoss.hits > 100)
        {
            anim.SetLayerWeight(1, 0);
            anim.SetLayerWeight(2, 1);
            bossCondition = BossCondition.HeavyDamage;
        }
        else if (JellyBoss.hits < 101 && JellyBoss.hits > 0 && cracked)
        {
            anim.SetLayerWeight(2, 0);
            anim.SetLayerWeight(3, 1);
            // The bar sprite is swapped to the noShieldBar name together with the NoShield layer.
            barSprite.spriteName = noShieldBar;
            bossCondition = BossCondition.NoShield;

        }
    }

    private void AttackMessageSender(int attack)
    {

        // Each case starts its move plus the AttackTimer that ends it, and records tmpAttack so
        // PickAttack can avoid repeating it.
        switch (attack)
        {

            case 0:
                // Case 0 has no animation: it sets jellyBossMove.speed to 0.2 and waits 5 s.
                jellyBossMove.speed = .2f;
                StartCoroutine(AttackTimer(5));
                tmpAttack = attack;
                break;
            case 1:
                SoundManager.PlaySFX("JELLYBEAN_dash");
                jellyBossMove.attack = true;
                anim.SetBool("attack_03", true);
                StartCoroutine(AttackTimer(3));
                tmpAttack = attack;
                break;
            case 2:
                anim.SetBool("attack_01", true);
                StartCoroutine(AttackTimer(2));
                tmpAttack = attack;
                break;
            case 3:
                // Without a shield, the spike animation is skipped and only a 0.5 s pause runs
                // before the next pick.
                if (bossCondition != BossCondition.NoShield)
                {
                    anim.SetBool("attack_02", true);
                    StartCoroutine(AttackTimer(.2f));
                }
                else
                {
                    StartCoroutine(AttackTimer(0.5f));
                }
                tmpAttack = attack;
                break;
        }
        
    }

    /// <summary>
    /// Function for checking which boss attack state we are in
    /// </summary>
    /// <param name="attack"></param>
    private void AttackMessageSender_(int attack)
    {

        // Unlike AttackMessageSender, this variant tracks repeats with the had* flags. Choosing
        // the same move twice clears the other three flags and runs SameAttack, which after 0.5 s
        // only resets hasAttack and inAttack; it neither picks a next attack nor starts an
        // AttackTimer.
        switch (attack)
        {

            case 0:

                if (hadIdle)
                {
                    hadCharge = false;
                    hadBirth = false;
                    hadSpikes = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadIdle)
                {
                    jellyBossMove.speed = .2f;
                    StartCoroutine(AttackTimer(5));
                    hadIdle = true;
                }
                break;

            case 1:

                if (hadCharge)
                {
                    hadIdle = false;
                    hadBirth = false;
                    hadSpikes = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadCharge)
                {
                    SoundManager.PlaySFX("JELLYBEAN_dash");
                    jellyBossMove.attack = true;
                    anim.SetBool("attack_03", true);
                    StartCoroutine(AttackTimer(3));
                    hadCharge = true;
                }
                break;

            case 2:
                if (hadBirth)
                {
                    hadIdle = false;
                    hadCharge = false;
                    hadSpikes = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadBirth)
                {
                    jellyBossMove.attack = true;
                    anim.SetBool("attack_01", true);
                    StartCoroutine(AttackTimer(2));
                    hadBirth = true;
                }
                break;

            case 3:
                if (hadSpikes)
                {
                    hadIdle = false;
                    hadCharge = false;
                    hadBirth = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadSpikes)
                {
                    if (bossCondition != BossCondition.NoShield)
                    {
                        jellyBossMove.attack = true;
                        anim.SetBool("attack_02", true);
                        StartCoroutine(AttackTimer(.2f));
                    }
                    else
                    {
                        // In NoShield the spike move is replaced by a zero-length timer, so the
                        // next pick follows at once.
                        StartCoroutine(AttackTimer(0f));
                    }
                    hadSpikes = true;
                }
                break;
        }
    }

    private IEnumerator SameAttack()
    {
        yield return new WaitForSeconds(0.5f);

        hasAttack = true;
        inAttack = false;
    }

    private void SpawnEnemies()
    {
        // Spawns one random small enemy at a random spawner. Parenting it under BossBirthParent
        // lets the death block in Update destroy it.
        for (int i = 0; i < 1; i++)
        {
            GameObject bean = Instantiate(smallEnemies[Random.Range(0,smallEnemies.Length)], spawners[Random.Range(0,spawners.Length)].position, Quaternion.identity) as GameObject;
            bean.SetActive(true);
            bean.transform.parent = BossBirthParent.transform;
        }
    }

    /// <summary>
    /// Ends a move after the given seconds. It clears jellyBossMove.attack, sets its tmpPos back to
    /// true, hides both attack_01 objects and clears the three attack bools. It then calls
    /// PickAttack, which keeps the loop running.
    /// </summary>
    private IEnumerator AttackTimer(float time)
    {
        yield return new WaitForSeconds(time);
        jellyBossMove.attack = false;
        jellyBossMove.tmpPos = true;
        attack_01[1].SetActive(false);
        attack_01[0].SetActive(false);
        anim.SetBool("attack_01", false);
        anim.SetBool("attack_02", false);
        anim.SetBool("attack_03", false);
        PickAttack();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each damaging tag subtracts its damage from hits and turns on hit-flash layer 4 while
        // shielded or layer 5 in NoShield. BulletAnim turns both off 0.05 s later and reruns
        // CheckDamage, which is how the condition catches up with hits.
        if (other.tag == "Bullet")
        {
            Bullets thisBullet = other.gameObject.GetComponent<Bullets>();
            int dmg = thisBullet.sprayBullet.damage;
            JellyBoss.hits -= dmg;

            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }

            StartCoroutine("BulletAnim");
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            SoundManager.PlaySFX("Enemie_hit");
            Destroy(other.gameObject);
        }
        else if (other.tag == "pierceBullet")
        {
            // A pierceBullet is not destroyed, so it carries on past the boss.
            Bullets thisBullet = other.gameObject.GetComponent<Bullets>();
            int dmg = thisBullet.sprayBullet.damage;
            JellyBoss.hits -= dmg;
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }

            StartCoroutine("BulletAnim");
            SoundManager.PlaySFX("Enemie_hit");
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
        }
        else if (other.tag == "AlliBullet")
        {
            AlliBullet thisBullet = other.gameObject.GetComponent<AlliBullet>();
            int dmg = thisBullet.alliBullet.damage;
            JellyBoss.hits -= dmg;
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);


        }
        else if (other.tag == "MegaBullet")
        {
            // MegaBullet deals a flat 10 at most once per 5 seconds; DogReset clears the flag.
            if (!dogAttack)
            {
                JellyBoss.hits -= 10;
                if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
                {

                    anim.SetLayerWeight(4, 1);
                }
                else if (bossCondition == BossCondition.NoShield)
                {
                    anim.SetLayerWeight(5, 1);
                }

                StartCoroutine("BulletAnim");
                StartCoroutine("DogReset");
                SoundManager.PlaySFX("Enemie_hit");
                dogAttack = true;
            }
        }
        else if (other.tag == "Bob")
        {
            if (charMan.bob.shield > 0)
            {

            }
        }
        else if (other.tag == "Missle")
        {
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");
            MissleScript thisMissle = other.gameObject.GetComponent<MissleScript>();
            JellyBoss.hits -= thisMissle.missle.damage;
            // Explosion gets the missile's transform before the missile object is destroyed.
            thisMissle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }
        else if (other.tag == "missleExplosion")
        {
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");
            Misslegun thisMissleExplosion = other.gameObject.GetComponent<Misslegun>();
            JellyBoss.hits -= thisMissleExplosion.missleExp.damage;
        }
        else if (other.tag == "fireBlaster")
        {
            Bullets thisBullet = other.gameObject.GetComponent<Bullets>();
            int dmg = thisBullet.sprayBullet.damage;
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            SoundManager.PlaySFX("Enemie_hit");
            JellyBoss.hits -= dmg;
            StartCoroutine("BulletAnim");
            // fireBlaster and freeze projectiles survive the hit while charMan.isSpecial is true.
            if (!charMan.isSpecial)
            {

                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "freeze")
        {
            Bullets thisBullet = other.gameObject.GetComponent<Bullets>();
            int dmg = thisBullet.sprayBullet.damage;
            SoundManager.PlaySFX("Enemie_hit");
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            StartCoroutine("BulletAnim");
            JellyBoss.hits -= dmg;
            if (!charMan.isSpecial)
            {

                Destroy(other.gameObject);
            }
        }
        else if (other.tag == "mineExplosion")
        {
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            SoundManager.PlaySFX("Enemie_hit");
            JellyBoss.hits -= 1;
            StartCoroutine("BulletAnim");
        }
        else if (other.tag == "Bomb")
        {
            // Bomb deals 4 with no flash and no BulletAnim, so this hit does not rerun
            // CheckDamage.
            JellyBoss.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");
        }
        else if (other.tag == "MeteorShower")
        {
            JellyBoss.hits -= 10;
            if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
            {

                anim.SetLayerWeight(4, 1);
            }
            else if (bossCondition == BossCondition.NoShield)
            {
                anim.SetLayerWeight(5, 1);
            }
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine("BulletAnim");
        }
    }
    private IEnumerator ShieldCrack()
    {
        // After the 1.2 s crack animation it marks the shield cracked and calls CheckDamage at
        // once, so the NoShield layer and bar sprite apply without waiting for another hit.
        yield return new WaitForSeconds(1.2f);
        anim.SetBool("crackShield", false);
        cracked = true;
        CheckDamage();
    }
    private IEnumerator BulletAnim()
    {
        yield return new WaitForSeconds(.05f);
        anim.SetLayerWeight(4, 0);
        anim.SetLayerWeight(5, 0);
        CheckDamage();
    }
    private IEnumerator DogReset()
    {
        yield return new WaitForSeconds(5);
        dogAttack = false;
    }

    private void WhiteSheet()
    {
        // Plays the HOTween tween with id "WhiteSheet" forward and shows the head explosion.
        HOTween.PlayForward("WhiteSheet");
        headExplosion.SetActive(true);
    }

    private void BossFxDis()
    {
        BossFx.SetActive(false);
    }

    private void Attack_01()
    {
        // Shows attack_01[1] while shielded and attack_01[0] in NoShield; AttackTimer later hides
        // both.
        if (bossCondition == BossCondition.First || bossCondition == BossCondition.LightDamage || bossCondition == BossCondition.HeavyDamage)
        {
            attack_01[1].SetActive(true);
        }
        else if (bossCondition == BossCondition.NoShield)
        {
            attack_01[0].SetActive(true);
        }    
    }

    private void Attack_02()
    {
        // Spawns one Spike at the boss position, active, with its sound.
        GameObject spike = Instantiate(Spike, transform.position, Quaternion.identity) as GameObject;
        spike.SetActive(true);
        SoundManager.PlaySFX("JELLYBEAN_Needleshot1");
    }

    private void FinishWave()
    {
        spawnerManager.BossDeath(id);
    }
    private void Points()
    {
        // Shows floating score over the boss: the white prefab with base points outside combo, or
        // the gold prefab with doubled points in combo, matching the score added in Update. With
        // no HUD root it removes only this component and shows nothing.
        if (!charMan.isCombo)
        {
            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }
            GameObject hudChild = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
            tmpHudChild = hudChild;
            mText = hudChild.GetComponentInChildren<HUDText>();
            hudChild.AddComponent<UIFollowTarget>().target = transform;
            mText.Add(this.JellyBoss.points, Color.white, 2);
        }
        else if (charMan.isCombo)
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
            int multiplyScore = this.JellyBoss.points * 2;
            mText.Add(multiplyScore, Color.white, 2);
        }
    }

    private void Death()
    {


        // Removes the score popup, plays the second death sound, stops music, hides the effects
        // and health bar, then destroys the boss object.
        Destroy(tmpHudChild);
        SoundManager.PlaySFX("BOSS_die(phase2)");
        SoundManager.StopMusic();
        BossFxDis();
        mainBar.gameObject.SetActive(false);
        Destroy(gameObject);
    }


    private IEnumerator MeteorDest()
    {
        // The meteor button takes 15 hits off the boss, 1 second after the event.
        yield return new WaitForSeconds(1);
        this.JellyBoss.hits -= 15;
    }

    private void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static events from calling
        // into a disabled or destroyed boss.
        CharacterManager.onExtraLifeGet += ExtraDestroy;
        MeteorButton.onMeteor += StartMeteor;
    }

    private void OnDisable()
    {
        CharacterManager.onExtraLifeGet -= ExtraDestroy;
        MeteorButton.onMeteor -= StartMeteor;
    }

    private void ExtraDestroy()
    {
        // Takes 15 hits off the boss each time an extra life is gained.
        this.JellyBoss.hits -= 15;
    }


}
