/*
 * On a leaderboard click, opens the leaderboard only when fb_button is hidden; while fb_button is
 * still shown, the error panel opens instead.
 */
using UnityEngine;

public class LeaderboardCheck : MonoBehaviour {

	public GameObject Leader_button; 

	public GameObject LeaderboardUI;
	public GameObject Leaderboard_error;
	private bool isConnected;
	public GameObject fb_button;


	void Start () {
		// Leaderboard check
		UIEventListener.Get(Leader_button).onClick += Press;
	}

	private void Press(GameObject go){
		if(!fb_button.activeSelf){
			//FB LDB
			LeaderboardUI.SetActive(true);
		} else {
			Leaderboard_error.SetActive(true);
		}
	}
}
