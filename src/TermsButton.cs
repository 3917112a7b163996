/*
 * Wires a sign-in window. The terms button opens URL in the browser, OK hides the Sign window, and
 * Log in raises the static onLogIn event.
 */
using UnityEngine;
using SIS;
using Holoville.HOTween;
using SimpleJSON;

public class TermsButton : MonoBehaviour {

	public GameObject termsButton;
    public GameObject okButton;
    public GameObject Log_in;
    public GameObject Sign;
    string URL = "http://game.example/championship.html";

    public delegate void OnLogIn();
    public static event OnLogIn onLogIn;


    void Start() {
        UIEventListener.Get(termsButton).onClick += GotoWeb;
        UIEventListener.Get(okButton).onClick += CloseWin;
        UIEventListener.Get(Log_in).onClick += SignIn;
    }

    void SignIn(GameObject go) {
        // The null check keeps a click with no subscribers from throwing.
        if (onLogIn != null) onLogIn();
    }
    void GotoWeb(GameObject go) {
        Application.OpenURL(URL);
    }

    void CloseWin(GameObject go) {
        Sign.SetActive(false);
    }


}
