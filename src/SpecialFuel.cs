/*
 * Special fuel pickup with the same drift, magnet homing and timed blink-and-destroy as the fuel
 * tank. It registers as the camera manager's SpecialFuel and clears that reference when disabled.
 */
using UnityEngine;
using System.Collections;

public class SpecialFuel : MonoBehaviour {

	public CameraManager camManager;
	public CharacterManager charMan;
	public Animator anim;

	public float time;
	private float speed = 0.7f;
	private float upspeed = 0.3f;

	void Start () {
		StartCoroutine(StayTime(time));
		camManager.SpecialFuel = gameObject;
		// Spawned at (3, 2), both components flip, giving (-0.7, -0.3) per second toward the lower
		// left.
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
		camManager.SpecialFuel = null;
	}
}
