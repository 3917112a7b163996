/*
 * Closes its own panel when the OK button is clicked.
 */
using UnityEngine;

public class NoAvailableVideo : MonoBehaviour {

	public GameObject OK_Button;

	void Start () {
		UIEventListener.Get(OK_Button).onClick += Close;
	
	}

	private void Close(GameObject go){
		gameObject.SetActive(false);
	}
}
