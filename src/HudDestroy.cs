/*
 * Destroys its own object 1.5 seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class HudDestroy : MonoBehaviour {

	void Start(){
		StartCoroutine(HudClose());
	}

	IEnumerator HudClose(){
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}
}
