/*
 * Clicking Play shows a loading overlay. After a two-second wait, it loads scene 2 if the stored
 * tutorial counter is zero, otherwise scene 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class LoadingScreen : MonoBehaviour {

	public GameObject PlayButton;
	public GameObject mScreen;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(PlayButton).onClick += Load;
	}
	
	void Load(GameObject go)
	{
        StartCoroutine(LoadScreen());
		mScreen.SetActive(true);
	}

	IEnumerator LoadScreen()
	{
        JSONNode tut = SIS.DBManager.GetPlayerData("tutorial");
        int tmptut = tut.AsInt;
        int Level = 0;
        // A negative tutorial value matches neither branch and leaves Level at 0.
        if (tmptut == 0)
        {
            Level = 2;
        }
        else if (tmptut >= 1)
        {
            Level = 3;
        }

        // The overlay is activated in Load right after this coroutine starts, so it stays visible
        // for the whole wait.
        yield return new WaitForSeconds(2f);
        
        Application.LoadLevel(Level);
    }

	void Done () {
		mScreen.SetActive(false);
	}
}
