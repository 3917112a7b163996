/*
 * Spins and grows this object for 1.77 seconds, then enables touch input and, based on the saved
 * "tutorial" value, either shows the tutorial with the joysticks hidden or enables the character
 * manager.
 */
using UnityEngine;
using System.Collections;
using SIS;

public class BobStart : MonoBehaviour
{
	public CharacterManager charMan;
	public GameObject[] Tutorial;
	public LukeTalkMission lukeMissionTut;
	public GameObject MoveJoy;
	public GameObject ShootJoy;
	public GameObject RightJoyBG;
	public GameObject LeftJoyBG;
	public GameObject EasyTouch;

	private bool isStart = true;
	void Start ()
	{
		StartCoroutine (Stop ());
	}

	void Update ()
	{
		if (isStart) {
			// Scale moves toward (1,1) at 1.4 per second, so from zero it arrives in about 0.71 s,
			// well before the coroutine stops the animation.
			transform.localScale = Vector2.MoveTowards (transform.localScale, new Vector2 (1, 1), 1.4f * Time.deltaTime); 
			transform.Rotate (Vector3.forward * 200 * Time.deltaTime);
		}
	}

	IEnumerator Stop ()
	{
		yield return new WaitForSeconds (1.77f);
		isStart = false;
		EasyTouch.SetActive(true);
		TutManage ();	
	}

	void TutManage ()
	{
		var tutorial =  DBManager.GetPlayerData("tutorial");
		var value = tutorial.AsInt;
		// Values below 2 take the tutorial path; every other value enables the character manager.
		if (value < 2){
			for(int i =0; i<Tutorial.Length; i++){
				Tutorial[i].SetActive(true);
			}
			lukeMissionTut.enabled=true;
			MoveJoy.SetActive(false);
			ShootJoy.SetActive(false);
			RightJoyBG.SetActive(false);
			LeftJoyBG.SetActive(false);
		}else if(value >= 2){
			charMan.enabled=true;
		}
	}
}
