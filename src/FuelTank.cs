/*
 * Fuel pickup: it registers as the camera manager's Fuel until disabled, drifts steadily or homes
 * on a live magnetised character, and after time seconds blinks for 2 more seconds, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class FuelTank : MonoBehaviour {

	public CameraManager camManager;
	public CharacterManager charMan;
	public Animator anim;

	public float time;
	private float speed = 0.7f;
	private float upspeed = 0.3f;

	void Start () {
		StartCoroutine(StayTime(time));
		camManager.Fuel = gameObject;
		if(transform.position.x > 0){
			speed = -speed;
		}
		if(transform.position.y > 0){
			upspeed = -upspeed;
		}
		time -= 2;
	}

	void Update () {
		if(charMan.isMagnet == true && charMan.dead == false){
			// MoveTowards caps each step at 2 * deltaTime, so homing runs at 2 units per second
			// without overshooting the character.
			transform.position = Vector2.MoveTowards(transform.position, charMan.gameObject.transform.position, 2 * Time.deltaTime);
		}
		else{
			transform.position = new Vector2(transform.position.x + (speed * Time.deltaTime), transform.position.y + (upspeed * Time.deltaTime));
		}
	}
	
	IEnumerator StayTime(float stayTime){
		yield return new WaitForSeconds(stayTime);
		anim.SetBool("blink", true);
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}

	void OnDisable(){
		camManager.Fuel = null;
	}
}
