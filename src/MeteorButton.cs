/*
 * Fills the meteor button as the player's meteorKills counter rises, full at 50 kills, and fires
 * the meteor when released while full. Firing spawns an active copy of the meteor particle,
 * flashes white for 0.1 seconds, plays a sound, raises onMeteor and empties the button.
 */
using UnityEngine;
using System.Collections;

public class MeteorButton : MonoBehaviour {

	public delegate void OnMeteor();
	public static event OnMeteor onMeteor;

	public CharacterManager charMan;
	public UISprite uiSprite;
	public UISprite frontSprite;
	public string[] frontSpriteName;
	public ParticleSystem meteorParticle;
	public GameObject MeteorCollider;
	bool kill;
	float orPosition;
	


	public GameObject WhiteFlash;

	void Start(){
		orPosition = MeteorCollider.transform.position.y;
	}

	float time = -5f;
	bool isBlinking = true;

	void Update () {
	

		// The fill follows the counter only while below 1, so once full it stays full until fired;
		// for example 25 kills give 25 / 50 = 0.5.
		if(uiSprite.fillAmount < 1){
			uiSprite.fillAmount = charMan.bob.meteorKills / 50f;
			uiSprite.spriteName = "meteor_filling";
		}

		if(uiSprite.fillAmount == 1){
			uiSprite.spriteName = "meteor_btn";
		}
		

		// While kill is set, for the particle's duration, the counter is forced to 0 each frame,
		// so kills during the meteor do not refill the button.
		if(kill){
			charMan.bob.meteorKills = 0;
		}
	}



	void OnPress(bool isPressed)
	{
		if (!isPressed && uiSprite.fillAmount == 1) {
			kill = true;
			StartCoroutine(ColliderStop(meteorParticle.duration));
			GameObject newMP = Instantiate(meteorParticle.gameObject, meteorParticle.gameObject.transform.position, meteorParticle.transform.rotation) as GameObject;
			newMP.SetActive(true);
			charMan.bob.meteorKills = 0;
			uiSprite.fillAmount = 0;
			isBlinking = true;
			WhiteFlash.SetActive(true);
			SoundManager.PlaySFX("meteor_snoop");
			StartCoroutine("FlashDisable");
			if (onMeteor != null) onMeteor();
		}
	}

	IEnumerator FlashDisable(){
		yield return new WaitForSeconds(0.1f);
		WhiteFlash.SetActive(false);
		
	}

	IEnumerator ColliderStop(float time){
		yield return new WaitForSeconds(time);
		kill = false;
	}

}
