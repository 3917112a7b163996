/*
 * Turns NGUI presses into static events: a release raises onDesc with the description and, when an
 * item id is set, onPurchaseItem; a press enables the sprite last touched by a trigger.
 */
using UnityEngine;
using SIS;

public class ItemSelection : MonoBehaviour {


	public string tmpDesc;
	public string ItemId;
	public IAPItem tmpIAP;

	bool selected;
	UISprite curSprite;

	public delegate void Description(string desc);
	public static event Description onDesc;
	void OnPress(bool isPressed){
	
		if (isPressed) {
			if(curSprite != null)
				curSprite.enabled = true;
		}

		if (!isPressed) {
			if(tmpDesc != null)
				onDesc(tmpDesc);
			if (!string.IsNullOrEmpty (ItemId)) {
				onPurchaseItem (ItemId, tmpIAP);
			}
		}
	}

	#region ITEM SELECTION
	public delegate void PurchaseItem (string id, IAPItem apItem);
	public static event PurchaseItem onPurchaseItem;

	public void NewDesc(string tmpNewDesc){
		onDesc(tmpNewDesc);
	}
	#endregion
	/// <summary>
	/// Remembers the sprite of whatever collider entered, so the next press can enable it.
	/// </summary>
	void OnTriggerEnter(Collider coll){
		curSprite = coll.gameObject.GetComponent<UISprite>();
	}

}
