/*
 * Wires the options buttons: credits and rules open their panels, and the joystick button toggles
 * the saved Joystick setting between 0 and 1, showing Sticky(on) for 0 and Sticky(OFF) otherwise.
 */
using UnityEngine;
using SIS;

public class OptionPanel : MonoBehaviour {

	public GameObject Joystick_option;
	public GameObject Credit_option;
	public GameObject Rules_option;
	public GameObject CreditPanel;
	public GameObject RulesPanel;

	private int joystick_activation;
	private UISprite mSprite;
	
	void Start () {
		UIEventListener.Get(Joystick_option).onClick += Joystick;
		UIEventListener.Get(Credit_option).onClick += Credits;
		UIEventListener.Get(Rules_option).onClick += Rules;
		joystick_activation = InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Joystick);
		mSprite = Joystick_option.GetComponent<UISprite>();
		// Any saved value other than 0 shows the off sprite.
		if(joystick_activation == 0){
			mSprite.spriteName = "Sticky(on)";
		}else {
			mSprite.spriteName = "Sticky(OFF)";
		}
	}	


	/// <summary>
	/// The cached value and the sprite change together with the save, so the button stays in step
	/// without reloading; a value other than 0 or 1 matches neither branch and the click does
	/// nothing.
	/// </summary>
	private void Joystick(GameObject go){
		if(joystick_activation == 0){
			InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Joystick, 1);
			joystick_activation = 1;
			mSprite.spriteName = "Sticky(OFF)";
		}else if(joystick_activation == 1){
			InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Joystick, 0);
			joystick_activation = 0;
			mSprite.spriteName = "Sticky(on)";
		}
	}

	private void Credits(GameObject go){
		CreditPanel.SetActive(true);
	}

	private void Rules(GameObject go){
		RulesPanel.SetActive(true);
	}
}
