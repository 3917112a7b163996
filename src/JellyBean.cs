/*
 * Runs one jellybean enemy: it stays dormant until it enters the camera view, takes damage from
 * many tagged projectiles and area effects, and pays out kills, score and mission progress once
 * its hit count runs out. Trigger handlers lower jellyBellyProps.hits, while Update polls that
 * value each frame to switch animator states and award rewards. Short coroutines time the hit
 * flash, the freeze and burn effects, and the end of each charge. A separate JellyMove object
 * moves the enemy, and this script keeps rewriting that object's speed and attack flag. Static
 * meteor and extra-life events can wipe the enemy out from outside.
 */
using UnityEngine;
using System.Collections;

public class JellyBean : MonoBehaviour {

	public EnemyProperties jellyBellyProps;
	public GameObject Bob;
	public CharacterManager charMan;
	public Animator anim;
	public GameObject BulletParent;
	private bool isAttacking;
	public GameObject bulletParticle;
	public JellyMove jellyMove;
	public GameObject onFire;
	public Collider2D coll,coll_02;
	public bool attack=true;
	private bool missionCheck=true,damage=true;
	public Vector3 cameraEndZone, cameraBeginZone;
	/// <summary>
	/// Starting hit count, used to tell whether the enemy has taken any damage.
	/// </summary>
	private int initLife;
	/// <summary>
	/// Latches true the first time the enemy is seen on screen, which ends the visibility check in
	/// Update.
	/// </summary>
	private bool startColl;
	private bool isFrozen;
	public GameObject onFrozen;
	private HUDText mText;
	private GameObject tmpHudChild;
	public GameObject ScorePrefab;
	public GameObject ScoreGold;
	public GameObject Particles_Death;

	// Use this for initialization
	void Start () {
		// The screen's top-right and bottom-left corners in world units mark the visible area for
		// the on-screen test.
		cameraEndZone=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		cameraBeginZone=Camera.main.ScreenToWorldPoint(Vector3.zero);
		jellyBellyProps=new EnemyProperties(4,1,20,"jellybean",0.35f);
		initLife=jellyBellyProps.hits;
		jellyMove.speed=jellyBellyProps.speed;
	}
	
	// Update is called once per frame
	void Update () {
		// An enemy that is still dormant, with its animator off, but has lost hits is removed at
		// once, without the death animation or any reward.
		if(anim.enabled==false && jellyBellyProps.hits<initLife){
			startColl=true;
			coll.enabled=true;
			anim.enabled=true;
			Destroy(this.gameObject);
		}
		if(!startColl){
			// Until the enemy first appears on screen, its animator and collider stay off, so it
			// can't be hit and doesn't animate.
			if(this.gameObject.transform.localPosition.x<-cameraEndZone.x || this.gameObject.transform.localPosition.x>cameraEndZone.x || this.gameObject.transform.localPosition.y<cameraBeginZone.y || this.gameObject.transform.localPosition.y>cameraEndZone.y){
				anim.enabled=false;
				coll.enabled=false;
			}
			else{
				coll.enabled=true;
				anim.enabled=true;
				startColl=true;
			}
		}
		if(jellyBellyProps.hits<1){
			anim.SetBool("death",true);
			jellyBellyProps.speed=0;
			jellyMove.speed=0;
			// missionCheck makes the kill rewards run only once, even though hits stays below 1 on
			// every later frame until the object is destroyed.
			if(missionCheck){
                    SoundManager.PlaySFX("enemie_death");
				charMan.bob.kills++;
				charMan.bob.meteorKills++;
				charMan.bob.waveKills++;
				// Outside a combo the kill adds 10 to the combo counter and earns the base points.
				// During a combo it earns double, so 20 points would become 40.
				if(charMan.isCombo==false){
					charMan.bob.combo+=10;
					charMan.bob.score+=jellyBellyProps.points;
					SIS.DBManager.IncrementPlayerData("score",jellyBellyProps.points);
				}
				else if(charMan.isCombo==true){
					charMan.bob.score+=jellyBellyProps.points*2;
					SIS.DBManager.IncrementPlayerData("score",jellyBellyProps.points*2);
				}
				charMan.Missions(null,1,0,0,0,null);
				onFrozen.SetActive(false);
				SIS.DBManager.IncrementPlayerData("enemykills",1);
				missionCheck=false;
			}
		}
		// Once hits falls below 3, the animator switches to the cracked-shield state.
		if(jellyBellyProps.hits<3){
			anim.SetBool("shieldCrack",true);
			anim.SetBool("shield",false);
		}

		if(jellyBellyProps.hits==1 && BulletParent.transform.childCount>0){
		}
	}


	void OnTriggerEnter2D(Collider2D other){
		// Each tag has its own damage rule. Plain and ally bullets and missiles are destroyed on
		// contact, while a pierce bullet is left intact so it can carry on through.
		if(other.tag == "Bullet"){
			Bullets bul=other.gameObject.GetComponent<Bullets>();
			int dmg=bul.sprayBullet.damage; 
			jellyBellyProps.hits-=dmg; 
			// Raising layer 1 to full weight starts the hit flash, and BulletAnim turns it off
			// again 0.05 s later.
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			Attack(true);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}
		else if(other.tag == "pierceBullet"){
			Bullets bul=other.gameObject.GetComponent<Bullets>();
			int dmg=bul.sprayBullet.damage; 
			jellyBellyProps.hits-=dmg;
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			Attack(true);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
		}
		else if(other.tag == "AlliBullet"){
			AlliBullet ali=other.gameObject.GetComponent<AlliBullet>();
			int dmg=ali.alliBullet.damage;
			jellyBellyProps.hits-=dmg;
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			Attack(true);
			StartCoroutine(BulletAnim());
			Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}
		else if(other.tag=="MegaBullet"){
			// MegaBullet and MeteorShower zero the hits outright, so Update runs the normal death
			// and reward path on the next frame.
			jellyBellyProps.hits=0; 
			anim.SetLayerWeight(1,1);
			StartCoroutine(BulletAnim());
            SoundManager.PlaySFX("Enemie_hit");
		}
		else if(other.tag=="Bob"){
			if(charMan.bob.shield>0){
				
			}
		}
		else if(other.tag=="Missle"){
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			Attack(true);
			StartCoroutine(BulletAnim());
			MissleScript mScript=other.gameObject.GetComponent<MissleScript>();
			jellyBellyProps.hits-=mScript.missle.damage; 
			mScript.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
		}
		else if(other.tag=="missleExplosion"){
			Misslegun mLGun=other.gameObject.GetComponent<Misslegun>();
			jellyBellyProps.hits-=mLGun.missleExp.damage;
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		else if(other.tag=="freeze"){
			Bullets bul=other.gameObject.GetComponent<Bullets>();
			int dmg=bul.sprayBullet.damage; 
			onFrozen.SetActive(true);
			anim.SetLayerWeight(1,1);
			// The flag stops overlapping thaw timers; the first one ends the freeze 1.4 s after
			// the first hit. It is set before Attack, so the charge runs at the frozen 0.6.
			if(!isFrozen){StartCoroutine(OnFrozen());isFrozen=true;}
			Attack(true);
            SoundManager.PlaySFX("Enemie_hit");
			jellyBellyProps.hits-=dmg;
			// This changes the stored speed only; jellyMove picks it up only if StopAttack copies
			// it back before the thaw restores 0.35.
			jellyBellyProps.speed=0.2f;  
			StartCoroutine(BulletAnim());
			// Freeze and fire shots survive the hit while charMan.isSpecial is set.
			if(charMan.isSpecial==false)
				Destroy(other.gameObject);
		}
		else if(other.tag=="fireBlaster"){
			Bullets bul=other.gameObject.GetComponent<Bullets>();
			int dmg=bul.sprayBullet.damage; 
			Attack(true);
			onFire.SetActive(true);
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			jellyBellyProps.hits-=dmg;  
			StartCoroutine(BulletAnim());
			StartCoroutine(OnFire());
			if(charMan.isSpecial==false)
				Destroy(other.gameObject);
		}
		else if(other.tag=="mineExplosion"){
			anim.SetLayerWeight(1,1);
            SoundManager.PlaySFX("Enemie_hit");
			// Mines and bombs do fixed damage of 5 and 4 instead of reading it from the
			// projectile.
			jellyBellyProps.hits-=5;
			StartCoroutine(BulletAnim());
		}
		else if(other.tag=="Bomb"){
			jellyBellyProps.hits-=4;
            SoundManager.PlaySFX("Enemie_hit");
		}
		else if(other.tag=="MeteorShower"){
			jellyBellyProps.hits=0;
		}
	}
	void OnTriggerStay2D(Collider2D other){
		// The damage flag limits a lingering SmallMegaBullet to one hit every 0.5 s. Staying
		// inside it for 1.2 s deals hits at about 0, 0.5 and 1.0 s, so three in total.
		if(other.tag=="SmallMegaBullet" && damage==true){
			jellyBellyProps.hits--;
            SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(StepKill());
			damage=false;
		}
	}
	IEnumerator StepKill(){
		yield return new WaitForSeconds(0.5f);
		damage=true;
	}
	IEnumerator OnFrozen(){
		yield return new WaitForSeconds(1.4f);
		isFrozen=false; onFrozen.SetActive(false);  jellyBellyProps.speed=0.35f;
	}
	IEnumerator OnFire(){
		int i=0;
		// The loop runs once, so a burn deals one extra hit 0.3 s after contact and the flame
		// effect goes off 1 s later. Every fireBlaster hit starts its own burn.
		while(i<1){
			yield return new WaitForSeconds(0.3f);			
			jellyBellyProps.hits--; anim.SetLayerWeight(1,1); StartCoroutine(BulletAnim());
			i++;
		}
		yield return new WaitForSeconds(1);
		onFire.SetActive(false);
	}
	public IEnumerator BulletAnim(){
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1,0);
	}

	/// <summary>
	/// Every hit that calls this starts a fresh 3 s StopAttack without cancelling the earlier ones,
	/// so the first timer to finish ends the charge, even if a later hit happened.
	/// </summary>
	public void Attack(bool isAttack){
		anim.SetBool("attack",isAttack); jellyMove.attack=isAttack;
		if(!isFrozen)
			jellyMove.speed=1.2f;
		else if(isFrozen)
			jellyMove.speed=0.6f;
		StartCoroutine(StopAttack());
	}

	IEnumerator StopAttack(){
		yield return new WaitForSeconds(3);
		anim.SetBool("attack",false); jellyMove.attack=false;
		jellyMove.tmpPos=true;
		// Restores the mover to the stored speed, which may still be the frozen 0.2 if the thaw
		// hasn't happened yet.
		jellyMove.speed=jellyBellyProps.speed;
	}

	
	/// <summary>
	/// Spawns a floating score label that follows the enemy: white base points outside a combo, or
	/// the gold prefab with double points during one. If there is no HUD root, only this component
	/// is removed.
	/// </summary>
	void Points(){
		if(charMan.isCombo==false){
			if(HUDRoot.go == null) {
				Destroy(this);
				return;
			}
				GameObject go = NGUITools.AddChild(HUDRoot.go,ScorePrefab);
				// The label is kept so Death can remove it together with the enemy.
				tmpHudChild=go;
			mText = go.GetComponentInChildren<HUDText>();
			go.AddComponent<UIFollowTarget>().target = transform;
			mText.Add(jellyBellyProps.points, Color.white,2f);
		}
		else if(charMan.isCombo==true){
			if(HUDRoot.go == null) {
				Destroy(this);
				return;
			}
			GameObject go = NGUITools.AddChild(HUDRoot.go,ScoreGold);
			tmpHudChild=go;
			mText = go.GetComponentInChildren<HUDText>();
			go.AddComponent<UIFollowTarget>().target = transform;
			int tempPoint=jellyBellyProps.points*2;
			mText.Add(tempPoint, Color.white,2f);
		}
	}
	void ParticlesDeath(){
		GameObject go= Instantiate(Particles_Death, transform.position, Quaternion.identity) as GameObject;
		go.SetActive(true);
	}
	void Death(){
		Destroy (tmpHudChild);
		// The mover lives on its own GameObject, so it has to be destroyed separately.
		Destroy(jellyMove.gameObject);
		Destroy(this.gameObject);
	}
	public int GetHits(){
		return jellyBellyProps.hits;
	}
	public int GetBellyHits(){
		return jellyBellyProps.hits;
	}
	/// <summary>
	/// One second after a meteor, an enemy that is on screen is zeroed so it dies with rewards. A
	/// dormant one is simply removed.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1);
		if(anim.enabled==true){
			jellyBellyProps.hits=0;
		}
		else{
			Destroy(this.gameObject);
		}
	}
	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}
	/// <summary>
	/// The static events would keep calling this instance after it is gone, so each subscription is
	/// paired with a removal in OnDisable.
	/// </summary>
	void OnEnable(){
		MeteorButton.onMeteor+=StartMeteor;
		CharacterManager.onExtraLifeGet+=HandleonExtraLifeGet;
	}
	void OnDisable(){
		MeteorButton.onMeteor-=StartMeteor;
		CharacterManager.onExtraLifeGet-=HandleonExtraLifeGet;
	}
	
	void HandleonExtraLifeGet ()
	{
		// Same split as MeteorDest, but it happens at once: an on-screen enemy dies through
		// Update, and a dormant one is destroyed.
		if(anim.enabled==true){
			jellyBellyProps.hits=0;
		}
		else{
			Destroy(this.gameObject);
		}
	}
	public delegate void SendFxDetail();
	public static event SendFxDetail sendFxDetail;
}
