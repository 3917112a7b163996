using UnityEngine;
using SIS;
using SimpleJSON;
// Manages the unlockables for the galaxies

public class GalaxySelection : MonoBehaviour {

	public GalaxyManager galaxyManager;
	public int id; // 0 = tutorial, 1 = mushroom, 2 = prime, 3 = frozen

	public GameObject SpriteCover;
	public BoxCollider coll;
	public UILabel Lable;

	private string unknown = "Unknown_area";



	/// <summary>
	/// A galaxy stays covered and unclickable until its player-data value is at least 1: "tutorial"
	/// for galaxy 0, then the kill counter of the boss whose death leads there ("zerganoid" to 1,
	/// "jelly" to 2, "omega" to 3); a missing value reads as 0 and so stays locked.
	/// </summary>
	private void Start() {
		JSONNode tutorialNode = DBManager.GetPlayerData("tutorial");
		JSONNode zerganoidNode = DBManager.GetPlayerData("zerganoid");
		JSONNode jellyNode = DBManager.GetPlayerData("jelly");
		JSONNode omegaNode = DBManager.GetPlayerData("omega");
		// Only the node matching this id is checked, and an id outside 0 to 3 leaves the button
		// open.
		if(id == 0){
			if(tutorialNode.AsInt < 1){
				SpriteCover.SetActive(true);
				Lable.gameObject.SetActive(false);
				// With the collider off, OnPress never fires, so a locked galaxy cannot be
				// selected.
				coll.enabled = false;
			}
		} else if(id == 1){
			if(zerganoidNode.AsInt < 1){
				SpriteCover.SetActive(true);
				Lable.gameObject.SetActive(false);
				coll.enabled = false;
			}

		}else if(id == 2){
			if(jellyNode.AsInt < 1){
				SpriteCover.SetActive(true);
				Lable.gameObject.SetActive(false);
				coll.enabled = false;
			}
		}else if(id == 3){
			if(omegaNode.AsInt < 1){
				SpriteCover.SetActive(true);
				Lable.gameObject.SetActive(false);
				coll.enabled = false;
			}
		}
	}
	// Press a button
	private void OnPress(bool isSelected){
		// Selection happens on press down, not on release.
		if(isSelected){
			galaxyManager.GalaxySelect(id);
		}
	}
}
