/*
 * Swaps the confirm button's sprite between its pressed and normal names while it is held. On
 * release it also plays the MoveMainMenu and MoveMapMenu tweens backwards.
 */
using UnityEngine;
using Holoville.HOTween;

public class CheckBox : MonoBehaviour {

    public UISprite checkUp;
	public GameObject check_button;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(check_button).onPress += Press;
	}

    void Press(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            checkUp.spriteName = "confirm_btn(pressed)";
        }
        else if (!isPressed)
        {
            checkUp.spriteName = "confirm_btn";
            // Both tweens are addressed by id, so every tween registered under these ids plays in
            // reverse.
            HOTween.PlayBackwards("MoveMainMenu");
            HOTween.PlayBackwards("MoveMapMenu");
        }
    }
}
