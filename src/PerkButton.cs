/*
 * Represents one toggle in the perk picker. On start it registers itself with PerkBuy under its
 * type. On release it flips its sprite between onName and offName and asks PerkBuy to add its
 * price to the selected total or take it off.
 */
using UnityEngine;

public class PerkButton : MonoBehaviour {

    public enum PerkCategory {
        Perk01,Perk02,Perk03
    }

    public int id;
    public int price;
    public string type;
    public PerkCategory perkCategory;
    public string offName;
    public string onName;
    public UISprite uiSprite;
    public PerkBuy perkBuy ;
   
    
	// Use this for initialization
	void Start () {
        perkBuy.RandomPerks(type,this);
    }
    /// <summary>
    /// Acts on release only. A sprite name that matches neither name leaves the button unchanged.
    /// </summary>
    void OnPress(bool isPressed) {
        if (!isPressed) {
            if (uiSprite.spriteName == onName) {
                uiSprite.spriteName = offName;
                perkBuy.DiselectPerk(price, perkCategory);
            }
            else if (uiSprite.spriteName == offName) {
                uiSprite.spriteName = onName;
                perkBuy.SelectPerk(price, type, perkCategory, id);
            }
            
        }
    }
}
