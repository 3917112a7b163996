using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmallRocks : MonoBehaviour {
    private List<Vector2> lifePos = new List<Vector2>();
    private bool isAlive = true;
    public GameObject coin;
	public GameObject redCoin;
	public EnemyProperties rock_03;
    private bool isDead;
    private bool boundryTrigger = false;
	public CharacterManager charMan;
    private int lifeTime;
    private bool inReverse = false;
	private bool Reversed = false;
	private bool isRevenge = false;
	private bool trigger = false;
    float upspeed = 0.2f;

	public GameObject CoinParent;

	public string kind = "Rock"; //type of rock
	float rare = 0.16f; //chance of getting the red one
	
	void Start (){
		//stats of the object
		rock_03 = new EnemyProperties (1, 1, 1, "Rock", 0.45f); 
		StartCoroutine (SecurityDestruction ()); //boundBox security to destroy when not touch again with other object

        //make the rock go right/left
        if (transform.position.x > 0)
        {
            // Rocks spawned to the right of x = 0 move left, and rocks spawned to the left move
            // right. The vertical direction works the same way with y.
            rock_03.speed = -rock_03.speed;
        }

        //make the rock go up/down
        if (transform.position.y > 0)
        {
            upspeed = -upspeed;
        }
    }
    
    void Update() {
		//when hits equal to 0 object destroy
		if (rock_03.hits < 1  && !isDead) {
			SoundManager.PlaySFX ("rock3");
			charMan.Missions(null, 0, 0, 1, 0, null); //mission destroy
			Death();
			isDead = true;
		}

		//constant movement of the object
		transform.position = new Vector2 (transform.position.x + rock_03.speed * Time.deltaTime, transform.position.y + upspeed * Time.deltaTime);
		// Spins 1.2 degrees per frame, so the spin speed depends on the frame rate.
		transform.Rotate(Vector3.forward, 1.2f);
	}

	//collision
	void OnTriggerEnter2D (Collider2D other) {
		//when bullet in screen
		if(other.tag == "Bullet") {
			rock_03.hits--;

			Destroy(other.gameObject); //destroy the bullet object
		}

		//bob
		else if(other.tag == "Bob") {
			rock_03.hits = 0;
		}
			
		//when mega bullet or small mega bullet are present
		else if(other.tag == "MegaBullet" || other.tag == "SmallMegaBullet") {
			rock_03.hits = 0;
		}

		//when pierce bullet touch enemy
		else if(other.tag == "pierceBullet") {
			rock_03.hits = 0;
		}

		//hit missle
		else if(other.tag == "Missle") {			
			MissleScript missleDamage = other.gameObject.GetComponent<MissleScript>();	//missle object
			rock_03.hits  -= missleDamage.missle.damage; //getting missle damage

			missleDamage.Explosion(other.gameObject.transform); //call explosion mehtod from missle

			Destroy (other.gameObject); 
		}

		//hit the missle explosion
		else if(other.tag == "missleExplosion") {
			
			Misslegun missleExpDammage = other.gameObject.GetComponent<Misslegun>();
			rock_03.hits  -= missleExpDammage.missleExp.damage;
		}

		//when object is on screen, fireball
		else if(other.tag == "fireBlaster")	{
			
			rock_03.hits -= 1; //hit	
						
			if(!charMan.isSpecial){
				Destroy(other.gameObject); //destroy when isSpecial is false			
			}
		}

		//hit by the ice
		else if(other.tag == "freeze"){
			
			rock_03.hits -= 1; //hit	
						
			if(!charMan.isSpecial){
				Destroy(other.gameObject); //destroy only if isSpecial is false			
			}
		}
		
		//bob shield
		else if(other.tag == "Shield"){
			rock_03.hits = 0; //destroy the enemy		
		}

		else if(other.tag == "mineExplosion"){
			rock_03.hits--;
		}

        else if(other.tag == "UpBoundry" && boundryTrigger || other.tag == "SideBoundry" && boundryTrigger){
            Destroy(gameObject);
        }

		else if(other.tag == "Bomb"){
			rock_03.hits -= 4;
		}

		else if(other.tag == "MeteorShower"){
			rock_03.hits = 0;
		}
    }

    IEnumerator SecurityDestruction() {
        yield return new WaitForSeconds(5);
        boundryTrigger = true;
    }

	public int GetHits (){
		return rock_03.hits; //getting the hits
	}

	void Death (){ //destroy the enemy
		//type money coins
		if (kind == "Money") {
			// About 16% of Money rocks drop a red coin. For example, a roll of 0.1 gives red and
			// 0.5 gives a normal coin.
			float ind = Random.Range(0f,1f);
			//red coin
			if(ind <= rare){
				GameObject tmpCoin01 = Instantiate (redCoin, gameObject.transform.position, Quaternion.identity) as GameObject;
				tmpCoin01.SetActive (true);
				tmpCoin01.transform.parent = CoinParent.transform;
			}
			//normal coin
			else {
				GameObject tmpCoin02 = Instantiate (coin, gameObject.transform.position, Quaternion.identity) as GameObject;
				tmpCoin02.SetActive (true);
				tmpCoin02.transform.parent = CoinParent.transform;
			}
		}
		
		// Rocks add 1 to combo, where aliens add 10.
		charMan.bob.combo++;

		//score on bob
		if(!charMan.isCombo){
			charMan.bob.score += rock_03.points; 
			SIS.DBManager.IncrementPlayerData("score",rock_03.points);
		}
		else if(charMan.isCombo){
			charMan.bob.score += rock_03.points * 2;
			SIS.DBManager.IncrementPlayerData("score",rock_03.points * 2);
		}

		Destroy (gameObject); 
	}
    
    IEnumerator StopReverse() {
        yield return new WaitForSeconds(4);
        Reversed = false;
        StopCoroutine("Reverse");
    }

    IEnumerator RecorderCounter() {
        yield return new WaitForSeconds(0.1f);
        isAlive = true;
    }

    IEnumerator Reverse() {
        for (int i = 0; i < lifePos.Count; i++) {
            yield return new WaitForSeconds(0.05f);
            transform.position = lifePos[lifeTime];
            lifeTime--;
        }
    }

	/// <summary>
	/// Unlike the alien, a rock always dies through the scored path once the meteor delay ends.
	/// </summary>
	IEnumerator MeteorDest(){
		yield return new WaitForSeconds(1f);

		rock_03.hits = 0;
	}

	void StartMeteor() {
		StartCoroutine("MeteorDest");
	}

	void OnEnable() {
		CharacterManager.onExtraLifeGet+=ExtraDestroy;
		MeteorButton.onMeteor+=StartMeteor;
	}

	void OnDisable() {
		CharacterManager.onExtraLifeGet-=ExtraDestroy;
		MeteorButton.onMeteor-=StartMeteor;
	}

	void ExtraDestroy(){
		rock_03.hits = 0;
	}

	void GoBack() {
        if (trigger) {
            return;
        } else {
            trigger = true;
            StartCoroutine(StopReverse());
            Reversed = true;
            return;
        }
    }

	void RevengeFX() {
        isRevenge = true;
    }
}
