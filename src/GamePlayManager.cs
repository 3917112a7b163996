/*
 * Sets the galaxy background from the saved Level index, which is 0 when nothing is saved, and
 * ChangeBackground swaps the sprite and saves the new index.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour {

	public SpriteRenderer galaxySpriteManager;
	public Sprite[] galaxyTexture;
	
	void Start(){
		galaxySpriteManager.sprite = galaxyTexture[InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Level, false)];
		
	}
	
	public void ChangeBackground(int galaxyID){
		galaxySpriteManager.sprite = galaxyTexture[galaxyID];
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Level,galaxyID,false);
	}
}
