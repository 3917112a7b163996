/*
 * Listens for NGUI presses; a release reaches an empty branch, so nothing happens.
 */
using UnityEngine;
using SIS;
using SimpleJSON;

public class PurchaseButton : MonoBehaviour {

	public UISprite purchaseBtn;
	public UILabel totalCoins;

	private int price;
	private string BuyProxy = string.Empty;
	
	void OnPress(bool isPressed)
	{
		if(!isPressed){
		
		}
	
	}
}
