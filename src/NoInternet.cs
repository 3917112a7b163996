/*
 * Wires the two buttons of a no-connection popup to the character manager. Retry calls
 * GameOverDude. OK calls NoInternetOk and then hides the popup.
 */
using UnityEngine;
using SIS;

public class NoInternet : MonoBehaviour {
    public CharacterManager charMan;
    public GameObject Retry;
    public GameObject Ok;
   
	void Start () {
        UIEventListener.Get(Retry).onClick += ReSend;
        UIEventListener.Get(Ok).onClick += NoSend;
	}

    void ReSend(GameObject go) {
        charMan.GameOverDude();
    }
    void NoSend(GameObject go) {
        charMan.NoInternetOk();
        gameObject.SetActive(false);
    }
	
}
