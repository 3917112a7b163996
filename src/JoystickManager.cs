/*
 * Once the moving joystick becomes active, it applies the saved joystick choice and then disables
 * itself, so the save is read only once. A value of 0 gives fixed, visible joysticks with the on
 * backgrounds, and 1 gives dynamic, hidden joysticks with the touchpad backgrounds.
 */
using UnityEngine;

public class JoystickManager : MonoBehaviour {
	public EasyJoystick movingJoy;
	public EasyJoystick rotationJoy;
	public UISprite LeftJoy;
	public UISprite RightJoy;
		private string leftJoyOn = "controll_BG(left)";
		private string rightJoyOn = "controll_BG(right)";
		private string leftJoyOff = "toutchpad(left)";
		private string rightJoyOff = "toutchpad(right)";
	
	void Update () {
		if(movingJoy.gameObject.activeSelf){
			int selectedJoy = InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Joystick,false);
			if(selectedJoy == 0){
				movingJoy.DynamicJoystick = false;
					rotationJoy.DynamicJoystick = false;
						movingJoy.showTouch = true;
							rotationJoy.showTouch = true;
								LeftJoy.spriteName = leftJoyOn;
									RightJoy.spriteName = rightJoyOn;
			}
			else if(selectedJoy == 1){
				movingJoy.DynamicJoystick = true;
					rotationJoy.DynamicJoystick = true;
						movingJoy.showTouch = false;
							rotationJoy.showTouch = false;
								LeftJoy.spriteName = leftJoyOff;
									RightJoy.spriteName = rightJoyOff;
			}
			// Any other saved value changes nothing but still ends the checks.
			enabled = false;
		}
	}
}
