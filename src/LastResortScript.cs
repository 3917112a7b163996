/*
 * Two seconds after it starts, spawns a copy of the ultimate explosion prefab at bobPos's position
 * and then deactivates its own object.
 */
using UnityEngine;
using System.Collections;

public class LastResortScript : MonoBehaviour {

	public UIProgressBar lastresortProgress;

	private bool startCount = true;
	public Transform bobPos;

	public CharacterManager charMan;
	private bool pressCheck;

	
	public GameObject mehExplosion;
	public GameObject okExplosion;
	public GameObject boomingExplosion;
	public GameObject ultimateExplosion;


	void Start(){
		StartCoroutine(LastResortTime());
	}

	IEnumerator LastResortTime(){
		yield return new WaitForSeconds(2.0f);
		startCount = false;
		Explosion();
		gameObject.SetActive(false);
	}
	void Explosion()
	{
		Debug.Log ("Ultimate");
		GameObject newEP = Instantiate(ultimateExplosion, bobPos.position, Quaternion.identity) as GameObject;
		// Activating the copy makes it run even when the prefab is saved inactive.
		newEP.SetActive (true);
	}
	
}
