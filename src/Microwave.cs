/*
 * Microwave pickup: it registers as the camera's Microwave, drifts at a constant velocity, and
 * after time seconds blinks for 2 seconds, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Microwave : MonoBehaviour {

	public CameraManager cam;
	public float time;
	public Animator anim;
	
	private float speed = 0.4f;
	private float upspeed = 0.5f;
	
	// Use this for initialization
	void Start () {
		cam.Microwave = gameObject;
		StartCoroutine(StayTime(time));
		// The signs flip by start side, e.g. spawned at (2, -1) it moves at (-0.4, 0.5) per
		// second, toward the origin.
		if(transform.position.x > 0){
			speed = -speed;
		}
		if(transform.position.y > 0){
			upspeed = -upspeed;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector2(transform.position.x + (speed * Time.deltaTime), transform.position.y + (upspeed * Time.deltaTime));
	}
	
	IEnumerator StayTime(float stayTime){
		yield return new WaitForSeconds(stayTime);
		anim.SetBool("blink", true);
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
	
}
