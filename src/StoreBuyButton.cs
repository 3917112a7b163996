/*
 * Drives one shared Buy/Equip/Equipped panel for the item last chosen through
 * ItemSelection.onPurchaseItem. PurchaseItem moves the panel's click handlers and a "_1" sprite
 * suffix from the old item to the new one, CategorySwitch drops the current item, and Update
 * copies the item's own button states onto the panel every frame.
 */
using UnityEngine;

public class StoreBuyButton : MonoBehaviour {

	public GameObject BuyButton;
	UISprite BuyButtonSprite;
	public GameObject EquipButton;
	public GameObject EquippedButton;

	string productId;
	public SIS.IAPItem tmpIapItem;
	public UIToggle tmpToggle;

	public UILabel Description;

	// Use this for initialization
	void Start () {
		BuyButton.SetActive (false);

	}

	void OnEnable()
	{
		ItemSelection.onPurchaseItem+=PurchaseItem;
	}

	void OnDisable()
	{
		ItemSelection.onPurchaseItem-=PurchaseItem;
	}

	void PurchaseItem(string id,SIS.IAPItem iapItem){

		if(tmpIapItem!=null)
		{
			// Strips the "_1" suffix added below, so the deselected icon returns to its plain
			// name, e.g. "gun_1" back to "gun".
			tmpIapItem.icon.spriteName = tmpIapItem.icon.spriteName.Replace("_1",string.Empty);
			
			// Handlers must be removed before tmpIapItem is replaced, or the old item would still
			// purchase or select on click.
			UIEventListener.Get(BuyButton).onClick-=tmpIapItem.Purchase;
			if(tmpIapItem.selButton)
				UIEventListener.Get(EquipButton).onClick-=tmpIapItem.Select;
		}
		
		tmpIapItem = iapItem;
		tmpToggle = null;
		productId = null;
		
		productId = id;

		// The Contains check keeps repeated selection of the same item from appending "_1" twice.
		if(!tmpIapItem.icon.spriteName.Contains("_1"))
		{
			tmpIapItem.icon.spriteName = tmpIapItem.icon.spriteName+"_1";
		}
		BuyButton.SetActive(tmpIapItem.buyButton.activeSelf);
		
		
		UIEventListener.Get(BuyButton).onClick+=tmpIapItem.Purchase;
		if(tmpIapItem.selButton){
			UIEventListener.Get(EquipButton).onClick+=tmpIapItem.Select;
		}
	}
	
	void ListenerSetUp(GameObject go){

	}

	public void CategorySwitch()
	{
		if(tmpIapItem!=null)
		{
			tmpIapItem.icon.spriteName = tmpIapItem.icon.spriteName.Replace("_1",string.Empty);
			
			UIEventListener.Get(BuyButton).onClick-=tmpIapItem.Purchase;
			if(tmpIapItem.selButton){
				UIEventListener.Get(EquipButton).onClick-=tmpIapItem.Select;
			}

			Description.text = string.Empty;
			// With tmpIapItem null, Update hides all three panel buttons.
			tmpIapItem = null;
		}
		
	}
	// Update is called once per frame
	void Update () {
	

		
		if (tmpIapItem != null) {

			if(tmpIapItem.hideOnUnlock!=null)
			{
				// An active hideOnUnlock object hides the whole panel; otherwise the panel follows
				// buyButton and, when both selected and selButton exist, shows either Equipped or
				// Equip.
				if(tmpIapItem.hideOnUnlock.activeSelf)
				{
					BuyButton.SetActive(false);
					EquipButton.SetActive(false);
					EquippedButton.SetActive(false);
				}
				else{
					BuyButton.SetActive (tmpIapItem.buyButton.activeSelf);
					if ((tmpIapItem.selected != null)&&(tmpIapItem.selButton!=null)) {
						if (tmpIapItem.selected.activeSelf) {
							EquippedButton.SetActive (tmpIapItem.selected.activeSelf);
							EquipButton.SetActive (false);
						}
						else {
							EquippedButton.SetActive(tmpIapItem.selected.activeSelf);
							EquipButton.SetActive(tmpIapItem.selButton.activeSelf);
						}
					} 
				}
			}
			else
			{

				
				BuyButton.SetActive (tmpIapItem.buyButton.activeSelf);
				if ((tmpIapItem.selected != null)&&(tmpIapItem.selButton!=null)) {
					if (tmpIapItem.selected.activeSelf) {
						EquippedButton.SetActive (tmpIapItem.selected.activeSelf);
						EquipButton.SetActive (false);
					}
					else {
						EquippedButton.SetActive(tmpIapItem.selected.activeSelf);
						EquipButton.SetActive(tmpIapItem.selButton.activeSelf);
					}
				} 
			}
		} else {
			BuyButton.SetActive (false);
			EquippedButton.SetActive (false);
			EquipButton.SetActive (false);
		}
	}
}
