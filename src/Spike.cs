/*
 * Moves a spike along its local up axis at a set speed and destroys it, with the hit sound, when
 * it touches any listed weapon tag. Ordinary and ally bullets are destroyed along with it, and
 * freeze and fire projectiles only outside the special mode; piercing, mega, missile and explosion
 * hits leave the other object alone. It also disappears on an extra life event and one second
 * after a meteor event, through handlers added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Spike : MonoBehaviour {	
	public float speed ;
	public CharacterManager charMan;
	
	private int lifeTime; // counter for the object age (start at 0)
	private bool inReverse; // is recorder inReverse
	private List<Vector2> lifePos = new List<Vector2>();
	private bool Reversed = false; // isReversed bool to find out if the recorder is reversed
	private bool isRevenge = false;
	private bool isAlive = true;
	private bool trigger = false;
 
	void Update () {	
		// Speed is in units per second, so a negative value moves the spike backward along its
		// local up axis.
		transform.Translate (Vector2.up * speed * Time.deltaTime);		
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Bullet"){
			SoundManager.PlaySFX ("Enemie_hit");
			Object.Destroy(other.gameObject);
			Object.Destroy(this.gameObject);
			}else if(other.tag == "pierceBullet"){
			SoundManager.PlaySFX ("Enemie_hit");
			Object.Destroy(this.gameObject);
			}else if(other.tag == "AlliBullet"){
			SoundManager.PlaySFX ("Enemie_hit");
			Object.Destroy(other.gameObject);
			Object.Destroy(this.gameObject);
			}else if(other.tag == "MegaBullet"){
			SoundManager.PlaySFX ("Enemie_hit");
			Object.Destroy(this.gameObject);
			}else if(other.tag == "Bob"){
			if(charMan.bob.shield > 0){
				}
			}else if(other.tag == "Missle"){
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
			}else if(other.tag == "Bomb"){
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
			}else if(other.tag == "MeteorShower"){
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
			}else if(other.tag == "missleExplosion"){
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
		}else if(other.tag == "fireBlaster"){
			if(!charMan.isSpecial){
				Object.Destroy(other.gameObject);
			}
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
		}else if(other.tag == "freeze"){

			if(!charMan.isSpecial){
				Object.Destroy(other.gameObject);
			}
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
		}else if(other.tag == "mineExplosion"){
			SoundManager.PlaySFX ("Enemie_hit");
			Destroy(this.gameObject);
			
		}
	}
	/// <summary>
	/// After 4 seconds, clears the reversed state and stops Reverse by name.
	/// </summary>
	IEnumerator StopReverse(){
		yield return new WaitForSeconds (4f);
		Reversed = false;
		StopCoroutine ("Reverse");
	}
	
	IEnumerator RecorderCounter(){
		yield return new WaitForSeconds(0.1f);
		isAlive = true;	
	}
	/// <summary>
	/// Steps back through recorded positions every 0.05 seconds, one per stored entry, moving
	/// lifeTime down each time.
	/// </summary>
	IEnumerator Reverse(){
		for(int i = 0 ;i < lifePos.Count;i++){
			yield return new WaitForSeconds(0.05f);
			this.gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}
	IEnumerator MeteorDest () {
		yield return new WaitForSeconds(1f);
		Destroy(this.gameObject);
	}

	void StartMeteor () {
		StartCoroutine ("MeteorDest");
	}

	void OnEnable () {
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}

	void OnDisable () {
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	void ExtraDestroy(){
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Runs once per instance because of the trigger flag, then starts the 4-second timer that ends
	/// the reversed state.
	/// </summary>
	void GoBack(){
		if(trigger == true){
			return;
		}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;	
	}

	void RevengeFX () {
		isRevenge = true;
	}
	
}
