using UnityEngine;
using SIS;
using SimpleJSON;


/// <summary>
/// 
/// 핵심!! 
/// 갤럭시 ID 선택
/// </summary>
public class GalaxyManager : MonoBehaviour {
	/// <summary>
	/// The background sprite is indexed by galaxy id, so bgCollection must line up with ids 0 to 4.
	/// </summary>
	public UISprite backGround;										
	public SpriteRenderer newBackground;
	public Sprite[] bgCollection;
	public string[] bgSpriteNames;		// Not Needed 

	/// <summary>
	/// selectedGalaxy, selected, unSelected and galaxyButtons are walked with one index, so each
	/// needs at least galaxyButtons.Length entries.
	/// </summary>
	public UILabel[] selectedGalaxy;
	// Currently Selected
	public string[] selected;
	// Currently UnSelected
	public string[] unSelected;
	public UISprite[] galaxyButtons;

	public Color colorSelection;
	public Color colorUnselected;

	public MenuEnemyUI menuEnemyUI;


	/// <summary>
	/// On a first run (tutorial value 0) id 4 is used, which stores level 0 without marking any
	/// button selected or changing the menu enemy.
	/// </summary>
	private void Awake(){

		JSONNode tutorialNode = DBManager.GetPlayerData("tutorial");
		// First time
		var newPlayer = tutorialNode.AsInt;

		if(newPlayer == 0){
			// Id 4 also picks bgCollection[4], so that array needs five entries while the button
			// arrays need only four.
			GalaxySelect(4);
		} else {
			// Get the PLayers Level
			var level = InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Level);
			// Set It
			GalaxySelect(level);
		}


	}

	// All Btn

	/// <summary>
	/// 
	///  0 = Outer Marb
	///  1 = Mushroom
	///  2 = Prime 
	///  3 = Frozen
	///  4 = First time (saves level 0)
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void GalaxySelect(int id){

		// Set The Bg
		newBackground.sprite = bgCollection[id]; 

		// Simple and Easy
		for (int i = 0; i < galaxyButtons.Length; i++) {
			// Set all Selection Buttons to unselected
			galaxyButtons[i].spriteName = unSelected[i];
			// Set the text to unselected
			selectedGalaxy[i].color = colorUnselected;
			// Save It
			InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Level, id);
		}

		// Ids 0 to 3 each highlight their own button and text after every button was reset above,
		// so only one galaxy ever shows as selected.
		if (id == 0) {
			// Level 0

			// Set the Selected button
			galaxyButtons [id].spriteName = selected [id];
			// Set the text to selected
			selectedGalaxy [id].color = colorSelection;
			// Save It
			InventorySaveLoad.Saving (InventorySaveLoad.Inventory.Level, id);

			// Evaluate
			menuEnemyUI.ChangeEnemy (id);

		} else if (id == 1) {
			// Level 1

			// Set state selected
			galaxyButtons [id].spriteName = selected [id];
			// Any id above 4 still resets every button and saves that id as the level, but
			// highlights nothing.
			selectedGalaxy [id].color = colorSelection;
			// Save It
			InventorySaveLoad.Saving (InventorySaveLoad.Inventory.Level, id);
			// Evaluate
			menuEnemyUI.ChangeEnemy (id);

		} else if (id == 2) {
			// Level 2
			// Set state selected
			galaxyButtons [id].spriteName = selected [id];
			selectedGalaxy [id].color = colorSelection;
			// Save It
			InventorySaveLoad.Saving (InventorySaveLoad.Inventory.Level, id);
			// Evaluate
			menuEnemyUI.ChangeEnemy (id);
		} else if (id == 3) {
			// Level 3
			// Set state selected
			galaxyButtons [id].spriteName = selected [id];
			selectedGalaxy [id].color = colorSelection;
			// Save It
			InventorySaveLoad.Saving (InventorySaveLoad.Inventory.Level, id);
			// Evaluate
			menuEnemyUI.ChangeEnemy (id);
		} else if (id == 4) {
			// Save It
			InventorySaveLoad.Saving (InventorySaveLoad.Inventory.Level, 0);
		}
	}


}
