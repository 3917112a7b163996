/*
 * On a click, plays forward the HOTween tweens with ids MoveMainMenu and MoveMapMenu and plays the
 * Galaxyopen sound.
 */
using UnityEngine;
using Holoville.HOTween;

public class MapButton : MonoBehaviour {

	public GameObject map_button;

	void Start() {

		UIEventListener.Get(map_button).onClick += Press;
	}

	private void Press(GameObject go){
		HOTween.PlayForward("MoveMainMenu");
		HOTween.PlayForward("MoveMapMenu");
		SoundManager.PlaySFX("Galaxyopen");
	}
}
