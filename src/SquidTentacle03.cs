/*
 * Runs another tentacle of the squid boss with the same damage, life-bar, scoring and
 * alien-spawning flow as its sibling leg. It differs in that it uses the squidLeg_03 bar and
 * leg03Anim blink, listens to the head's onBirthSecond and onBirthSecondStop events, and plays its
 * own birth sound. Weapon triggers only lower squidLeg.hits, and Update reacts to that value each
 * frame. Event subscriptions are added in OnEnable and removed in both OnDisable and OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class SquidTentacle03 : MonoBehaviour {
	public SquidLegFollower legFollow;
	public CharacterManager charMan;
	public GameObject bulletParticle;
	public GameObject[] aliens;
	public Transform birthPos;
	public Animator anim;
	public EnemyProperties squidLeg;
	/// <summary>
	/// While true, Update keeps setting the "birth" bool. BirthAttack sets it, and Stop or
	/// OnBirthStop clears it.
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
    /// Locks out further MegaBullet damage until DogReset clears it five seconds after a hit.
    /// </summary>
    bool dogAttack;
	

	HUDText mText;
	GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;

	// Use this for initialization
	void Start () {
		legFollow.tentacle = gameObject;
		// Built fresh in Start, so startLife and the blink threshold always come from these
		// constructor values.
		squidLeg = new EnemyProperties(100, 1, 500, "Boss", 0);
		legBar = enemyBar.squidLeg_03;
		startLife = squidLeg.hits;
		barBlink = enemyBar.leg03Anim;
		// A quarter of starting life in integer math, multiplied first; a start of 60 gives
		// 60*25/100 = 15.
		blinkProcentage = startLife * 25/ 100;
	}
	
	Vector3 currSize = new Vector3(1,1,1);
	Vector3 currSizeBack = new Vector3(1,-1,1);
	/// <summary>
	/// Guards the death branch in Update so that score, sound and the unsubscription happen exactly
	/// once.
	/// </summary>
	bool scoreSecurity = true;

	// Update is called once per frame
	void Update () {
		// With 60 starting hits and 45 left, the bar reads 45/60 = 0.75. Hits are not clamped at
		// zero.
		legBar.value = ((float)squidLeg.hits)/((float)startLife);
		if(squidLeg.hits < blinkProcentage && !blinking){
			barBlink.enabled = true;
			blinking = true;
		}

		if(squidLeg.hits < 1 && scoreSecurity){
			anim.SetBool("death", true);
            SoundManager.PlaySFX("tentacle_kill");
            // Combo kills add double points (500 becomes 1000) to both bob.score and the stored
            // "score" data; other kills add base points and set bob.combo to 100.
            if(!charMan.isCombo){
				charMan.bob.combo = 100;
				charMan.bob.score += squidLeg.points;
				SIS.DBManager.IncrementPlayerData("score", squidLeg.points);
				
			}else if(charMan.isCombo){
				charMan.bob.score += (squidLeg.points*2);
				SIS.DBManager.IncrementPlayerData("score", squidLeg.points*2);
			}
			// Once dead, this leg ignores the head's destroy event, which would only set "death"
			// again.
			SquidHead.onDestroy -= OnDestroyLeg;
			scoreSecurity = false;
		}
		if(attack){
			anim.SetBool("birth", true);
		}
	}
	
	
	/// <summary>
	/// Dispatches on the collider tag. Damaging branches subtract from hits, and most also set
	/// animator layer 1 to full weight for BulletAnim to reset.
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
			// MegaBullet deals 10 damage at most once per five-second DogReset window.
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
			
		}else if(other.tag == "mineExplosion"){
			
			anim.SetLayerWeight(1,1);
			
			SoundManager.PlaySFX("Enemie_hit");
			squidLeg.hits -= 1;
			StartCoroutine(BulletAnim());
			
			
		}else if(other.tag == "fireBlaster"){
			
			Bullets comp = other.gameObject.GetComponent<Bullets>();
			int bulletCurr = comp.sprayBullet.damage;
			
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			squidLeg.hits -= bulletCurr;
			StartCoroutine(BulletAnim());
			
			// These shots are destroyed on impact unless charMan.isSpecial is set.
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
		}else if(other.tag == "Bomb"){
			// A bomb costs 4 hits and plays a sound, with no layer-weight change.
			squidLeg.hits -= 4;
			SoundManager.PlaySFX("Enemie_hit");
		}else if(other.tag == "MeteorShower"){
			squidLeg.hits -= 10;
			anim.SetLayerWeight(1,1);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
	}
	/// <summary>
	/// Resets animator layer 1 to zero weight 0.05 seconds after a hit.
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
	/// The integer Random.Range overload excludes aliens.Length, so the index is always valid for a
	/// non-empty array. Stop ends the birth state after the spawn.
	/// </summary>
	public void Birth(){
		GameObject alien = Instantiate(aliens[Random.Range(0, aliens.Length)], birthPos.position, Quaternion.identity) as GameObject;
        alien.SetActive(true);
        SoundManager.PlaySFX("ZERGANOID_birth2");
		alien.transform.parent = BossBirthParent.transform;
		Stop();
	}
	
	/// <summary>
	/// The popup value matches what Update scores: base points normally, or double points with the
	/// gold prefab during a combo. tmpHudChild keeps the popup so Death can remove it.
	/// </summary>
	void Points(){
		if(!charMan.isCombo){
			// A missing HUD root removes only this script component, and no popup is shown.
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
		// Fuel spawns only for a killed tentacle, at random x in [-2.5, 0] and y in [-0.3, 2.4].
		if(squidLeg.hits < 1){
			GameObject enemyFuel = Instantiate(fuel, new Vector3(Random.Range(-2.5f, 0), Random.Range(-.3f, 2.4f), 0), Quaternion.identity) as GameObject;
			enemyFuel.SetActive(true);
		}	
		
		// Turns off the shared bar's blink animation before the tentacle object is destroyed.
		barBlink.enabled = false;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// A meteor costs 15 hits after a one-second delay; the string form of StartCoroutine lets
	/// StopCoroutine cancel it by name.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1);
		squidLeg.hits -=15;
	}
	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}
	
	/// <summary>
	/// Each extra-life event deducts 15 hits from this leg.
	/// </summary>
	void ExtraDestroy(){
		squidLeg.hits -=15;
	}
	void OnEnable () {
		SquidHead.onBirthSecond += BirthAttack;
		SquidHead.onBirthSecondStop += OnBirthStop;
		SquidHead.onDestroy += OnDestroyLeg;
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}
	
	void OnDisable () {
		SquidHead.onBirthSecond -= BirthAttack;
		SquidHead.onBirthSecondStop -= OnBirthStop;
		SquidHead.onDestroy -= OnDestroyLeg;
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}
	
	/// <summary>
	/// Same unsubscriptions as OnDisable; removing an absent handler has no effect.
	/// </summary>
	void OnDestroy () {
		SquidHead.onBirthSecond -= BirthAttack;
		SquidHead.onBirthSecondStop -= OnBirthStop;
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
	/// The head's destroy event plays the death animation with no score, because only Update's hits
	/// check awards points.
	/// </summary>
	void OnDestroyLeg () {
		anim.SetBool("death", true);
	}
}
