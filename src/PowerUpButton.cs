/*
 * On release of a press, sets the three tab sprites to fixed names and shows this tab's swipe and
 * item objects while hiding the other two pairs.
 */
using UnityEngine;

public class PowerUpButton : MonoBehaviour {

	public GameObject thisSwipe;
	public GameObject otherSwipe;
	public GameObject otherSwipe_02;

	public GameObject thisItem;
	public GameObject otherItem;
	public GameObject otherItem_02;

	public UISprite powerupButton;
	public UISprite weaponButton;
	public UISprite suitButton;

	private string power =  "SuitsActive";
	private string weapon = "upgradesNOTActive";
	private string suit =   "PowerUpNOTActive";



	void OnPress( bool isPressed)
	{
		// Acts on release, not press-down, so the switch follows a completed tap.
		if (!isPressed) 
		{
			powerupButton.spriteName = power;
			weaponButton.spriteName = weapon;
			suitButton.spriteName = suit;
			thisSwipe.SetActive(true);
			otherSwipe.SetActive(false);
			otherSwipe_02.SetActive(false);
			thisItem.SetActive(true);
			otherItem.SetActive(false);
			otherItem_02.SetActive(false);
		}
	}
}
