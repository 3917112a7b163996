/*
 * Wires a panel's two buttons: not now hides the panel, log in raises the static onLogIn event.
 */
using UnityEngine;

public class NoLeaderBoardButtons : MonoBehaviour {

	public delegate void OnLogIn();
	
	public static event OnLogIn onLogIn;

	public GameObject log_in;
	public GameObject notNow;
	public GameObject FB_button;

	/// <summary>
	/// Handlers are added once at start, so each click triggers each handler once.
	/// </summary>
	void Start () {
		UIEventListener.Get(log_in).onClick += Press;
		UIEventListener.Get(notNow).onClick += NotNow;
	}

	/// <summary>
	/// onLogIn is raised only while FB_button is visible.
	/// </summary>
	private void Press(GameObject go){
		if(FB_button.activeSelf){
			if (onLogIn != null) onLogIn();
		}
	}
	private void NotNow(GameObject go){
		gameObject.SetActive(false);
	}
}
