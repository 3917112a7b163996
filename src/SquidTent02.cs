/*
 * Runs one tentacle of the squid boss: weapon triggers lower its hit count, and each frame that
 * count drives a boss life bar, a low-life blink and a one-time death and score award. Damage
 * handlers only subtract from squidLeg.hits. Update is the single place that reacts to the new
 * value, so every damage source gets the same death handling. Static SquidHead, CharacterManager
 * and MeteorButton events are joined in OnEnable and left in OnDisable and OnDestroy. Points
 * stores its HUD popup in tmpHudChild so that Death can remove it before destroying the tentacle.
 */
using UnityEngine;
using System.Collections;

public class SquidTent02 : MonoBehaviour {
	public SquidLegFollower legFollow;
	public CharacterManager charMan;
	public GameObject bulletParticle;
	public GameObject[] aliens;
	public Transform birthPos;
	public Animator anim;
	public EnemyProperties squidLeg;
	/// <summary>
	/// Set by BirthAttack and cleared by Stop or OnBirthStop; while true, Update sets the "birth"
	/// animator bool again every frame.
	/// </summary>
	bool attack;
	public GameObject fuel;
	public SquidHead squidHead;
	public GameObject BossBirthParent;
		
	//bosslifebar
	public EnemyBar enemyBar;
	public UIProgressBar legBar;
	UISpriteAnimation barBlink;
	int blinkProcentage;
	int startLife;
	bool blinking;

    /// <summary>
    /// Set when a MegaBullet lands and cleared by DogReset five seconds later, so MegaBullet damage
    /// counts at most once per five seconds.
    /// </summary>
    bool dogAttack;
	

	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;

	// Use this for initialization
	void Start () {
		// Hands this tentacle's GameObject to the leg follower.
		legFollow.tentacle = gameObject;
		// Replaces any squidLeg set in the Inspector with fresh stats, so startLife and the blink
		// threshold below come from these constructor values.
		squidLeg = new EnemyProperties(100, 1, 500, "Boss", 0);
		legBar = enemyBar.squidLeg_02;
		startLife = squidLeg.hits;
		barBlink = enemyBar.leg02Anim;
		// Integer math keeps 25 percent of starting life, multiplying before dividing; a start of
		// 80 gives 80*25/100 = 20, so blinking begins once hits fall below 20.
		blinkProcentage = startLife * 25/ 100;
	}
	
	Vector3 currSize = new Vector3(1,1,1);
	Vector3 currSizeBack = new Vector3(1,-1,1);
	/// <summary>
	/// Stays true until the first frame with hits below 1, so the death sound and score are awarded
	/// once even if more damage arrives later.
	/// </summary>
	bool scoreSecurity = true;

	// Update is called once per frame
	void Update () {
		// Fill is the remaining fraction; with 80 starting hits and 30 left the bar shows 30/80 =
		// 0.375. Damage is never clamped, so hits can go below zero.
		legBar.value = ((float)squidLeg.hits)/((float)startLife);
		// blinking latches, so the blink animation is enabled only once.
		if(squidLeg.hits < blinkProcentage && !blinking){
			barBlink.enabled = true;
			blinking = true;
		}

		if(squidLeg.hits < 1 && scoreSecurity){
			anim.SetBool("death", true);
            SoundManager.PlaySFX("tentacle_kill");
            // Outside a combo, the full points are added and bob.combo is set to 100; during a
            // combo the points are doubled, so 500 points become 1000.
            if(!charMan.isCombo){
				charMan.bob.combo = 100;
				charMan.bob.score += squidLeg.points;
				SIS.DBManager.IncrementPlayerData("score", squidLeg.points);
				
			}else if(charMan.isCombo){
				charMan.bob.score += (squidLeg.points*2);
				SIS.DBManager.IncrementPlayerData("score", squidLeg.points*2);
			}
			// After death this leg stops listening for the head's destroy event, which would only
			// set the same death bool again.
			SquidHead.onDestroy -= OnDestroyLeg;
			scoreSecurity = false;
		}
		if(attack){
			anim.SetBool("birth", true);
		}
	}
	
	
	/// <summary>
	/// Each tag selects a damage amount and a response. Most hits set animator layer 1 to full
	/// weight, and BulletAnim resets it.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Bullet"){
			Bullets comp = other.gameObject.GetComponent<Bullets>();
			int bulletCurr = comp.sprayBullet.damage;
			squidLeg.hits -= bulletCurr;
			
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX("Enemie_hit");
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
			
			
		}else if(other.tag == "pierceBullet"){
			Bullets comp = other.gameObject.GetComponent<Bullets>();
			int bulletCurr = comp.sprayBullet.damage;
			squidLeg.hits -= bulletCurr;
			
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
			SoundManager.PlaySFX("Enemie_hit");
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			
		}else if(other.tag == "AlliBullet"){
			AlliBullet comp = other.gameObject.GetComponent<AlliBullet>();
			int bulletCurr = comp.alliBullet.damage;
			squidLeg.hits -= bulletCurr;
			
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		
		}else if(other.tag == "MegaBullet"){
			// Fixed 10 damage, gated by dogAttack and DogReset.
			if(!dogAttack){
				squidLeg.hits -= 10;
				anim.SetLayerWeight(1,1);
				SoundManager.PlaySFX("Enemie_hit");
                StartCoroutine(BulletAnim());
				StartCoroutine(DogReset());
				dogAttack = true;
			}
		}else if(other.tag == "Bob"){
			if(charMan.bob.shield > 0){
			}
		
		}else if(other.tag == "Missle"){
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			squidLeg.hits -= missle.missle.damage;
			missle.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
			
		}else if(other.tag == "missleExplosion"){
			Misslegun missle = other.gameObject.GetComponent<Misslegun>();
			squidLeg.hits -= missle.missleExp.damage;
			
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			
		}else if(other.tag == "fireBlaster"){
			
			Bullets comp = other.gameObject.GetComponent<Bullets>();
			int bulletCurr = comp.sprayBullet.damage;
			
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			squidLeg.hits -= bulletCurr;
			StartCoroutine(BulletAnim());
			
			// Fire and freeze shots survive the hit only while charMan.isSpecial is true.
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "freeze"){
			
			Bullets comp = other.gameObject.GetComponent<Bullets>();
			int bulletCurr = comp.sprayBullet.damage;
			
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			squidLeg.hits -= bulletCurr;
			StartCoroutine(BulletAnim());
			
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "mineExplosion"){
			
			anim.SetLayerWeight(1,1);
			
			SoundManager.PlaySFX("Enemie_hit");
			squidLeg.hits -= 1;
			StartCoroutine(BulletAnim());
			
			
		}else if(other.tag == "Bomb"){
			// Bombs deal 4 damage with only a sound and no layer-weight change.
			squidLeg.hits -= 4;
			SoundManager.PlaySFX("Enemie_hit");
		}else if(other.tag == "MeteorShower"){
			squidLeg.hits -= 10;
			
			SoundManager.PlaySFX("Enemie_hit");
            anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
		}
	}
	/// <summary>
	/// Keeps animator layer 1 at full weight for 0.05 seconds after a hit, then sets it back to
	/// zero.
	/// </summary>
	IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1,0);
	}
	
	IEnumerator StopAttack(){
		yield return new WaitForSeconds(0f);
		attack = false;
		anim.SetBool("birth", false);
	}
	void Stop () {
		attack = false;
		anim.SetBool("birth", false);
	}
	
	IEnumerator DogReset(){
		yield return new WaitForSeconds(5f);
		dogAttack = false;
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so any aliens element can be
	/// picked. The alien is parented under BossBirthParent, and Stop clears attack so Update stops
	/// setting "birth" again.
	/// </summary>
	public void Birth(){
		GameObject alien = Instantiate(aliens[Random.Range(0, aliens.Length)], birthPos.position, Quaternion.identity) as GameObject;
        SoundManager.PlaySFX("ZERGANOID_birth1");
        alien.SetActive(true);
		alien.transform.parent = BossBirthParent.transform;
		Stop();
	}
	
	/// <summary>
	/// Shows a floating score over the tentacle: the plain prefab with the base points, or the gold
	/// prefab with double points during a combo, matching the score added in Update.
	/// </summary>
	void Points(){
		if(!charMan.isCombo){
			// Without a HUD root, only this component is removed, not the tentacle GameObject.
			if(HUDRoot.go == null)		// Sanity check
				{
					Destroy( this );
					return;
				}
			GameObject newObj = NGUITools.AddChild(HUDRoot.go, ScorePrefab);
			tmpHudChild = newObj;
			
			mText = newObj.GetComponentInChildren<HUDText>();
			UIFollowTarget follower = newObj.AddComponent<UIFollowTarget>();
			follower.target = transform;
			mText.Add(squidLeg.points, Color.white, 2);
		}
		else if(charMan.isCombo){
			if(HUDRoot.go == null)		// Sanity check
				{
					Destroy( this );
					return;
				}
			GameObject newObj = NGUITools.AddChild(HUDRoot.go, ScoreGold);
			tmpHudChild = newObj;
			
			mText = newObj.GetComponentInChildren<HUDText>();
			UIFollowTarget follower = newObj.AddComponent<UIFollowTarget>();
			follower.target = transform;
			int scorePoint = squidLeg.points * 2;
			mText.Add(scorePoint, Color.white, 2);
		}
	}
	
	void Death(){
		Destroy(tmpHudChild);
		// Fuel is dropped only when the tentacle was killed, at a random point with x in [-2.5, 0]
		// and y in [-0.3, 2.4].
		if(squidLeg.hits < 1){
			GameObject enemyFuel = Instantiate(fuel, new Vector3(Random.Range(-2.5f, 0), Random.Range(-.3f, 2.4f), 0), Quaternion.identity) as GameObject;
			enemyFuel.SetActive(true);
		}	
		
		// The blink is turned off before the object goes away, because the animation lives on the
		// shared enemy bar.
		barBlink.enabled = false;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// A meteor deals 15 damage one second after it is triggered; starting the coroutine by name
	/// allows it to be stopped by name.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1);
		squidLeg.hits -=15;
	}
	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}
	
	/// <summary>
	/// Gaining an extra life costs this tentacle 15 hits.
	/// </summary>
	void ExtraDestroy(){
		squidLeg.hits -=15;
	}
	void OnEnable () {
		SquidHead.onBirth += BirthAttack;
		SquidHead.onBirthStop += OnBirthStop;
		SquidHead.onDestroy += OnDestroyLeg;
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}
	
	void OnDisable () {
		SquidHead.onBirth -= BirthAttack;
		SquidHead.onBirthStop -= OnBirthStop;
		SquidHead.onDestroy -= OnDestroyLeg;
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}
	
	/// <summary>
	/// Repeats the OnDisable unsubscriptions; removing a handler that is not attached does nothing,
	/// so running both is harmless.
	/// </summary>
	void OnDestroy () {
		SquidHead.onBirth -= BirthAttack;
		SquidHead.onBirthStop -= OnBirthStop;
		SquidHead.onDestroy -= OnDestroyLeg;
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}
	
	void BirthAttack () {
		attack = true;
	}
	
	void OnBirthStop () {
		attack = false;
		anim.SetBool("birth", false);
	}
	
	/// <summary>
	/// Plays the death animation when the head is destroyed without awarding score; Update awards
	/// score only when hits drop below 1.
	/// </summary>
	void OnDestroyLeg () {
		anim.SetBool("death", true);
	}
}
