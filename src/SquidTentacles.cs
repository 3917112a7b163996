/*
 * Runs one boss tentacle. It tracks the leg's hit points against its bar, turns toward Bob and
 * kicks when the head starts a wipe, and takes damage from many tagged projectiles. Static events
 * from SquidHead, CharacterManager and MeteorButton drive attacks and extra damage; they are
 * subscribed in OnEnable and removed in OnDisable and OnDestroy. Update turns the attack, kick and
 * reset flags set by those handlers and coroutines into rotation and animator parameters. It
 * scores the kill once when hits fall below one.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;

public class SquidTentacles 
	: MonoBehaviour 
{
	public SquidLegFollower legFollow;
	public GameObject Bob;
	public CharacterManager charMan;
	public GameObject bulletParticle;
	public Animator anim;
	public EnemyProperties squidLeg;
	public bool attack = false;
	public bool kick = false;
	public bool reset = false;
	public GameObject fuel;
	public SquidHead squidHead;
	public EnemyBar enemyBar;
	public UIProgressBar legBar;
	private UISpriteAnimation barBlink;
	/// <summary>
	/// Hit count below which the bar starts blinking, a quarter of startLife.
	/// </summary>
	private int blinkProcentage;
	private int startLife;
	private bool blinking = false;
	public bool isKick = true;
	/// <summary>
	/// Cleared after the kill is scored, so the death block in Update runs only once.
	/// </summary>
	private bool scoreSecurity = true;
	/// <summary>
	/// Set while a MegaBullet hit is on cooldown; DogReset clears it after five seconds.
	/// </summary>
	private bool dogAttack = false;

	// Score
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	/// <summary>
	/// Score text spawned by Points; Death destroys tmpHudChild.
	/// </summary>
	private HUDText mText = null;
	private GameObject tmpHudChild = null;
	Vector3 currSize = new Vector3( 1f, 1f, 1f );
	Vector3 currSizeBack = new Vector3( 1f, -1f, 1f );

	void Start()
	{
		legFollow.tentacle = this.gameObject;
		squidLeg = new EnemyProperties(100,1,500,"Boss",0.0F);
		legBar = enemyBar.squidLeg_01;
		// Captured before any damage, so the bar ratio and blink threshold use the full life.
		startLife = squidLeg.hits;
		barBlink = enemyBar.leg01Anim;
		// Integer math truncates: a start of 10 gives 250 / 100 = 2.
		blinkProcentage = (startLife * 25 ) / 100;
	}

	void Update()
	{
		// Hits are subtracted with no floor, so after overkill this ratio can go below zero.
		legBar.value = (float)squidLeg.hits / (float)startLife;

		// The blinking flag keeps the animation from being re-enabled every frame.
		if(squidLeg.hits < blinkProcentage && !blinking)
		{
			barBlink.enabled = true;
			blinking = true;
		}
		
		// Hits stay below one on later frames, so scoreSecurity is what keeps this block to a
		// single run.
		if(squidLeg.hits < 1 && scoreSecurity)
		{
			anim.SetBool("death",true);
			SoundManager.PlaySFX("tentacle_kill");

			//Points
			if(!charMan.isCombo){
				charMan.bob.combo = 100;
				charMan.bob.score += squidLeg.points;
				SIS.DBManager.IncrementPlayerData("score", squidLeg.points);
			}
			else if(charMan.isCombo){
				charMan.bob.score += squidLeg.points * 2;
				SIS.DBManager.IncrementPlayerData("score", squidLeg.points * 2);
			}
			// After this, SquidHead's destroy event no longer reaches this leg.
			SquidHead.onDestroy -= OnDestroyLeg;
			scoreSecurity=false;
		}

		if(attack)
		{
			anim.SetBool("reset",false);
			// Aims at Bob by adding 170 degrees to the angle from the tentacle to him. For
			// example, Bob straight above gives atan2(1, 0) = 90, so the rotation is 260.
			Vector3 dir = Bob.transform.position - transform.position;
			dir.Normalize();
			float angle = Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(new Vector3(0f,0f,angle + 170 ));

			// isKick limits this to one Kick and ReKick pair per wipe; WipeAttack sets it back to
			// true.
			if(isKick){
				StartCoroutine(Kick());
				StartCoroutine(ReKick());
				isKick = false;
			}
		}

		if(kick)
		{
			// kick stays true until Reset or HandleonWipeStop clears it, so this parameter is set
			// again every frame.
			anim.SetBool("kick",true);
		}

		if(reset)
		{
			// Holds the rest pose every frame while reset is set; WipeAttack clears it.
			transform.localEulerAngles = new Vector3(0f,0f,0f);
		}
	}
	
	/// <summary>
	/// The collider's tag picks the damage source. Most branches read damage from the projectile's
	/// component, while MegaBullet, mineExplosion, Bomb and MeteorShower use fixed amounts.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		
		// -- Bullet -------------------------
		if (other.tag == "Bullet")
		{
			Bullets bullets = other.gameObject.GetComponent("Bullets") as Bullets;
			int damage = bullets.sprayBullet.damage;
			
			squidLeg.hits -= damage;
			// Setting layer 1's weight to 1 shows the hit layer; BulletAnim drops it back to 0
			// after 0.05 seconds.
			anim.SetLayerWeight(1,1);

			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX ("Enemie_hit");
			
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}

		else if(other.tag == "pierceBullet")
		{
			// Unlike plain bullets, piercing bullets are left alive here.
			Bullets PierceBullet = other.gameObject.GetComponent("Bullets") as Bullets;
			int damage = PierceBullet.sprayBullet.damage;
			
			squidLeg.hits -= damage;
			anim.SetLayerWeight(1,1);
			
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX ("Enemie_hit");
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}
		
		else if (other.tag == "AlliBullet")
		{
			AlliBullet ab = other.gameObject.GetComponent("AlliBullet") as AlliBullet;
			int damage = ab.alliBullet.damage;
			
			squidLeg.hits -= damage;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX ("Enemie_hit");
			StartCoroutine(BulletAnim());
			
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}

		else if (other.tag == "MegaBullet")
		{
			// Allows at most one MegaBullet hit per five seconds: dogAttack blocks repeats until
			// DogReset clears it.
			if(!dogAttack){
				squidLeg.hits -= 10;
				anim.SetLayerWeight(1,1);
				SoundManager.PlaySFX ("Enemie_hit");
				StartCoroutine(BulletAnim());
				StartCoroutine(DogReset());
				dogAttack=true;
			}
		}
		
		else if(other.tag == "Bob")
		{
			if(charMan.bob.shield > 0)
			{}
		}
		
		else if(other.tag == "Missle")
		{
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX ("Enemie_hit");
			StartCoroutine(BulletAnim());
			MissleScript ms =other.gameObject.GetComponent("MissleScript") as MissleScript;
			squidLeg.hits -= ms.missle.damage;
			
			// The missile's own Explosion runs before the missile is destroyed.
			ms.Explosion(other.gameObject.transform);
			
			Destroy(other.gameObject);
		}
		
		else if(other.tag == "missleExplosion")
		{
			Misslegun explosion = other.gameObject.GetComponent("Misslegun") as Misslegun;
			squidLeg.hits -= explosion.missleExp.damage;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX ("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		
		else if(other.tag == "fireBlaster")
		{
			Bullets fire = other.gameObject.GetComponent("Bullets") as Bullets;
			int damage = fire.sprayBullet.damage;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX ("Enemie_hit");
			squidLeg.hits -= damage;
			StartCoroutine(BulletAnim());
			
			// Fire projectiles survive the hit while charMan.isSpecial is set; freeze projectiles
			// follow the same rule.
			if(!charMan.isSpecial) {
				Destroy(other.gameObject);
			}
		}
		
		else if(other.tag == "freeze")
		{
			Bullets freeze = other.gameObject.GetComponent("Bullets") as Bullets;
			int damage = freeze.sprayBullet.damage;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX ("Enemie_hit");
			squidLeg.hits -= damage;
			
			StartCoroutine(BulletAnim());
			if(!charMan.isSpecial) {
				Destroy(other.gameObject);
			}
		}
		
		else if(other.tag == "mineExplosion")
		{
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX ("Enemie_hit");
			squidLeg.hits -= 1;
			StartCoroutine(BulletAnim());
		}
		
		else if (other.tag == "Bomb")
		{
			// Bomb damage skips the hit-layer flash.
			squidLeg.hits -= 4;
			SoundManager.PlaySFX ("Enemie_hit");
		}

		else if (other.tag == "MeteorShower")
		{
			squidLeg.hits -= 10;
			SoundManager.PlaySFX ("Enemie_hit");
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
		}
	}

	IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1,0);
    }

	IEnumerator DogReset()
	{
		yield return new WaitForSeconds(5f);
		dogAttack = false;
    }

	IEnumerator ReKick(){

		// Re-aims at 1.2, 2.4 and 3.6 seconds. Kick clears attack at 1 second, so these calls are
		// what keep turning the tentacle toward Bob during the kick.
		for(int i=0; i < 3; i++) {
			yield return new WaitForSeconds(1.2f);
			ReCalulateTent();
		}
	}

	/// <summary>
	/// Same aim as in Update: the angle from the tentacle to Bob plus 170 degrees about z.
	/// </summary>
	private void ReCalulateTent(){
		Vector3 dir = Bob.transform.position - transform.position;
		dir.Normalize();
		float angle = Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(new Vector3(0f,0f,angle + 170 ));
	}

	/// <summary>
	/// After one second, switches from aiming to kicking; clearing attack stops the per-frame aim
	/// in Update.
	/// </summary>
	IEnumerator Kick()
	{
		yield return new WaitForSeconds(1f);
		SoundManager.PlaySFX("ZERGANOID_slap");
		kick = true;
		attack = false;
	}
	
	/// <summary>
	/// Four seconds later, ends the kick, returns to the rest pose and calls back into the head.
	/// </summary>
	IEnumerator Reset()
	{
		yield return new WaitForSeconds(4f);
		kick = false;
		reset = true;
		anim.SetBool("kick",false);
		anim.SetBool("reset",true);
		squidHead.ExternalCoroutineCall();
	}

	/// <summary>
	/// Spawns floating score text under the HUD root that follows this tentacle, gold and doubled
	/// during a combo, matching the points Update awards. Without a HUD root the component removes
	/// itself instead.
	/// </summary>
	void Points()
	{
		if(!charMan.isCombo) {
			if(HUDRoot.go == null) {
				Destroy( this );
				return;
			}

			// Make the flying text.
			GameObject go = NGUITools.AddChild( HUDRoot.go, ScorePrefab );
			// Kept so Death can remove the text.
			tmpHudChild = go;
			mText = go.GetComponentInChildren( typeof(HUDText) ) as HUDText;
			go.AddComponent<UIFollowTarget>().target = this.transform;
			mText.Add(squidLeg.points, Color.white, 2f);
		}
		else if(charMan.isCombo) {
			if(HUDRoot.go == null) {
				Destroy( this );
				return;
			}
			
			GameObject go = NGUITools.AddChild( HUDRoot.go, ScoreGold );
			tmpHudChild = go;
			mText = go.GetComponentInChildren( typeof(HUDText) ) as HUDText;
			go.AddComponent<UIFollowTarget>().target = this.transform;
			int multip = squidLeg.points * 2;
			mText.Add(multip, Color.white, 2f);
		}
	
	}

	/// <summary>
	/// Removes the score text, drops a fuel pickup only if the leg was killed, stops the bar blink
	/// and destroys the tentacle.
	/// </summary>
	private void Death()
	{
		Destroy(tmpHudChild);
        if (squidLeg.hits < 1 )
        {
            // The pickup lands at a random x between -2.5 and 0 and a random y between -0.3 and
            // 2.4.
            var instance = Instantiate(fuel, new Vector3(Random.Range(-2.5f, 0f), Random.Range(-0.3f, 2.4f), 0), Quaternion.identity) as GameObject;
            instance.SetActive(true);
        }
        barBlink.enabled = false;
        Destroy(this.gameObject);
	}

	// Meteor Shower
	private IEnumerator MeteorDest()
	{
		// Meteor damage of 15 arrives one second after the button event.
		yield return new WaitForSeconds(1);
		squidLeg.hits -= 15;
	}

	private void StartMeteor()
	{
		StartCoroutine("MeteorDest");
	}

	// Extra life destruction
	private void ExtraDestroy()
	{
		// Each extra life gained costs every subscribed leg 15 hits.
		squidLeg.hits -= 15;
	}

	void OnEnable()
	{
		// Handlers left on a static event would keep this component referenced, so each
		// subscription here is removed again on disable and on destroy.
		SquidHead.onWipe += WipeAttack;
		SquidHead.onWipeStop += HandleonWipeStop;
		SquidHead.onDestroy += OnDestroyLeg;
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}

	void OnDisable()
	{
		SquidHead.onWipe -= WipeAttack;
		SquidHead.onWipeStop -= HandleonWipeStop;
		SquidHead.onDestroy -= OnDestroyLeg;
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	void OnDestroy()
	{
		// Removing a handler that is not subscribed does nothing, so repeating OnDisable's
		// removals here is harmless.
		SquidHead.onWipe -= WipeAttack;
		SquidHead.onWipeStop -= HandleonWipeStop;
		SquidHead.onDestroy -= OnDestroyLeg;
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	void HandleonWipeStop ()
	{
		// Performs the same end-of-kick steps as Reset, without calling the head.
		kick = false;
		reset = true;
		anim.SetBool("kick",false);
		anim.SetBool("reset",true);
	}

	void WipeAttack ()
	{
		// Starts a wipe: Update aims every frame and, because isKick is true, starts one Kick and
		// ReKick pair.
		attack = true;
		reset = false;
		isKick = true;
	}

	void OnDestroyLeg ()
	{
		// Sets only the animation flag; hit points are not changed.
		anim.SetBool("death",true);
	}
}
