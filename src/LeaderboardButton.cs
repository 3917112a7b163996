/*
 * Receives NGUI presses but does nothing with them.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour {


	public GameObject LeaderboardUI;

	void OnPress(bool isPressed){
		if(isPressed){
		}
	}

}
