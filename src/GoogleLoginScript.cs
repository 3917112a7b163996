/*
 * Hides its own object once Play Games sign-in is known, either already at start or when the
 * authentication-succeeded event fires; the button starts authentication.
 */
using UnityEngine;

public class GoogleLoginScript : MonoBehaviour {

	public GameObject GP_button;

	void Start(){

		if(PlayGameServices.isSignedIn()){
			gameObject.SetActive(false);
		}
		UIEventListener.Get(GP_button).onClick += Press;
	}

	private void Press(GameObject go)
	{
		PlayGameServices.authenticate();
	}


	void OnEnable(){
		GPGManager.authenticationSucceededEvent += HandleauthenticationSucceededEvent;
	}

	/// <summary>
	/// Unsubscribing here keeps the static event from calling back into a disabled object.
	/// </summary>
	void OnDisable(){
		GPGManager.authenticationSucceededEvent -= HandleauthenticationSucceededEvent;
	}

	void HandleauthenticationSucceededEvent (string obj)
	{
		gameObject.SetActive(false);
	}


}
