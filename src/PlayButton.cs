/*
 * On a click, adds 1 to the rateUs player counter and loads the scene at build index 3.
 */
using UnityEngine;
using SIS;

public class PlayButton : MonoBehaviour {
	
	public GameObject button;
	private bool didShow = true;

	public delegate void AndroidAdShow(bool counter);
	public static event AndroidAdShow androidAdShow;

	void Start(){
		UIEventListener.Get(button).onClick += Press;
	}
	
	private void Press(GameObject go)
	{
		DBManager.IncrementPlayerData("rateUs", 1);
		Application.LoadLevel(3);
	}

}
