/*
 * Shows a pressed sprite on the shop back button while it is held. On release it restores the
 * normal sprite and plays the main-menu and shop-menu move tweens backwards, undoing ShopButton's
 * forward play.
 */
using UnityEngine;
using Holoville.HOTween;

public class ShopBackBtn : MonoBehaviour {

    public UISprite shopBack;
    public GameObject shop_backButton;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(shop_backButton).onPress += Press;
	}

    void Press(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            shopBack.spriteName = "Back_btn(pressed)";
        }
        else if (!isPressed)
        {
            shopBack.spriteName = "Back_btn";

            HOTween.PlayBackwards("MoveMainMenu");
            HOTween.PlayBackwards("MoveShopMenu");
        }
    }
}
