/*
 * Runs the perk purchase window. PerkButtons register through RandomPerks and report toggles
 * through SelectPerk and DiselectPerk. These keep one paid choice per category and a running total
 * in value. CoinsVisual and ButtonChanger then show the remaining balance and which of the buy,
 * no-funds or done buttons is live. OnGreenBuy charges the total, activates each chosen perk on
 * the character manager and counts the coin label down with CountTo, after which Update plays the
 * PerkUp tween. FreePerk grants a random category that has not yet been granted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;
using Holoville.HOTween;
using System.Globalization;

public class PerkBuy : MonoBehaviour {
    
    /// <summary>
    /// Indexed by a perk button's id. SelectPerk uses tmpPerk_0N to return the previously chosen
    /// button in a category to its off sprite.
    /// </summary>
    public UISprite[] spriteCollection;
    /// <summary>
    /// Filled in Start from perkButtonCollection, so it must be at least as long as that array.
    /// </summary>
    public string[] offSpriteNames;
    public PerkButton[] perkButtonCollection;
    public Collider coll;
    public GameObject PerkParent;
    public UISprite BuyButtonSprite;
    public GameObject UiSplit;
    public UILabel PerkCoins;
    public GameObject MoveJoystick;
    public GameObject ShootJoystick;
    public GameObject moveBG;
    public GameObject shootBG;
    public GameObject GreenBuy;
    public GameObject RedBuy;
    public GameObject DoneBuy;

    /// <summary>
    /// Type of the paid choice in each category. Null means nothing is being paid for in that slot.
    /// </summary>
    string type_01;
    string type_02;
    string type_03;
    /// <summary>
    /// Sum in coins of the prices currently selected.
    /// </summary>
    int value = 0;
    private PerkButton.PerkCategory _perkCat;

    string perk_01_On;
    string perk_02_On;
    string perk_03_On;

    /// <summary>
    /// Button id of the current paid choice per category, used as an index into spriteCollection
    /// and offSpriteNames.
    /// </summary>
    int tmpPerk_01;
    int tmpPerk_02;
    int tmpPerk_03;
    public GameObject FreePerk_01;
    public GameObject FreePerk_02;
    public GameObject FreePerk_03;
    int perk_01_bought = -1;
    int perk_02_bought = -1;
    int perk_03_bought = -1;

    /// <summary>
    /// Set to the category's index once FreePerk has granted that category; -1 means it has not
    /// been granted yet.
    /// </summary>
    int rand_01 = -1;
    int rand_02 = -1;
    int rand_03 = -1;
    /// <summary>
    /// Price of the current paid choice per category, taken off the total again when the choice is
    /// replaced or removed.
    /// </summary>
    int value_01 = 0;
    int value_02 = 0;
    int value_03 = 0;
    /// <summary>
    /// Perk type activated when FreePerk picks the category, filled by RandomPerks.
    /// </summary>
    public string freeType_01;
    public string freeType_02;
    public string freeType_03;
    /// <summary>
    /// Button registered for each category, used by FreePerk to switch its sprite.
    /// </summary>
    PerkButton perkButton_01;
    PerkButton perkButton_02;
    PerkButton perkButton_03;

    /// <summary>
    /// en-US format so the N0 coin text uses comma thousands separators, e.g. 12345 shows as
    /// 12,345.
    /// </summary>
    System.Globalization.NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;

    /// <summary>
    /// Balance after the last purchase. Update compares it with tmpCoins to tell when the
    /// count-down has finished.
    /// </summary>
    int tmpBalance;
    /// <summary>
    /// Coins currently shown on the label. The value is read from the store on start and after any
    /// store purchase, and stepped by CountTo.
    /// </summary>
    int tmpCoins;
    bool isDone;

    int rndPick = -2;

    /// <summary>
    /// Length in seconds of the CountTo coin animation.
    /// </summary>
    public float duration = 0.5f;
    public CharacterManager charMan;
    void Start()
    {
        SoundManager.PlaySFX("perkwindowopen");

        // Caches the balance so that later selections can show what would remain.
        tmpCoins = DBManager.GetFunds("coins");
        PerkCoins.text = tmpCoins.ToString("N0",nfi);
        
        for(int i = 0;i < perkButtonCollection.Length;i++){
            offSpriteNames[i] = perkButtonCollection[i].offName;
        }

        UIEventListener.Get(GreenBuy).onPress += OnGreenBuy;
        UIEventListener.Get(RedBuy).onPress += OnRedBuy;
        UIEventListener.Get(DoneBuy).onPress += OnDoneBuy;
	}
     void Update() {
       
         // After a purchase, plays PerkUp once CountTo has brought the shown coins to the new
         // balance.
         if (isDone && tmpCoins == tmpBalance)
         {
             HOTween.Play("PerkUp");
         }
    }

    /// <summary>
    /// Records which button and type stand for each free-perk category: shield goes to slot 1,
    /// magnet and doubleCoin to slot 2, and meteor and snoop to slot 3. A later registration in the
    /// same slot replaces an earlier one, and unknown types are ignored.
    /// </summary>
    public void RandomPerks(string type,PerkButton perkButton) {
        switch(type){
            case "shield":
                freeType_01 = type;
                perkButton_01 = perkButton;
                break;
            case "magnet":
                freeType_02 = type;
                perkButton_02 = perkButton;
                break;
            case "doubleCoin":
                freeType_02 = type;
                perkButton_02 = perkButton;
                break;
            case "meteor":
                freeType_03 = type;
                perkButton_03 = perkButton;
                break;
            case "snoop":
                freeType_03 = type;
                perkButton_03 = perkButton;
                break;
        }
    }

    /// <summary>
    /// Replaces the paid choice in the given category. If a choice already exists, its price comes
    /// off the total and its button goes back to the off sprite. The new id, type and price are
    /// then stored, and the price is added. Example: picking a 100 perk and then a 250 perk in the
    /// same category leaves value at 250, not 350.
    /// </summary>
    public void SelectPerk(int Value, string Type, PerkButton.PerkCategory _perkCategory, int id) {

        if (_perkCategory == PerkButton.PerkCategory.Perk01)
        {
            if (type_01 != null) { value -= value_01; spriteCollection[tmpPerk_01].spriteName = offSpriteNames[tmpPerk_01]; }
            tmpPerk_01 = id;
            type_01 = Type;
            value_01 = Value;
        }
        else if (_perkCategory == PerkButton.PerkCategory.Perk02) {
            if (type_02 != null) { value -= value_02; spriteCollection[tmpPerk_02].spriteName = offSpriteNames[tmpPerk_02]; }
            tmpPerk_02 = id;
            type_02 = Type;
            value_02 = Value;
        }
        else if (_perkCategory == PerkButton.PerkCategory.Perk03)
        {
            if (type_03 != null) { value -= value_03; spriteCollection[tmpPerk_03].spriteName = offSpriteNames[tmpPerk_03]; }
            tmpPerk_03 = id;
            type_03 = Type;
            value_03 = Value;
        }
        value += Value;
        CoinsVisual(value);
        ButtonChanger(value);
    }

    public void DiselectPerk(int Value , PerkButton.PerkCategory _perkCategory) {

        // A slot with no paid selection (a free perk's button turned off) has no cost to take.
        if (_perkCategory == PerkButton.PerkCategory.Perk01)
        {
            if (type_01 == null) return;
            type_01 = null;
        }
        else if (_perkCategory == PerkButton.PerkCategory.Perk02)
        {
            if (type_02 == null) return;
            type_02 = null;
        }
        else if (_perkCategory == PerkButton.PerkCategory.Perk03)
        {
            if (type_03 == null) return;
            type_03 = null;
        }

        // Takes off the price passed in, e.g. a total of 350 minus 100 leaves 250.
        value -= Value;
        CoinsVisual(value);
        ButtonChanger(value);
    }


    /// <summary>
    /// Shows what would remain after paying _value, in green for zero or more and in red below
    /// zero. For example, 500 coins with 650 selected shows -150 in red.
    /// </summary>
    private void CoinsVisual(int _value)
    {
        int balance = tmpCoins - _value;
        if (balance >= 0)
        {
            PerkCoins.color = Color.green;
            PerkCoins.text = balance.ToString("N0",nfi);
        }
        else if (balance < 0)
        {
            PerkCoins.color = Color.red;
            PerkCoins.text = balance.ToString("N0", nfi);
        }
    }

    /// <summary>
    /// Shows Done when no category has a paid choice, and resets the label to the full balance in
    /// white. Otherwise it shows Green when the stored funds cover curValue and Red when they do
    /// not. The check reads the store, not tmpCoins.
    /// </summary>
    void ButtonChanger(int curValue) {

        int playerCoins = DBManager.GetFunds("coins");
        
        
        if (type_01 == null && type_02 == null && type_03 == null)
        {
            PerkCoins.text = tmpCoins.ToString("N0",nfi);
            PerkCoins.color = Color.white;
            DoneBuy.SetActive(true);
            GreenBuy.SetActive(false);
            RedBuy.SetActive(false);
        }
        else if(type_01 != null || type_02 != null || type_03 != null){
            if (playerCoins >= curValue)
            {
                GreenBuy.SetActive(true);
                RedBuy.SetActive(false);
                DoneBuy.SetActive(false);
            }
            else if (playerCoins < curValue){
                GreenBuy.SetActive(false);
                RedBuy.SetActive(true);
                DoneBuy.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Registered through onPress, so it runs on both press and release. Only the release buys, and
    /// only when the total fits the stored balance. It writes the new balance to the store and to
    /// the game-over coin count, clears the total, activates each category's paid type, then sets
    /// isDone and counts the label down.
    /// </summary>
    void OnGreenBuy(GameObject go,bool pressed = false) {
        tmpBalance = DBManager.GetFunds("coins");
        if (!pressed && value <= tmpBalance)
        {
            
            tmpBalance -= value;
            DBManager.SetFunds("coins", tmpBalance);
            charMan.gameOver.TotalCoins = tmpBalance;
            value = 0;

            if (type_01 != null)
            {
                charMan.PerkItemActivate(type_01);
            }
            if (type_02 != null)
            {
                charMan.PerkItemActivate(type_02);
            }
            if (type_03 != null)
            {
                charMan.PerkItemActivate(type_03);
            }
            isDone = true;
           StartCoroutine("CountTo", tmpBalance);
        }
    }

    /// <summary>
    /// Draws a category from 0 to 2 and calls itself again whenever the drawn category has already
    /// been granted. When it finds a new category, it marks that category in rand_0N.
    /// </summary>
    public void FreePerk() {
        rndPick = GetRandom();
        if (rndPick == 0 && rndPick != rand_01)
        {   
            rand_01 = 0;
            
        }
        else if (rndPick == 1 && rndPick != rand_02)
        {
            rand_02 = 1;
        }
        else if (rndPick == 2 && rndPick != rand_03)
        {
            rand_03 = 2;
        }

        else {
            FreePerk();
            return;
        }

        // Removes the chosen category's paid choice from the total, if there is one, shows its
        // button on and activates the free type. Paid choices in the other categories that have
        // not been granted are also removed, and their buttons are shown off.
        switch(rndPick){
            case 0:
                FreePerk_01.SetActive(true);
                if (!string.IsNullOrEmpty(type_01))
                {
                    DiselectPerk(value_01, PerkButton.PerkCategory.Perk01);
                    perkButton_01.uiSprite.spriteName = perkButton_01.offName;
                }
                perkButton_01.uiSprite.spriteName = perkButton_01.onName;
                
                charMan.PerkItemActivate(freeType_01);

                if (rand_02 != 1 && !string.IsNullOrEmpty(type_02))
                {
                    
                    DiselectPerk(value_02, PerkButton.PerkCategory.Perk02);
                    perkButton_02.uiSprite.spriteName = perkButton_02.offName;
                    
                }
                
                if (rand_03 != 2 && !string.IsNullOrEmpty(type_03))
                {
                    DiselectPerk(value_03, PerkButton.PerkCategory.Perk03);
                    perkButton_03.uiSprite.spriteName = perkButton_03.offName;
                }

                
                break;
            case 1:
                FreePerk_02.SetActive(true);
                if (!string.IsNullOrEmpty(type_02))
                {

                    DiselectPerk(value_02, PerkButton.PerkCategory.Perk02);
                    perkButton_02.uiSprite.spriteName = perkButton_02.offName;

                }
                perkButton_02.uiSprite.spriteName = perkButton_02.onName;
                charMan.PerkItemActivate(freeType_02);

                if (rand_01 != 0 && !string.IsNullOrEmpty(type_01))
                {
                    DiselectPerk(value_01, PerkButton.PerkCategory.Perk01);
                    perkButton_01.uiSprite.spriteName = perkButton_01.offName;
                    
                }
                if (rand_03 != 2 && !string.IsNullOrEmpty(type_03))
                {
                    DiselectPerk(value_03, PerkButton.PerkCategory.Perk03);
                    perkButton_03.uiSprite.spriteName = perkButton_03.offName;
                }
                
                
                break;
            case 2:
                FreePerk_03.SetActive(true);
                if (!string.IsNullOrEmpty(type_03))
                {

                    DiselectPerk(value_03, PerkButton.PerkCategory.Perk03);
                    perkButton_03.uiSprite.spriteName = perkButton_03.offName;

                }
                perkButton_03.uiSprite.spriteName = perkButton_03.onName;
                    
                charMan.PerkItemActivate(freeType_03);

                if (rand_01 != 0 && !string.IsNullOrEmpty(type_01))
                {
                    DiselectPerk(value_01, PerkButton.PerkCategory.Perk01);
                    perkButton_01.uiSprite.spriteName = perkButton_01.offName;
                    
                }
                if (rand_02 != 1 && !string.IsNullOrEmpty(type_02))
                {
                    DiselectPerk(value_02, PerkButton.PerkCategory.Perk02);
                    perkButton_02.uiSprite.spriteName = perkButton_02.offName;
                }
                

                
                break;
        }

        // Once all three categories have been granted, the window plays PerkUp.
        if (rand_01 == 0 && rand_02 == 1 && rand_03 == 2) {
            HOTween.Play("PerkUp");
        }
        
    }

    /// <summary>
    /// Unity's integer Range excludes the maximum, so this returns 0, 1 or 2.
    /// </summary>
    int GetRandom() {
        return UnityEngine.Random.Range(0, 3);
    }

    /// <summary>
    /// Bound through onPress, so it plays PerkUp on both press and release.
    /// </summary>
    void OnDoneBuy(GameObject go, bool pressed = false) {
        HOTween.Play("PerkUp");
    }
    void OnRedBuy(GameObject go, bool pressed = false) {
        
        print("No FUnds");
    }

    /// <summary>
    /// Steps the shown coins linearly from tmpCoins to target over duration seconds, one frame at a
    /// time. Afterwards it sets the exact target, because the loop stops before progress reaches 1.
    /// Example: going from 1000 to 400 over 0.5 s shows about 700 at 0.25 s.
    /// </summary>
    IEnumerator CountTo(int target) {
        int start = tmpCoins;
        for (float timer = 0; timer < duration; timer += Time.deltaTime) {
            float progress = timer / duration;
            tmpCoins = (int)Mathf.Lerp(start, target, progress);
            PerkCoins.text = tmpCoins.ToString("N0", nfi) + string.Empty;
            yield return null;
        }
        tmpCoins = target;
        PerkCoins.text = tmpCoins.ToString("N0", nfi) + string.Empty;
    }

    /// <summary>
    /// Restores the joysticks and their backgrounds, then hides the split UI and the perk window.
    /// </summary>
    void Close() {
        MoveJoystick.SetActive(true);
        ShootJoystick.SetActive(true);
        moveBG.SetActive(true);
        shootBG.SetActive(true);
        UiSplit.SetActive(false);
        PerkParent.SetActive(false);
    }

    /// <summary>
    /// Subscribes only while enabled. OnDisable removes the same handlers.
    /// </summary>
    void OnEnable() {
        LukeTalk.checkFunds += FundsCheck;
        IAPManager.purchaseSucceededEvent += UpdateValue;
    }

    void OnDisable() {
        LukeTalk.checkFunds -= FundsCheck;
        IAPManager.purchaseSucceededEvent -= UpdateValue;
        // These reset values are never read.
        perk_01_bought = -1;
        perk_02_bought = -1;
        perk_03_bought = -1;
    }

    /// <summary>
    /// Rereads the balance after any store purchase, so the next selection's remaining-coins text
    /// reflects it.
    /// </summary>
    void UpdateValue(string id) {
        tmpCoins = DBManager.GetFunds("coins");
    }

    /// <summary>
    /// Animates the label to the given funds, passes them to the game-over screen and shows the
    /// Done button.
    /// </summary>
    void FundsCheck(int funds) {
        StartCoroutine("CountTo", funds);
        charMan.gameOver.TotalCoins = funds;
        DoneBuy.SetActive(true);
    }
    
	
}
