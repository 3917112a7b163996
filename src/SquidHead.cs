/*
 * Runs a boss fight in which the head slides in from the right edge of the camera view, then
 * cycles random attacks, each ended by the StopAllAttacks coroutine, which also picks the next
 * one. Attacks work through static events that tentacle objects subscribe to. Which events are
 * raised depends on which entries of Tents are still alive. OnTriggerEnter2D lowers squidHead.hits
 * on collisions, and Update reads that count every frame to drive the health bar, fuel drops, the
 * one-time death rewards and the head's movement. Score and a kill counter are saved through
 * SIS.DBManager, and while enabled the boss also takes damage from meteor and extra-life events.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

using System.Collections.Generic;
using SimpleJSON;
using SIS;
/// <summary>
/// Boss controller: enters from the right, then loops random attacks until hits drop below 1, after
/// which Update runs the death rewards once and Death (not called in this class) tears down
/// tentacles and the head.
/// </summary>
public class SquidHead : MonoBehaviour
{
    /// <summary>
    /// Entry target: Update slides this object in from the right, and between attacks the head
    /// drifts back to its position; Bob is also pulled toward it while sucking.
    /// </summary>
    public GameObject Parent;
    private EnemyProperties squidHead;
    public Animator anim;
    private bool startMove = true;
    public GameObject bulletParticle;
    public Transform Bob;
    public CharacterManager charMan;
	/// <summary>
	/// Four tentacle slots: the wipe attack uses 0 and 3, and the birth attack uses 1 and 2. A
	/// destroyed tentacle compares equal to null under Unity's overloaded ==, so its attack and
	/// stop events are skipped.
	/// </summary>
	public GameObject[] Tents;
    private bool attack = false;
    public bool inAttack = false;
    public delegate void OnBirth();
    /// <summary>
    /// Static events with no null checks at the raise sites (but onDestroy's, which dying tentacles
    /// leave), so each one needs at least one subscriber or raising it throws.
    /// </summary>
    public static event OnBirth onBirth;
    public delegate void OnBirthStop();
    public static event OnBirthStop onBirthStop;
    public delegate void OnBirthSecond();
    public static event OnBirthSecond onBirthSecond;
    public delegate void OnBirthSecondStop();
    public static event OnBirthSecondStop onBirthSecondStop;
    public delegate void OnWipe();
    public static event OnWipe onWipe;
    public delegate void OnWipeStop();
    public static event OnWipeStop onWipeStop;
    public delegate void OnWipeSecond();
    public static event OnWipeSecond onWipeSecond;
    public delegate void OnWipeSecondStop();
    public static event OnWipeSecondStop onWipeSecondStop;
    public delegate void OnPowerStop();
    public static event OnPowerStop onPowerStop;
    public delegate void OnDestroy();
    public static event OnDestroy onDestroy;
    /// <summary>
    /// True during idle-style attacks, when Update moves the head toward randPosition instead of
    /// back to Parent; StopAllAttacks and Death clear it.
    /// </summary>
    private bool isIdle;
    private Vector2 randPosition;
    public GameObject headExplosion;
    /// <summary>
    /// While true, Update pulls Bob toward Parent; Sucking sets it, and StopAllAttacks and Death
    /// clear it.
    /// </summary>
    private bool sucking = false;
    private int id = 1;
    public SpawnerManager spawnerManager;
    public GameObject BossBirthParent;
    public AudioClip MainTheme;
    public GameObject fuel;
    /// <summary>
    /// Next fuel-drop threshold: it starts at the full hit count and falls by 100 each time a fuel
    /// pickup spawns.
    /// </summary>
    int tmpBosslife;
    public EnemyBar enemyBar;
    public UIProgressBar mainBar;
    private UISpriteAnimation barBlink;
    /// <summary>
    /// Hit count below which the bar starts blinking: 25% of startLife in integer math, so 300
    /// gives 75 and 10 gives 2.
    /// </summary>
    private int blinkProcentage;
    private int startLife;
    private bool blinking;
    public GameObject BossFx;
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;
    public Transform[] spawners;
    public GameObject[] smallEnemies;
    /// <summary>
    /// Guards the death block in Update so rewards, saves and events happen once, even though hits
    /// stays below 1 on every later frame.
    /// </summary>
    private bool missionCheck = true;
    /// <summary>
    /// Last attack chosen; it starts at -1 so PickAttack accepts any first roll.
    /// </summary>
    private int tmpAttack = -1;
    /// <summary>
    /// Raised by each external stop, so a timed stop started before it chains no second attack.
    /// </summary>
    private int attackChain;
    /// <summary>
    /// MegaBullet cooldown: while true, further MegaBullet contacts deal no damage; DogReset clears
    /// it after 5 s.
    /// </summary>
    private bool dogAttack = false;
    private bool hadIdle;
    private bool hadSucking;
    private bool hadWipe;
    private bool hadBirth;
    private HUDText mText;
    /// <summary>
    /// Floating score label made by Points, kept so Death can remove it.
    /// </summary>
    private GameObject tmpHudChild;
    
    public GameObject ScorePrefab;
    public GameObject ScoreGold;


    void Start ()
	{
        // Converts the screen's top-right and bottom-left corners to world space; the entry slide
        // in Update stops relative to cameraEndZone.x.
        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);

        squidHead = new EnemyProperties(300, 1, 1000, "zerganoid", 0.9f);
        // The fuel threshold begins at full health, so the first pickup drops after 100 hits of
        // damage.
        tmpBosslife = squidHead.hits;

       
         // Takes the squid-specific bar and blink animation from the shared EnemyBar and shows the
         // bar for this fight.
         barBlink = enemyBar.mainAnim;            
         mainBar = enemyBar.mainEnemyBar_Squid;
        mainBar.gameObject.SetActive(true);           
        startLife = squidHead.hits;        
        blinkProcentage = (startLife * 25) / 100;

        SoundManager.PlaySFX("ZERGANOID_cry");
	}

    private void Update()
    {        
        // Bar fill is the remaining fraction, e.g. 150 of 300 hits gives 0.5.
        mainBar.value = (float)squidHead.hits / (float)startLife;

        // The blinking flag makes this enable the blink only once; the death block turns it off
        // again.
        if (squidHead.hits < blinkProcentage && !blinking)
        {
            barBlink.enabled = true;
            blinking = true;
        }

        // Damage is subtracted with no floor, so hits can go negative and the test is below 1
        // rather than equal to 0. Setting speed to 0 also halts the entry slide and the return
        // drift.
        if (squidHead.hits < 1)
        {
            anim.SetBool("death", true);
            squidHead.speed = 0;
            if (missionCheck)
            {
                SoundManager.PlaySFX("BOSS_die(phase1)");

                // onDestroy is raised only while at least one tentacle remains and only if it has
                // a subscriber.
                if (Tents[0] != null || Tents[1] != null || Tents[2] != null || Tents[3] != null)
                {
                    if (onDestroy != null) onDestroy();
                }

                BossFx.SetActive(true);                

                // A combo kill is worth double points, both in the running score and in the saved
                // total.
                if (!charMan.isCombo)
                {
                    charMan.bob.score += squidHead.points;
                    SIS.DBManager.IncrementPlayerData("score", squidHead.points);
                }
                else if (charMan.isCombo)
                {
                    charMan.bob.score += squidHead.points * 2;
                    SIS.DBManager.IncrementPlayerData("score", (squidHead.points * 2));
                }

                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER", true);
   
                 // Reports the kill to the mission system with only the enemy type filled in.
                 charMan.Missions(null,0,0,0,0, squidHead.type);
                // Stored lifetime kill counter: the item unlock fires only when it reads exactly
                // 2, which is on the second kill and not on later ones.
                SIS.DBManager.IncrementPlayerData("zerganoid", 1);
                JSONNode tmpK = SIS.DBManager.GetPlayerData("zerganoid");
                if (tmpK.AsInt == 2)
                {
                    UnlockItems.unlockItems.ItemUnlocked(5);
                }
                
                // Destroy is deferred to the end of the frame, so GetChild(i) still sees every
                // child as i rises and the loop reaches all spawned minions.
                if (BossBirthParent.transform.childCount > 0)
                {
                    for (int i = 0; i < BossBirthParent.transform.childCount; i++)
                    {
                        Destroy(BossBirthParent.transform.GetChild(i).gameObject);
                    }
                }

                barBlink.enabled = false;
                // Raised without a null check, so a subscriber must exist at this point.
                onPowerStop();
                missionCheck = false;
            }
        }

        // Entry phase: Parent slides toward a point 1.3 units left of the right view edge at y 1.
        // The test uses 1.29, just short of the target, so once MoveTowards lands exactly on the
        // target the else branch runs, starts the first attack once and ends the phase.
        if (startMove)
        {
           
            if (Parent.transform.position.x > cameraEndZone.x -1.29f)
            {
                Parent.transform.position = Vector2.MoveTowards(Parent.transform.position, new Vector3(cameraEndZone.x-1.3f, 1f, 0), squidHead.speed * Time.deltaTime);
            }
            else
            {
                PickAttack();
                Debug.Log("GO_THROUGH_AGAIN");
                startMove = false;
            }
        }

        // Drops one fuel pickup per 100 hits lost, at a random spot, and at most one per frame.
        // With a threshold of 300 and hits at 80, drops happen at 200 and 100 on two frames, and
        // the next drop waits until hits reach 0 or less.
        if (squidHead.hits <= (tmpBosslife - 100))
        {
            GameObject tmpFuel = (GameObject)Instantiate(fuel, new Vector3(Random.Range(-2.5f, 0), Random.Range(-0.3f, 2.4f), 0), Quaternion.identity);
            tmpFuel.SetActive(true);
            tmpBosslife -= 100;
        }

        // After entry the head itself moves, not Parent. It goes toward randPosition during idle
        // attacks; otherwise it heads back toward Parent while its speed bleeds off.
        if (!startMove)
        {           
            if (isIdle)
            {
                transform.position = Vector2.MoveTowards(transform.position, randPosition, squidHead.speed * Time.deltaTime);
            }

            if (!isIdle)
            {
                if (squidHead.speed > 0)
                {
                    // Speed decays by 0.5 per second, so the 0.9 set by StopAllAttacks reaches 0
                    // after 1.8 s, and the head may stop short of Parent.
                    squidHead.speed = Mathf.MoveTowards(squidHead.speed, 0f, 0.5f * Time.deltaTime);
                }
                transform.position = Vector3.MoveTowards(transform.position, Parent.transform.position, squidHead.speed * Time.deltaTime);
            }
        }

        // Sucking pulls Bob toward Parent at 0.4 units/s when he has no fuel and at 0.9 otherwise.
        if (charMan.hasNoFuel)
        {
            if (sucking)
                Bob.position = Vector2.MoveTowards(Bob.position, Parent.transform.position, 0.4f * Time.deltaTime);
            
        }
        else
        {
            if (!charMan.hasNoFuel && sucking)
                Bob.position = Vector2.MoveTowards(Bob.position, Parent.transform.position, 0.9f * Time.deltaTime);
        }

    }

    /// <summary>
    /// Rolls 0 to 3 (the int overload's max is exclusive) and rerolls by recursion until the roll
    /// differs from tmpAttack, so the same attack never runs twice in a row. Each roll repeats with
    /// a 1 in 4 chance.
    /// </summary>
    public void PickAttack()
    {
        int rand = Random.Range(0, 4);

        if (tmpAttack == rand)
        {
            PickAttack();
        }
        else if (tmpAttack != rand)
        {
            AttackMessageSender(rand);
        }
             
    }

    /// <summary>
    /// Starts attack 0 (idle drift), 1 (sucking), 2 (wipe) or 3 (birth), then schedules
    /// StopAllAttacks to end it and pick the next: 5 s for the first two, 3 s for the others.
    /// tmpAttack is recorded even when no tentacle could act, so the next roll still differs.
    /// </summary>
    private void AttackMessageSender(int _attack)
    {
        Debug.Log(_attack);
       switch(_attack)
       {
           case 0:

               
               Idle();
               StartCoroutine(StopAllAttacks(5));
               tmpAttack = _attack;
               break;

           case 1:
               Sucking();        
               StartCoroutine(StopAllAttacks(5));
               tmpAttack = _attack;
               break;

           case 2:
                                
               // Only one wipe runs per attack: the first tentacle if alive, else the fourth. With
               // both gone the boss just waits 3 s.
               if (Tents[0] != null)
               {
                   onWipe();
                   SpecialIdle();
                   StartCoroutine(StopAllAttacks(3));                                         
               }
               else if (Tents[0] == null && Tents[3] != null)
               {
                   onWipeSecond();
                   SpecialIdle();
                   StartCoroutine(StopAllAttacks(3));
               }
               else
                   StartCoroutine(StopAllAttacks(3));

               tmpAttack = _attack;
               break;

           case 3:
                                 
               // Raises the event of each surviving birth tentacle and spawns one minion. When
               // hits are 0 or less no StopAllAttacks is scheduled, so the attack chain ends here.
               if (Tents[1] != null && Tents[2] != null)
               {
                   if (squidHead.hits > 0)
                   {
                       onBirth();
                       onBirthSecond();
                       SpawnEnemies();
                       StartCoroutine(StopAllAttacks(3));
                   }
               }
               else if (Tents[1] != null && Tents[2] == null)
               {
                   if (squidHead.hits > 0)
                   {
                       onBirth();
                       SpawnEnemies();
                       StartCoroutine(StopAllAttacks(3));
                   }
               }
               else if (Tents[1] == null && Tents[2] != null)
               {
                   if (squidHead.hits > 0)
                   {
                       onBirthSecond();
                       SpawnEnemies();
                       StartCoroutine(StopAllAttacks(3));
                   }
               }
               else
                   StartCoroutine(StopAllAttacks(3));
               tmpAttack = _attack;
               break;

           default:
               break;
       }
    }

    
    /// <summary>
    /// Ends the current attack after a delay, resets the state, sends the stop events for the
    /// surviving tentacles, then chains the next attack. Does nothing once the boss is dead, or
    /// once an external stop has come after it started.
    /// </summary>
    public IEnumerator StopAllAttacks(float time)
    {
        // Snapshot of the chain counter. ExternalCoroutineCall bumps it, so a stop already waiting
        // sees a mismatch after its delay and neither resets state nor chains another attack.
        int chain = attackChain;
        yield return new WaitForSeconds(time);


        if (squidHead.hits > 0 && chain == attackChain)
        {          
            // Return speed for the drift back to Parent, which Update then decays to 0.
            squidHead.speed = 0.9f;
            isIdle = false;
            sucking = false;
            // Ends the sucking sound and animation whichever attack ran.
            SoundManager.StopSFX();
            anim.SetBool("suck", false);

            // Stop events go to every tentacle still present, mirroring the start branches, even
            // one that did not attack this time.
            if (Tents[1] != null && Tents[2] != null)
            {
                onBirthStop();
                onBirthSecondStop();
            }
            else if (Tents[1] != null && Tents[2] == null)
            {
                onBirthStop();
            }
            else if (Tents[1] == null && Tents[2] != null)
            {
                onBirthSecondStop();
            }

            if (Tents[0] != null && Tents[3] != null)
            {
                onWipeStop();
                onWipeSecondStop();
            }
            else if (Tents[0] != null && Tents[3] == null)
            {
                onWipeStop();
            }
            else if (Tents[0] == null && Tents[3] != null)
            {
                onWipeSecondStop();
            }


            // Chains the next attack, so one timed stop is pending at a time.
            PickAttack();
        }
    }

    /// <summary>
    /// Ends the current attack at once from outside. It bumps attackChain to void any pending stop,
    /// then starts a zero-delay stop whose snapshot matches, which resets state and picks the next
    /// attack. It is ignored once the boss is dead.
    /// </summary>
    public void ExternalCoroutineCall()
    {
        if (squidHead.hits > 0)
        {
            attackChain++;
            StartCoroutine(StopAllAttacks(0f));
        }
    }
    
	/// <summary>
	/// Each tag lowers hits by its own amount, and most also turn on animator layer 1 as a hit
	/// flash that BulletAnim clears. Hits have no floor; Update does the death check.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
        
        if (other.tag == "Bullet")
        {

            Bullets tmpBullets = other.gameObject.GetComponent<Bullets>();
            var tmpdamageHolder = tmpBullets.sprayBullet.damage;
            squidHead.hits -= tmpdamageHolder;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }

        else if (other.tag == "pierceBullet")
        {

            // Unlike a Bullet, a pierce bullet is not destroyed here, so it keeps flying and can
            // hit again.
            Bullets tmpBullets = other.gameObject.GetComponent<Bullets>();
            var tmpdamageHolder = tmpBullets.sprayBullet.damage;
            squidHead.hits -= tmpdamageHolder;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
          
        }

        else if (other.tag == "AlliBullet")
        {

            AlliBullet tmpBullets = other.gameObject.GetComponent<AlliBullet>();
            var tmpdamageHolder = tmpBullets.alliBullet.damage;
            squidHead.hits -= tmpdamageHolder;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }

        else if (other.tag == "MegaBullet")
        {
          
            // Deals a fixed 10 damage, then dogAttack locks out further MegaBullet damage for 5 s,
            // so a lingering or re-entering mega bullet does not stack.
            if (!dogAttack)
            {
                squidHead.hits-= 10;
                anim.SetLayerWeight(1, 1);
                StartCoroutine(BulletAnim());
                StartCoroutine(DogReset());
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

            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
            MissleScript missle = other.gameObject.GetComponent<MissleScript>();
            squidHead.hits -= missle.missle.damage;
            // The missile explodes at its own position before it is removed.
            missle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }
        else if (other.tag == "missleExplosion")
        {
            Misslegun missle = other.gameObject.GetComponent<Misslegun>();
            squidHead.hits -= missle.missleExp.damage;
        
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            StartCoroutine(BulletAnim());
        }

		// BOB'S SHOWDOWN ABILITIES!
		else if (other.tag == "fireBlaster") 
		{	
			Bullets tmpBullets = other.gameObject.GetComponent<Bullets>();
			var tmpdamageHolder = tmpBullets.sprayBullet.damage;
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
			squidHead.hits -= tmpdamageHolder;
			StartCoroutine (BulletAnim());
			// Showdown shots stay alive while charMan.isSpecial is set, so they can pass through
			// the head.
			if (!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
		}
		else if (other.tag == "freeze")
		{
			Bullets tmpBullets = other.gameObject.GetComponent<Bullets>();
			var tmpdamageHolder = tmpBullets.sprayBullet.damage;
            anim.SetLayerWeight(1, 1);
			SoundManager.PlaySFX("Enemie_hit");
			squidHead.hits -= tmpdamageHolder;
			StartCoroutine (BulletAnim());
			if (!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
		}
        else if (other.tag == "mineExplosion")
        {
            // Fixed amounts: a mine explosion deals 1, a bomb 4 with no flash, and a meteor shower
            // 10.
            anim.SetLayerWeight(1, 1);
            SoundManager.PlaySFX("Enemie_hit");
            squidHead.hits -= 1;
            StartCoroutine(BulletAnim());
        }
        else if (other.tag == "Bomb")
        {
            squidHead.hits -= 4;
            SoundManager.PlaySFX("Enemie_hit");
        }
        else if (other.tag == "MeteorShower")
        {
            squidHead.hits -= 10;
            SoundManager.PlaySFX("Enemie_hit");
            anim.SetLayerWeight(1, 1);
            StartCoroutine(BulletAnim());

        }
    }

	/// <summary>
	/// Clears the hit-flash layer after 0.05 s; overlapping hits each start one, and the first to
	/// finish clears it.
	/// </summary>
	IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds (.05f);
		anim.SetLayerWeight(1, 0);
	}
    /// <summary>
    /// Ends the MegaBullet lockout 5 s after the hit.
    /// </summary>
    IEnumerator DogReset()
    {
        yield return new WaitForSeconds(5f);
        dogAttack = false;
    }

    /// <summary>
    /// Restarts itself every 2.5 s without end; nothing in this class starts it.
    /// </summary>
    IEnumerator Attacks()
    {
        yield return new WaitForSeconds(2.5f);
        attack = true;
        StartCoroutine("Attacks");
    }

    IEnumerator SameAttack()
    {
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator StopIdle()
    {
        yield return new WaitForSeconds(4f);
    }

    /// <summary>
    /// Variant dispatcher that uses per-attack flags instead of tmpAttack; it is not called in this
    /// class.
    /// </summary>
    private void AttackMessageSender_(int _attack)
    {
        // No stop coroutine is started here, so this method neither ends these attacks nor chains
        // another one.
        switch (_attack)
        {
            case 0:
                // Picking the same attack again does nothing but clear the other three flags, so
                // the next different pick can run.
                if (hadIdle)
                {
                    hadBirth = false;
                    hadWipe = false;
                    hadSucking = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadIdle)
                {
                    Idle();
                    hadIdle = true;
                }

                break;
            case 1:
                if (hadSucking)
                {
                    hadBirth = false;
                    hadWipe = false;
                    hadIdle = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadSucking)
                {
                    Sucking();
                    hadSucking = true;
                }
                break;

            case 2:
                if (hadWipe)
                {
                    hadBirth = false;
                    hadSucking = false;
                    hadIdle = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadWipe)
                {
                    if (Tents[0] != null)
                    {
                        onWipe();
                        SpecialIdle();
                    }

                    else if (Tents[0] == null && Tents[3] != null)
                    {
                        onWipeSecond();
                        SpecialIdle();
                    }
                    else if (Tents[0] == null && Tents[3] == null)
                    {
                        StartCoroutine(SameAttack());
                    }

                    // hadWipe is set even when both wipe tentacles are gone.
                    hadWipe = true;
                }

                break;
            case 3:
                if (hadBirth)
                {
                    hadSucking = false;
                    hadWipe = false;
                    hadIdle = false;
                    StartCoroutine(SameAttack());
                }
                else if (!hadBirth)
                {
                    if (Tents[1] != null && Tents[2] != null)
                    {
                        if (squidHead.hits > 0)
                        {
                            onBirth();
                            onBirthSecond();
                            SpawnEnemies();
                        }
                    }
                    else if (Tents[1] != null && Tents[2] == null)
                    {
                        if (squidHead.hits > 0)
                        {
                            onBirth();
                            SpawnEnemies();
                        }
                    }
                    else if (Tents[1] == null && Tents[2] != null)
                    {
                        if (squidHead.hits > 0)
                        {
                            onBirthSecond();
                            SpawnEnemies();
                        }
                    }
                    else if (Tents[1] == null && Tents[2] == null)
                    {
                        StartCoroutine(SameAttack());
                    }
                    hadBirth = true;
                }
                break;
        }
    }

    /// <summary>
    /// Spawns one random minion at a random spawner; both arrays must be non-empty. Parenting it
    /// under BossBirthParent lets the death block in Update find and destroy it.
    /// </summary>
    private void SpawnEnemies()
    {
        for (int i = 0; i < 1; i++)
        {

            GameObject aEnemy = (GameObject)Instantiate(smallEnemies[Random.Range(0, smallEnemies.Length)], spawners[Random.Range(0, spawners.Length)].position, Quaternion.identity);
            aEnemy.SetActive(true);

            aEnemy.transform.parent = BossBirthParent.transform;
        }
    }

	private void Idle()
	{
		// Random drift target with x in 0 to 1.7 and y in 0 to 1.6; Update moves the head toward
		// it until StopAllAttacks clears isIdle.
		randPosition = new Vector2 (Random.Range (0f, 1.7f), Random.Range (0f, 1.6f));
        isIdle = true;
	}

    private void SpecialIdle()
    {
        // Same as Idle; the wipe attacks use this one.
        randPosition = new Vector2(Random.Range(0f, 1.7f), Random.Range(0f, 1.6f));
        isIdle = true;
    }
	
	private void Sucking()
	{
        // Loops the sucking sound and sets the animation and flag, and the flag makes Update pull
        // Bob in. StopAllAttacks undoes all three.
        SoundManager.PlaySFX("ZERGANOID_SUCKING", true);
		anim.SetBool ("suck", true);
		sucking = true;
	}

    IEnumerator StopSucking()
    {
        // Stops the sound and animation after 5 s but leaves the sucking flag set.
        yield return new WaitForSeconds(5f);
        SoundManager.StopSFX();
        anim.SetBool("suck", false);
    }
    
	private void WhiteSheet()
	{
		// Plays the HOTween tween with id "WhiteSheet" and shows the head explosion.
		HOTween.PlayForward ("WhiteSheet");
        headExplosion.SetActive(true);
	}

    private void BossFxDis()
    {
        BossFx.SetActive(false);
    }
    private void FinishWave()
    {
        // Tells the spawner manager that the boss with id 1 has died.
        spawnerManager.BossDeath(id);
    }

    private void Points()
    {

       

        // Shows a floating score label that follows the head: the white prefab with base points,
        // or the gold prefab with double points during a combo, matching the score Update adds.
        // Without a HUD root it removes this component, not the GameObject, and returns.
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
            mText.Add(squidHead.points, Color.white, 2f);           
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
            int comboPoints = squidHead.points * 2;
           mText.Add(comboPoints, Color.white, 2f);
        }
    }

    private void Death()
    {
        // Stops sound and music, then hides the bar and FX. Stop events go to the surviving
        // tentacles before they are destroyed, so their attacks end first; the head's own
        // GameObject goes last.
        Destroy(tmpHudChild);
        SoundManager.PlaySFX("BOSS_die(phase2)");
        SoundManager.StopMusic();
        mainBar.gameObject.SetActive(false);
        BossFxDis();
        if (Tents[1] != null && Tents[2] != null)
        {
            onBirthStop();
            onBirthSecondStop();
        }
        else if (Tents[1] != null && Tents[2] == null)
        {
            onBirthStop();
        }
        else if (Tents[1] == null && Tents[2] != null)
        {
            onBirthSecondStop();
        }

        if (Tents[0] != null && Tents[3] != null)
        {
            onWipeStop();
            onWipeSecondStop();
        }
        else if (Tents[0] != null && Tents[3] == null)
        {
            onWipeStop();
        }
        else if (Tents[0] == null && Tents[3] != null)
        {
            onWipeSecondStop();
        }

        sucking = false;
        isIdle = false;
        for (int i = 0; i < Tents.Length; i++)
        {
            if (Tents[i] != null)
                Destroy(Tents[i].gameObject);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Meteor button damage: 15 hits, 1 s after the event.
    /// </summary>
    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1);
        squidHead.hits -= 15;
    }

    void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    }

    void OnEnable()
    {
        // Subscribes to static events while enabled and unsubscribes on disable, so a disabled or
        // destroyed boss no longer receives them.
        CharacterManager.onExtraLifeGet += ExtraDestroy;
        MeteorButton.onMeteor += StartMeteor;
    }

    void OnDisable()
    {
        CharacterManager.onExtraLifeGet -= ExtraDestroy;
        MeteorButton.onMeteor -= StartMeteor;
    }

    void ExtraDestroy()
    {
        // Getting an extra life costs the boss 15 hits.
        squidHead.hits -= 15;
    }
}
