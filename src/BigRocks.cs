/*
 * A drifting rock that breaks into 2 or 3 smaller rocks when its single hit point is gone, paying
 * score and bumping the combo. In Start it picks its direction from the spawn side of the world
 * origin; Update then moves and spins it each frame. Boundary colliders can only destroy it after
 * 5 seconds, so a rock spawned past the screen edge is not removed at once. Rocks of kind "Money"
 * also drop a coin, red at 25% odds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using SIS;
public class BigRocks : MonoBehaviour {

	public GameObject[] midRocks;
	public GameObject rockParticle;
	public GameObject CoinParent;
	public GameObject coin;
	public GameObject redCoin;
	public EnemyProperties rock_01;
	bool isDead = false;
	bool boundryTrigger = false;
	public CharacterManager charMan;
	float upspeed = 0.2f;

	public string kind = "Rock";
	float rare = 0.25f;

	IList<Vector2>lifePos = new List<Vector2>();

	int lifeTime;
	bool inReverse;
	bool Reversed;
	bool isRevenge;
	bool isAlive = true;
	bool trigger;

	// Use this for initialization
	void Start () {
		// 1 hit, 1 point, speed 0.3 units per second horizontally.
		rock_01 = new EnemyProperties(1,1,1,"Rock",0.3f);
		StartCoroutine(SecurityDestruction());

		ParticleSystem headRock = rockParticle.GetComponent<ParticleSystem>();
		// Puts the break particles on the rock's own sorting layer so they draw at the same depth.
		headRock.GetComponent<Renderer>().sortingLayerName = gameObject.GetComponent<Renderer>().sortingLayerName;
	
		// Rocks spawned right of x = 0 move left and those above y = 0 move down; a rock at (3,
		// -2) moves by (-0.3, +0.2) per second.
		if(this.transform.position.x > 0){
			rock_01.speed = -rock_01.speed;
		}

		if(this.transform.position.y > 0){
			upspeed = -upspeed;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// isDead keeps the sound, mission credit and Death from running more than once.
		if(rock_01.hits < 1 && !isDead){
			SoundManager.PlaySFX("rock1");
			charMan.Missions(null,0,0,1,0,null);
			Death();
			isDead = true;
		}
		
			this.transform.position = new Vector2(transform.position.x+ rock_01.speed * Time.deltaTime, transform.position.y + upspeed * Time.deltaTime);			
			this.transform.Rotate(Vector3.forward, 0.7f);

	}

	void OnTriggerEnter2D(Collider2D other){
		// Plain bullets take one hit; most heavier hits, the player and the shield break the rock
		// at once.
		if(other.tag == "Bullet"){
			rock_01.hits--;
			Destroy(other.gameObject);
		}else if(other.tag == "Bob"){
			rock_01.hits = 0;					
		}else if(other.tag == "MegaBullet" || other.tag == "SmallMegaBullet"){
			rock_01.hits = 0;
		}else if(other.tag == "pierceBullet"){
			rock_01.hits = 0;

		}else if(other.tag == "Missle"){
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
				rock_01.hits -= missle.missle.damage;
	
				missle.Explosion(other.gameObject.transform);
				Destroy(other.gameObject);
		}else if(other.tag == "missleExplosion"){
			Misslegun misle = other.gameObject.GetComponent<Misslegun>();
				rock_01.hits -= misle.missleExp.damage;
		}else if(other.tag == "fireBlaster"){
			rock_01.hits -= 1;
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "freeze"){
			rock_01.hits -= 1;
			if(!charMan.isSpecial){
				Destroy(other.gameObject);
			}
		}else if(other.tag == "Shield"){
			rock_01.hits = 0;
		}else if(other.tag == "mineExplosion"){
			rock_01.hits -= 1;
		}else if(other.tag == "UpBoundry" && boundryTrigger || other.tag == "SideBoundry" && boundryTrigger){
			Destroy(this.gameObject);
		}else if(other.tag == "Bomb"){
			rock_01.hits -= 4;
		}
		else if(other.tag == "MeteorShower"){
			rock_01.hits = 0;
		}
	}

	IEnumerator SecurityDestruction(){
		yield return new WaitForSeconds(5f);
		boundryTrigger = true;
	}

	public int GetHits(){
		return rock_01.hits;
	}

	void Death(){
		// The int overload excludes 4, so 2 or 3 pieces, each offset up to 0.3 units on each axis.
		int times = UnityEngine.Random.Range(2,4);
		for(int i = 0; i < times; i++){
			GameObject tmpRock = (Instantiate(midRocks[UnityEngine.Random.Range(0,midRocks.Length)],new Vector2(transform.position.x + UnityEngine.Random.Range(-0.3f,0.3f),transform.position.y + UnityEngine.Random.Range(-0.3f,0.3f)),Quaternion.identity) as GameObject);
			tmpRock.SetActive(true);
		}
		if(kind == "Money"){
			float chance = UnityEngine.Random.Range(0f,1f);

			// With rare at 0.25, roughly a quarter of Money rocks drop a red coin, the rest a
			// normal one.
			if(chance <= rare){
				GameObject tmpCoin = (Instantiate(redCoin,gameObject.transform.position,Quaternion.identity) as GameObject);
				tmpCoin.SetActive(true);
				tmpCoin.transform.parent = CoinParent.transform;
			}else{
				GameObject tmpCoin2 = (Instantiate(coin,gameObject.transform.position,Quaternion.identity) as GameObject);
				tmpCoin2.SetActive(true);
				tmpCoin2.transform.parent = CoinParent.transform;
			}
		}

		// Unlike the alien, a rock adds 1 combo even during combo and pays 1 point, or 2 in combo.
		charMan.bob.combo++;
		if(!charMan.isCombo){
			charMan.bob.score += rock_01.points;
			DBManager.IncrementPlayerData("score",rock_01.points);
		}else if(charMan.isCombo){
			charMan.bob.score += (rock_01.points * 2);
			DBManager.IncrementPlayerData("score",rock_01.points * 2);
		}

		GameObject tmpParticle = (Instantiate(rockParticle,transform.position,Quaternion.identity) as GameObject);
		tmpParticle.SetActive(true);
		Destroy(this.gameObject);
	}

	IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4f);
		Reversed = false;
		StopCoroutine("Reverse");
	}

	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}

	IEnumerator Reverse(){
		int y = 0;
		while(y < lifePos.Count){
			yield return new WaitForSeconds(0.05f);
			this.gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
			y++;
		}
	}

	/// <summary>
	/// Unlike the alien, the rock is broken after a meteor whether or not it is on screen.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1f);
		rock_01.hits = 0;
	}

	void StartMeteor(){
		StartCoroutine("MeteorDest");
	}

	void OnEnable(){
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}

	void OnDisable(){
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	void ExtraDestroy(){
		rock_01.hits = 0;
	}

	void GoBack(){
		if(trigger)return;
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}

	void RevengeFX(){
		isRevenge = true;
	}
}
