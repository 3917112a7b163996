/*
 * Shows a flashing warning while both a "Bob" collider and a qualifying "Enemy" collider are
 * inside this trigger. The trigger callbacks set the flags, and FixedUpdate acts on them only
 * while check is true. The coroutine resets check after a full sprite pass, so the warning replays
 * or stops only between passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarningSIgn : MonoBehaviour {

	public UISprite warningSprite;
	public GameObject warningGO;
	public string[] warningName;
	private bool enemy=false;
	private bool bob=false; 
	private GameObject tmpenemy;
	private bool check =true;
	public void StartWarning()
	{
		StartCoroutine("WarningAnim");
		warningGO.SetActive (true);
	}
	public void StopWarning()
	{
		StopCoroutine ("WarningAnim");
			warningGO.SetActive(false);
	}

	void FixedUpdate()
	{
		// An enemy destroyed without an exit event reads as null here, which clears the flag.
		if (tmpenemy == null)
						enemy = false;
				if (check) {
						if (enemy && bob) {
								StartWarning ();
								check = false;
						}
						else if (!enemy || !bob) {
								StopWarning ();
								check = true;
						}
				}
	}
	IEnumerator WarningAnim()
	{
		int i=0;
		while (i < warningName.Length)
		{
			// Each name waits 0.1 s first, so four names hold check false for 0.4 s.
			yield return new WaitForSeconds(.1f);
			warningSprite.spriteName = warningName[i];
			i++;
		}
		check = true;
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Enemy") {
			// Only enemies outside x -2.5..2.5 or y -0.6..2.6 count: x 3 does, but x 0 with y 1
			// does not.
			if (other.gameObject.transform.position.x < -2.5f || other.gameObject.transform.position.x > 2.5f || other.gameObject.transform.position.y < -0.6f || other.gameObject.transform.position.y > 2.6f)
				{
					tmpenemy = other.gameObject;
						enemy = true;
				}
				} else if (other.tag == "Bob") {
			bob =true;
				}

	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Enemy" && other.gameObject == tmpenemy) {
						tmpenemy = null;
						enemy = false;
				} else if (other.tag == "Bob") {
			bob =false;
				}
	}
}
