/*
 * On click, plays the main-menu and shop-menu move tweens forward to bring in the shop, and plays
 * the store-open sound.
 */
using UnityEngine;
using Holoville.HOTween;

public class ShopButton : MonoBehaviour {

    public GameObject Shop_button;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(Shop_button).onClick += Press;
	}

    void Press(GameObject go) {

        HOTween.PlayForward("MoveMainMenu");
        HOTween.PlayForward("MoveShopMenu");

        SoundManager.PlaySFX("storeopens");
    }
}
