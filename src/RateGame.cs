/*
 * Handles a rating prompt. No adds 1 to the rateNo player value and hides the prompt. Yes adds 3,
 * opens the store listing and hides the prompt.
 */
using UnityEngine;
using SIS;

public class RateGame : MonoBehaviour {

	public GameObject Yes_button;
	public GameObject No_button;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(Yes_button).onClick += PressYes;
        UIEventListener.Get(No_button).onClick += PressNo;
	}
	
    void PressNo(GameObject go) {
        DBManager.IncrementPlayerData("rateNo",1);
        gameObject.SetActive(false);
    }
    void PressYes(GameObject go) {
        DBManager.IncrementPlayerData("rateNo",3);

        Application.OpenURL("market://details?id=com.lordedex.bobsadventure");
        gameObject.SetActive(false);
    }
}
