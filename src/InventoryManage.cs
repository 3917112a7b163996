/*
 * On start it shows the saved best score with comma grouping. When a shop instance exists, a
 * nonzero stored amount for each listed item becomes that item's first virtual price and label,
 * and the item is marked nonConsumableVirtual.
 */
using UnityEngine;
using SIS;
using System.Globalization;

public class InventoryManage : MonoBehaviour {
	private InventoryManage instance;
	private string[] itemId = {"speedup", "infinite", "doubleDamage", "inferno", "explosion", "ally", "combo", "homing", "slowmotion", "minesTime"};
	private NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;

	public UILabel HighScore;
	public UILabel Coins;
	
	void Start(){
		Load();
		LoadValue();
	}
	
	void LoadValue(){
		for(int i= 0; i < itemId.Length; i ++){
			IAPItem iap = null;
			IAPObject obj = null;
			
			if(ShopManager.GetInstance())
            	iap = ShopManager.GetIAPItem(itemId[i]);
			
			if(iap != null){
				obj = IAPManager.GetIAPObject(itemId[i]);
				var json = DBManager.GetPlayerData(itemId[i]);
				int amount = json.AsInt;
				// A zero amount keeps the shop's configured price and type.
				if(amount != 0){
					obj.virtualPrice[0].amount = amount;
		            iap.price[0].text = amount.ToString();
		            iap.type = IAPType.nonConsumableVirtual;
				}
			}
		}
	}
	
	void Load(){
		HighScore.text = InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Score, false).ToString("N0",nfi);
	}
}
