/*
 * Each click adds one to the stored rateUs counter and then loads scene index 1.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

    public GameObject button;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(button).onClick += Press;
	}

    void Press(GameObject go)
    {
        SIS.DBManager.IncrementPlayerData("rateUs", 1);
        Application.LoadLevel(1);
    }
}
