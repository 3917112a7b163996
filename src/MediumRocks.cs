/*
 * Drives a drifting, spinning rock that breaks apart once its hit count falls below one. Start
 * fixes its travel direction and arms boundary removal after five seconds. OnTriggerEnter2D lowers
 * or zeroes the hit count by collider tag, and static meteor and extra-life events zero it too.
 * Update then runs Death once, which scatters smaller rocks, may drop a coin, adds score (doubled
 * in combo mode) and removes the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;

public class MediumRocks : MonoBehaviour {
	
	public GameObject[] smallRocks;
	public GameObject coin;
	public GameObject redCoin;
	public EnemyProperties rock_02;
	private bool isDead = false;
	private float upspeed = 0.2f;
	private bool boundryTrigger;
	public CharacterManager charMan;
	public string kind = "Rock";
	public GameObject CoinParent;
	float rare = 0.2f;
	public GameObject rockParticle;
	
	// Use this for initialization
	void Start () {
		rock_02 = new EnemyProperties (1, 1, 1, "Rock", 0.4f);
		StartCoroutine(SecurityDestruction());
		// Rocks starting right of the origin have their horizontal speed negated, and rocks above
		// it have their vertical speed negated, so each moves the opposite way to rocks on the
		// other side of the centre.
		if(transform.position.x > 0){
			rock_02.speed = - rock_02.speed;
		}
		if(transform.position.y > 0){
			upspeed = - upspeed;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// isDead keeps the sound, the mission count and Death from running more than once for the
		// same rock.
		if(rock_02.hits < 1 && !isDead){
			SoundManager.PlaySFX("rock2");
			charMan.Missions(null, 0,0,1,0,null);
			Death();
			isDead = true;
		}
		
		// Position moves by speed per second on each axis, but the spin adds a fixed 0.9 degrees
		// per frame, so the rotation rate follows the frame rate.
		transform.position = new Vector2(transform.position.x + rock_02.speed * Time.deltaTime, transform.position.y + upspeed*Time.deltaTime);
		transform.Rotate(Vector3.forward, 0.9f);
		
	}
	
	/// <summary>
	/// Each tag is tested on its own. Bob, mega, pierce, shield and meteor-shower contacts zero the
	/// count outright, the other tags subtract from it, and Update acts on the result next frame.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Bullet"){ // normal
			rock_02.hits --;
			Destroy(other.gameObject);
		}
		
		if (other.tag == "Bob"){
			rock_02.hits = 0;
		}
		
		if(other.tag == "MegaBullet" || other.tag == "SmallMegaBullet"){
			rock_02.hits = 0;
		}
		
		if(other.tag == "pierceBullet"){
			rock_02.hits = 0;
		}
		
		if(other.tag == "Missle"){
			
			var temp = other.gameObject.GetComponent<MissleScript>();
			rock_02.hits -= temp.missle.damage;
			temp.Explosion(other.gameObject.transform);
			Destroy(other.gameObject);
		}
		
		if(other.tag == "missleExplosion"){
			var temp = other.gameObject.GetComponent<Misslegun>();
			rock_02.hits -= temp.missleExp.damage;
		}
		
		if(other.tag == "fireBlaster") {
			rock_02.hits -= 1;
			// While charMan.isSpecial is set, fire and freeze shots survive the hit and can carry
			// on.
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}
		
		if(other.tag == "freeze" ) {
			rock_02.hits -= 1;
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}
		
		if(other.tag == "Shield"){
			rock_02.hits = 0;
		}
		
		// Boundary contacts only remove the rock once SecurityDestruction has set boundryTrigger,
		// so crossing a boundary during the first five seconds is ignored.
		if((other.tag == "UpBoundry" && boundryTrigger) ||(other.tag == "SideBoundry" && boundryTrigger) ){
			Destroy(gameObject);
		}
		
		if(other.tag == "mineExplosion"){
			rock_02.hits --;
		}
		
		if(other.tag == "Bomb") {
			rock_02.hits -= 4;
		}
		
		if(other.tag == "MeteorShower"){
			rock_02.hits = 0;
		}
		
	}
	
	IEnumerator SecurityDestruction(){
		yield return new WaitForSeconds (5);
		boundryTrigger = true;
	}
	
	public int GetHits(){
		return rock_02.hits;
	}
	
	void Death() {
		// The bound is re-rolled on every check, and Random.Range(2,4) gives 2 or 3. So two
		// fragments always spawn, and a third spawns about half the time.
		for(int i = 0; i <Random.Range(2,4); i++){
			GameObject bonus = Instantiate(smallRocks[Random.Range(0, smallRocks.Length)], 
			                               new Vector2(transform.position.x + Random.Range(-0.3f, 0.3f), transform.position.y + Random.Range(-0.3f, 0.3f)), Quaternion.identity)as GameObject;
			bonus.SetActive(true);
		}
		
		if(kind == "Money"){
			float randomRare = Random.Range(0f, 1f);
			// With rare at 0.2, a roll in [0, 1] of 0.2 or less (about one time in five) gives a
			// red coin instead of a normal one.
			if(randomRare <= rare){
				GameObject rCoin = Instantiate(redCoin, gameObject.transform.position, Quaternion.identity) as GameObject;
				rCoin.SetActive(true);
				rCoin.transform.parent = CoinParent.transform;
			}else{
				GameObject coins = Instantiate(coin, gameObject.transform.position, Quaternion.identity) as GameObject;
				coins.SetActive(true);
				coins.transform.parent = CoinParent.transform;
			}
		}
		charMan.bob.combo ++;
		
		if(!charMan.isCombo){
			charMan.bob.score += rock_02.points;
			DBManager.IncrementPlayerData("score", rock_02.points);
		}else if(charMan.isCombo){
			charMan.bob.score += rock_02.points*2;
			DBManager.IncrementPlayerData("score", rock_02.points*2);
		}
		
		GameObject rParticle = Instantiate(rockParticle, transform.position, Quaternion.identity) as GameObject;
		rParticle.SetActive(true);
		Destroy(gameObject);
	}
	
	#region Recorder
	int lifeTime;
	bool inReverse;
	bool Reversed;
	List<Vector2> lifePos = new List<Vector2>();
	
	IEnumerator StopReverse(){
		yield return new WaitForSeconds(4.0f);
		Reversed = false;
		StopCoroutine("Reverse");
	}
	
	bool isAlive = true;
	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}
	
	/// <summary>
	/// Moves the object back through the recorded lifePos entries every 0.05 seconds, starting at
	/// index lifeTime and counting down.
	/// </summary>
	IEnumerator Reverse(){
		for(int i = 0; i < lifePos.Count; i++){
			yield return new WaitForSeconds(0.05f);
			gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}
	bool trigger = false;
	#endregion
	
	/// <summary>
	/// Zeroing hits a second after a meteor event sends the rock through Update's normal death
	/// path, so fragments and score still apply.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1);
		rock_02.hits = 0;
	}
	
	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}
	
	/// <summary>
	/// Handlers are added while the rock is enabled and removed in OnDisable, so disabled or
	/// destroyed rocks stop receiving the static events.
	/// </summary>
	void OnEnable(){
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}
	
	void OnDisable(){
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}
	
	void ExtraDestroy(){
		rock_02.hits = 0;
	}
	
	/// <summary>
	/// trigger is never cleared, so only the first call sets Reversed and starts the four-second
	/// StopReverse timer.
	/// </summary>
	void GoBack(){
		if(trigger){return;}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}
	
	bool isRevenge;
	void RevengeFX(){
		isRevenge = true;
	}
}
