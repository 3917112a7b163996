/*
 * Drives one shop entry in an NGUI store list. Init fills the title, icon, price labels and
 * description from a product record. Start wires the buy and deselect buttons and then reformats
 * the price. Purchase sends a press to IAPManager according to the product type, and Purchased,
 * Unlock, Select and Deselect switch the entry's GameObjects when ownership or selection changes.
 * Description text comes from hard-coded switches on productId and is written both to the private
 * descr field and to the tmpDesc ItemSelection. Select uses tmpCategory, which is set through
 * StoreCategory.onCategoryCheck while the item is enabled, to find and clear the previously
 * selected entry of the same category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;
using SimpleJSON;
using System.Globalization;
using System;

namespace SIS
{
/// <summary>
/// Many inspector references are null-checked, but the productId switches dereference sold,
/// hideOnUnlock, tmpDesc, fprice[0], secretTitle and the shadow objects directly, so an entry with
/// one of those ids needs the matching fields assigned.
/// </summary>
public class IAPItem : MonoBehaviour
{
	public delegate void OnPackagePress ();
	/// <summary>
	/// Static, so one listener hears package presses from every item. It is raised without a null
	/// check from Purchase and Purchased, so a handler must be subscribed before a package id
	/// ("small", "medium" and so on) reaches either method.
	/// </summary>
	public static event OnPackagePress onPackagePress;
	/// <summary>
	/// Player-data keys scanned by OnUpgrade. Removing the "0" gives the product id it is compared
	/// with, for example "speedup0" becomes "speedup".
	/// </summary>
	private string[] itemId = new string[]{"speedup0", "infinite0", "doubleDamage0", "ally0", "explosion0", "homing0", "inferno0", "slowmotion0", "minesTime0"};
	/// <summary>
	/// A fixed en-US format makes "N0" group digits with commas whatever the device culture is, so
	/// 12500 becomes "12,500".
	/// </summary>
	private NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;

	void Start ()
	{
		// NGUI passes the pressed button GameObject to Purchase. The connection-check coroutine
		// later calls Purchase with null instead.
		UIEventListener.Get (buyButton).onClick += Purchase;
		if (selButton != null) {
			// selCheck is replaced by the toggle found on selButton whenever selButton exists.
			selCheck = selButton.GetComponent<UIToggle> ();
			// The deselect click is hooked only when both the toggle and deselButton exist.
			// optionCanBeNone lets that toggle be switched off as well as on.
			if (selCheck && deselButton) {
				UIEventListener.Get (deselButton).onClick += Deselect;
				selCheck.optionCanBeNone = true;
			}
		} 

		// Runs as a coroutine so the one-second wait in UpdatePrice does not block Start.
		StartCoroutine (UpdatePrice ());
	}

	IEnumerator UpdatePrice ()
	{
		// The delay gives Init time to write the raw price into price[0] before it is parsed here.
		yield return new WaitForSeconds (1); 
		// Only these nine upgrade ids are reformatted. Any other id keeps whatever Init wrote.
		// Example: price[0] reads "2500", so tmpPrice is 2500 and fprice[0] shows "2,500".
		switch (productId) {
		case("minesTime"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("homing"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("ally"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("explosion"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("doubleDamage"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("speedup"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("slowmotion"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("inferno"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		case("infinite"):
			tmpPrice = int.Parse (price [0].text);
			fprice [0].text = tmpPrice.ToString ("N0", nfi);
			break;
		}
	}

	/// <summary>
	/// Checks every key in itemId. When a key's stored player data serializes to a non-empty string
	/// and its stripped name equals id, upgrade is set and UpgradeSign is shown. Example: id
	/// "homing" matches a stored "homing0". Nothing here sets upgrade back to false.
	/// </summary>
	void OnUpgrade (string id)
	{
		for (int i = 0; i < itemId.Length; i++) {
			JSONNode node = DBManager.GetPlayerData (itemId [i]);
			string st = node.ToString ();
			if (!string.IsNullOrEmpty (st)) {
				string nid = itemId [i].Replace ("0", string.Empty);
				if (nid == id) {
					upgrade = true;
					if (UpgradeSign) {
						UpgradeSign.SetActive (upgrade);
					}
				}
			} 
		}
	}

	/// <summary>
	/// Marks the entry as upgraded without checking player data, then picks the text. When sold is
	/// hidden it uses the upgrade pitch, and when sold is shown it uses the "already bought" line.
	/// Both NewDesc and descr receive the chosen text.
	/// </summary>
	public void UpdateUpgrade ()
	{
		upgrade = true;
		if (UpgradeSign) {
			UpgradeSign.SetActive (upgrade);
		}
		switch (productId) {
		case("speedup"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Increases the speed up time!");
				descr = "Increases the speed up time!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("infinite"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Increases the time, making it even more infinite");
				descr = "Increases the time, making it even more infinite";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("doubleDamage"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Makes the time double awesome!");
				descr = "Makes the time double awesome!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("ally"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("The upgraded version shoots faster, i hope you like it.");
				descr = "The upgraded version shoots faster, i hope you like it.";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("explosion"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Increases the blast radius!");
				descr = "Increases the blast radius!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("homing"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("More rockets means more destruction!");
				descr = "More rockets means more destruction!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("inferno"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Let's put some extra oil in there to increase the time.");
				descr = "Let's put some extra oil in there to increase the time.";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("slowmotion"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Inncreaasesss theee sloowmootiiimmmeee!");
				descr = "Inncreaasesss theee sloowmootiiimmmeee!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("minesTime"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("More mines are always better.");
				descr = "More mines are always better.";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		}
		// Copied after the switch, so for ids outside it tmpDesc.tmpDesc receives the descr that
		// was already stored.
		tmpDesc.tmpDesc = descr;
	}

	/// <summary>
	/// Searches both the "Suits" and "weapons" lists from DBManager and shows the selected marker
	/// if prodId is in either. This method only ever shows the marker and never hides it.
	/// </summary>
	void SelectedCheck (string prodId)
	{
		if (selButton) {
			Dictionary<string, List<string>> check = DBManager.GetAllSelected ();
			if (check.ContainsKey ("Suits")) {
				string category = "Suits";
				List<string> selecteditems = check [category];
				if (selecteditems.Contains (prodId)) {
					selected.SetActive (true);
				}
			} 
			if (check.ContainsKey ("weapons")) {
				string category = "weapons";
				List<string> selecteditems = check [category];
				if (selecteditems.Contains (prodId)) {
					selected.SetActive (true);
				}
			}
		} 
	}

	void OnEnable ()
	{
        // Subscribed only while enabled, so tmpCategory follows category changes only when this
        // entry is active.
        StoreCategory.onCategoryCheck += CategoryCheck;
	}

	void OnDisable ()
	{
		StoreCategory.onCategoryCheck -= CategoryCheck;
		// When the item is disabled, an entry that has buyTrigger also gets its buy button hidden
		// through ConfirmPurchase.
		if (buyTrigger) {
			ConfirmPurchase (false);
		}
	}

	/// <summary>
	/// Stores the latest category string. Select compares it with the lowercase "weapons" and
	/// "suits".
	/// </summary>
	private void CategoryCheck (string category)
	{
		tmpCategory = category;
	}

	/// <summary>
	/// Order matters: type and productId must be set before SelectedCheck, OnUpgrade and the
	/// productId switches below read them. The literal two-character sequence backslash-n in the
	/// description becomes a real line break.
	/// </summary>
	public void Init (IAPObject prod)
	{
		type = prod.type;
		string ptitle = prod.title;
		descr = prod.description.Replace ("\\n", "\n");
		string rlabelText = prod.req.labelText;
		productId = prod.id;
		SelectedCheck (productId);
		// The icon sprite is named after the product title. The switch below may replace it with a
		// gold or platinum sprite.
		if (icon) {
			icon.spriteName = ptitle;
		}
		if (productId == "makeitRain") {
			makeItShadow.SetActive (true);
		} else if (productId == "rainbow") {
			rainbowShadow.SetActive (true);
		}
		// For each weapon title, a player-data counter above zero swaps in the upgraded sprite
		// name. This line dereferences icon without the null check used above.
		switch (ptitle) {
		case("Spread Gun"):
			JSONNode gold_spread = DBManager.GetPlayerData ("gold_spread");
			if (gold_spread.AsInt > 0) {
				icon.spriteName = "Golden Spread Gun";
			}
			break;
		case("Fireblaster"):
			JSONNode gold_fire = DBManager.GetPlayerData ("gold_fire");
			if (gold_fire.AsInt > 0) {
				icon.spriteName = "Golden Fireblaster";
			}
			break;
		case("Piercer"):
			JSONNode gold_piercer = DBManager.GetPlayerData ("gold_piercer");
			if (gold_piercer.AsInt > 0) {
				icon.spriteName = "Golden Piercer";
			}
			break;
		case("Tri Gun"):
			JSONNode gold_trigun = DBManager.GetPlayerData ("gold_trigun");
			if (gold_trigun.AsInt > 0) {
				icon.spriteName = "Golden Tri Gun";
			}
			break;
		case("Freezer"):
			JSONNode gold_freeze = DBManager.GetPlayerData ("gold_freeze");
			if (gold_freeze.AsInt > 0) {
				icon.spriteName = "Golden Freezer";
			}
			break;
		case("Shotgun"):
			JSONNode gold_shotgun = DBManager.GetPlayerData ("gold_shotgun");
			if (gold_shotgun.AsInt > 0) {
				icon.spriteName = "Golden Shotgun";
			}
			break;
		case("Rainbow Gun"):
			JSONNode platinum_rainbow = DBManager.GetPlayerData ("platinum_rainbow");
			if (platinum_rainbow.AsInt > 0) {
				icon.spriteName = "Platinum Rainbow Gun";
			}
			break;
		case("Rocket Launcher"):
			JSONNode gold_rocket = DBManager.GetPlayerData ("gold_rocket");
			if (gold_rocket.AsInt > 0) {
				icon.spriteName = "Golden Rocket Launcher";
			}
			break;
		case("The Lawnmower"):
			JSONNode gold_lawn = DBManager.GetPlayerData ("gold_lawn");
			if (gold_lawn.AsInt > 0) {
				icon.spriteName = "Golden Lawnmower";
			}
			break;
		case("Make it Rain"):
			JSONNode platinum_make = DBManager.GetPlayerData ("platinum_make");
			if (platinum_make.AsInt > 0) {
				icon.spriteName = "Platinum Make it Rain";
			}
			break;
		}
		// OnUpgrade may set upgrade. The upgrade text then overrides the catalogue description,
		// and sold's current visibility decides between the pitch and the "already bought" line.
		OnUpgrade (productId);
		if (upgrade) {
			switch (productId) {
			case("speedup"):
				if (!sold.activeSelf) {
					descr = "Increases the speed up time!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("infinite"):
				if (!sold.activeSelf) {
					descr = "Increases the time, making it even more infinite";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("doubleDamage"):
				if (!sold.activeSelf) {
					descr = "Makes the time double awesome!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("ally"):
				if (!sold.activeSelf) {
					descr = "The upgraded version shoots faster, i hope you like it.";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("explosion"):
				if (!sold.activeSelf) {
					descr = "Increases the blast radius!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("homing"):
				if (!sold.activeSelf) {
					descr = "More rockets means more destruction!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("inferno"):
				if (!sold.activeSelf) {
					descr = "Let's put some extra oil in there to increase the time.";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("slowmotion"):
				if (!sold.activeSelf) {
					descr = "Inncreaasesss theee sloowmootiiimmmeee!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("minesTime"):
				if (!sold.activeSelf) {
					descr = "More mines are always better.";
				} else {
					descr = "You have bought this item already";
				}
				break;
			}
		}
		// Suit and special weapon texts are used only when hideOnUnlock is already inactive,
		// meaning the entry was unlocked before Init ran.
		switch (productId) {
		case("george"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("You saved him so many times, he really owes you something!");
				descr = "You saved him so many times, he really owes you something!";
			}
			break;
		case("larry"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("This guy created the universe, he must be like a million years old or something.");
				descr = "This guy created the universe, he must be like a million years old or something.";
			}
			break;
		case("golden"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Only rich people can afford this million dollar suit.");
				descr = "Only rich people can afford this million dollar suit.";
			}
			break;
		case("luke"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Let's do this!");
				descr = "Let's do this!";
			}
			break;
		case("droidsuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the droids from the Omega Prime Orbit!");
				descr = "Dress up like the droids from the Omega Prime Orbit!";
			}
			break;
		case("icesuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the ice rocks from the Arctic Star Cluster!");
				descr = "Dress up like the ice rocks from the Arctic Star Cluster!";
			}
			break;
		case("aliensuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the aliens from the Milkyway galaxy!");
				descr = "Dress up like the aliens from the Milkyway galaxy!";
			}
			break;
		case("jellysuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the jellybeans from the Mushroom nebula!");
				descr = "Dress up like the jellybeans from the Mushroom nebula!";
			}
			break;
		case("makeitRain"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Don't worry about the cash, we got you covered!");
				descr = "Don't worry about the cash, we got you covered!";
			}
			break;
		case("rainbow"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Larry send me this gun. Must be something special.");
				descr = "Larry send me this gun. Must be something special.";
			}
			break;
		}
		// Applied after every description choice, so overridden texts are uppercased too. The
		// NewDesc calls above received the text before this step, so only tmpDesc.tmpDesc gets the
		// uppercase form.
		if (uppercase) {
			ptitle = ptitle.ToUpper ();
			descr = descr.ToUpper ();
			rlabelText = rlabelText.ToUpper ();
		}
		if (title) {
			title.text = ptitle;
		}
		// The description label is only a presence flag here. The text goes to tmpDesc, not into
		// the label.
		if (description) {
			tmpDesc.tmpDesc = descr;
			tmpDesc.ItemId = productId;
		}
		// Real-money types show the store's price string in price[0]. Virtual types pair index i
		// of price and fprice with virtualPrice[i], so neither label array may be longer than
		// virtualPrice. Example: an amount of 1500 gives price "1500" and fprice "1,500".
		if (type == IAPType.consumable || type == IAPType.nonConsumable || type == IAPType.subscription) {
			if (price.Length > 0) {
				price [0].text = prod.realPrice;
			} 
		} else {
			if (prod.virtualPrice.Count > 0) {
				for (int i = 0; i < price.Length; i++) {
					if (price [i]) {
						price [i].text = prod.virtualPrice [i].amount + "";
					}
				}
				for (int i = 0; i < fprice.Length; i++) {
					if (fprice [i]) {
						fprice [i].text = prod.virtualPrice [i].amount.ToString ("N0", nfi);
					}
				}
			}
		}
		// For mineProx and combo, the raw label is shown and the formatted one hidden. The four
		// hidden suits get their secret titles.
		switch (productId) {
		case "mineProx":
			fprice [0].gameObject.SetActive (false);
			price [0].gameObject.SetActive (true);
			break;
		case "combo":
			fprice [0].gameObject.SetActive (false);
			price [0].gameObject.SetActive (true);
			break;
		case "droidsuit":
			secretTitle.text = "Droid Suit";
			break;
		case "icesuit":
			secretTitle.text = "Ice Suit";
			break;
		case "aliensuit":
			secretTitle.text = "Alien Suit";
			break;
		case "jellysuit":
			secretTitle.text = "Jellybean Suit";
			break;
		}
		// The lock label is written only when the requirement has both an entry and label text. It
		// uses rlabelText, which may have been uppercased above.
		if (lockedLabel && !string.IsNullOrEmpty (prod.req.entry) && !string.IsNullOrEmpty (prod.req.labelText)) {
			lockedLabel.text = rlabelText;
		}
	}

	/// <summary>
	/// Fills the labels from a store-listing record. The title is cut one character before the
	/// first "(": "Coins (Game)" has parenpos 6 and becomes "Coins". A "(" at index 0 leaves the
	/// title whole. productId is not set here, so ItemId receives whatever id the item already
	/// holds.
	/// </summary>
	public void Init (IAPArticle prod)
	{
		string ptitle = prod.title;
		string pdescription = prod.description.Replace ("\\n", "\n");
		int parenpos = ptitle.IndexOf ("(");
		if (parenpos > 0) {
			ptitle = ptitle.Substring (0, parenpos - 1);
		}
		if (uppercase) {
			ptitle = ptitle.ToUpper ();
			pdescription = pdescription.ToUpper ();
		}
		if (title) {
			title.text = ptitle;
		}
		if (description) {
			tmpDesc.tmpDesc = pdescription;
			tmpDesc.ItemId = productId;
		}
		if (price.Length > 0) {
			price [0].text = prod.price;
		}
	}

	public void Unlock ()
	{
		// Runs only the first time: hideOnUnlock must exist and still be active. Hiding it is what
		// marks the entry as unlocked for the activeSelf checks below and in Init.
		if (hideOnUnlock && hideOnUnlock.activeSelf) {
			NGUITools.SetActive (hideOnUnlock, false);
			for (int i = 0; i < showOnUnlock.Length; i++) {
				NGUITools.SetActive (showOnUnlock [i], true);
			}
			// Unlock texts for upgrade ids differ from the ones in UpdateUpgrade and Purchased.
			// Only tmpDesc.tmpDesc is updated here; NewDesc is not called.
			switch (productId) {
			case("george"):
				if (!hideOnUnlock.activeSelf) {
					descr = "You saved him so many times, he really owes you something!";
				}
				break;
			case("larry"):
				if (!hideOnUnlock.activeSelf) {
					descr = "This guy created the universe, he must be like a million years old or something.";
				}
				break;
			case("golden"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Only rich people can afford this million dollar suit.";
				}
				break;
			case("luke"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Let's do this!";
				}
				break;
			case("droidsuit"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Dress up like the droids from the Omega Prime Orbit!";
				}
				break;
			case("icesuit"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Dress up like the ice rocks from the Arctic Star Cluster!";
				}
				break;
			case("aliensuit"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Dress up like the aliens from the Milkyway galaxy!";
				}
				break;
			case("jellysuit"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Dress up like the jellybeans from the Mushroom nebula!";
				}
				break;
			case("makeitRain"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Don't worry about the cash, we got you covered!";
				}
				// The shadow is shown even when the description condition fails.
				makeItShadow.SetActive (true);
				break;
			case("rainbow"):
				if (!hideOnUnlock.activeSelf) {
					descr = "Larry send me this gun. Must be something special.";
				}
				rainbowShadow.SetActive (true);
				break;
			case("inferno"):
				if (!sold.activeSelf) {
					descr = "Always wondered what it is like to be on fire? Wonder no more!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("doubleDamage"):
				if (!sold.activeSelf) {
					descr = "Makes your bullets double awesome!";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("minesTime"):
				if (!sold.activeSelf) {
					descr = "There is no better way to protect yourself, than with a mine field, i always say.";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("homing"):
				if (!sold.activeSelf) {
					descr = "Relax, take a nap or enjoy the view...these homing missiles will keep you safe for a while.";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("ally"):
				if (!sold.activeSelf) {
					descr = "This cleaning robot is ready to help you out! This is just a prototype though…";
				} else {
					descr = "You have bought this item already";
				}
				break;
			case("explosion"):
				if (!sold.activeSelf) {
					descr = "Do i smell gas...? You might kill someone with its deadly blast radius.";
				} else {
					descr = "You have bought this item already";
				}
				break;
			}
			tmpDesc.tmpDesc = descr;
		}
	}

	/// <summary>
	/// Only a false argument does anything: it hides the buy button. True leaves it unchanged.
	/// </summary>
	public void ConfirmPurchase (bool selected)
	{
		if (!selected) {
			NGUITools.SetActive (buyButton, false);
		}
	}

	/// <summary>
	/// Stays true after a successful check and is cleared only when a check fails.
	/// </summary>
	bool hasInternet;
	/// <summary>
	/// Set by a successful check or by hasInternet. It lets the consumable path skip the connection
	/// test on that Purchase call.
	/// </summary>
	bool itemCheck;

	/// <summary>
	/// For consumables the first press only starts CheckConnection and returns. When the check
	/// answers "OK", the coroutine sets itemCheck and calls Purchase again, which then skips the
	/// check and buys; later presses buy at once without a new check.
	/// </summary>
	public void Purchase (GameObject button)
	{
		// With no known connection, the press starts the check and returns, and the coroutine
		// calls Purchase again on success. If an earlier check already succeeded, itemCheck is set
		// and the purchase goes ahead at once.
		if (type == IAPType.consumable && !itemCheck) {
			if (!hasInternet) {
				StartCoroutine (CheckConnection ());
				return;
			} else {
				if (hasInternet) {
					itemCheck = true;
				}
			}
		}
		// Non-consumable, subscription and virtual types reach this switch directly, without a
		// connection check.
		switch (type) {
		case IAPType.consumable:
			IAPManager.PurchaseConsumableProduct (productId);
			break;
		case IAPType.nonConsumable:
			IAPManager.PurchaseNonconsumableProduct (productId);
			break;
		case IAPType.subscription:
			IAPManager.PurchaseSubscription (productId);
			break;
		case IAPType.consumableVirtual:
			IAPManager.PurchaseConsumableVirtualProduct (productId);
			break;
		case IAPType.nonConsumableVirtual:
			IAPManager.PurchaseNonconsumableVirtualProduct (productId);
			break;
		}
		// Package ids raise onPackagePress after the purchase request has been sent.
		switch (productId) {
		case("small"):
			onPackagePress ();
			break;
		case("medium"):
			onPackagePress ();
			break;
		case("mega"):
			onPackagePress ();
			break;
		case("best"):
			onPackagePress ();
			break;
		case("universe"):
			onPackagePress ();
			break;
		case("makeit"):
			onPackagePress ();
			break;
		}
		// With a buy trigger present, the buy button is hidden after every purchase request,
		// whether or not the purchase succeeds.
		if (buyTrigger) {
			ConfirmPurchase (false);
		}
		// Cleared so that the next consumable press goes through the connection test again.
		itemCheck = false;
	}

	/// <summary>
	/// Applies an ownership result. Unlock runs for either value of state, and false also deselects
	/// the entry. sold and selButton follow state. Subscriptions stop before the buy controls
	/// change, so their buy button stays as it was.
	/// </summary>
	public void Purchased (bool state)
	{
		Unlock ();
		if (!state) {
			Deselect (null);
		}
		if (sold) {
			NGUITools.SetActive (sold, state);
		}
		if (selButton) {
			NGUITools.SetActive (selButton, state);
		}
		if (type == IAPType.subscription) {
			return;
		}
		// Owned entries hide both the trigger and the buy button, and unowned ones show them.
		if (buyTrigger) {
			NGUITools.SetActive (buyTrigger, !state);
		}
		NGUITools.SetActive (buyButton, !state);
		// The text choice reads sold, which was just set from state. Example: Purchased(true)
		// shows sold, so an upgrade id gets "You have bought this item already".
		switch (productId) {
		case("speedup"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Increases the speed up time!");
				descr = "Increases the speed up time!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("infinite"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Increases the time, making it even more infinite");
				descr = "Increases the time, making it even more infinite";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("doubleDamage"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Makes the time double awesome!");
				descr = "Makes the time double awesome!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("ally"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("The upgraded version shoots faster, i hope you like it.");
				descr = "The upgraded version shoots faster, i hope you like it.";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("explosion"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Increases the blast radius!");
				descr = "Increases the blast radius!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("homing"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("More rockets means more destruction!");
				descr = "More rockets means more destruction!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("inferno"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Let's put some extra oil in there to increase the time.");
				descr = "Let's put some extra oil in there to increase the time.";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("slowmotion"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("Inncreaasesss theee sloowmootiiimmmeee!");
				descr = "Inncreaasesss theee sloowmootiiimmmeee!";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("minesTime"):
			if (!sold.activeSelf) {
				tmpDesc.NewDesc ("More mines are always better.");
				descr = "More mines are always better.";
			} else {
				tmpDesc.NewDesc ("You have bought this item already");
				descr = "You have bought this item already";
			}
			break;
		case("george"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("You saved him so many times, he really owes you something!");
				descr = "You saved him so many times, he really owes you something!";
			}
			break;
		case("larry"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("This guy created the universe, he must be like a million years old or something.");
				descr = "This guy created the universe, he must be like a million years old or something.";
			}
			break;
		case("golden"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Only rich people can afford this million dollar suit.");
				descr = "Only rich people can afford this million dollar suit.";
			}
			break;
		case("luke"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Let's do this!");
				descr = "Let's do this!";
			}
			break;
		case("droidsuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the droids from the Omega Prime Orbit!");
				descr = "Dress up like the droids from the Omega Prime Orbit!";
			}
			break;
		case("icesuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the ice rocks from the Arctic Star Cluster!");
				descr = "Dress up like the ice rocks from the Arctic Star Cluster!";
			}
			break;
		case("aliensuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the aliens from the Milkyway galaxy!");
				descr = "Dress up like the aliens from the Milkyway galaxy!";
			}
			break;
		case("jellysuit"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Dress up like the jellybeans from the Mushroom nebula!");
				descr = "Dress up like the jellybeans from the Mushroom nebula!";
			}
			break;
		case("makeitRain"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Don't worry about the cash, we got you covered!");
				descr = "Don't worry about the cash, we got you covered!";
			}
			break;
		case("rainbow"):
			if (!hideOnUnlock.activeSelf) {
				tmpDesc.NewDesc ("Larry send me this gun. Must be something special.");
				descr = "Larry send me this gun. Must be something special.";
			}
			// Unlike the other ids, rainbow also re-shows its shadow here.
			rainbowShadow.SetActive (true);
			break;
		// Package ids raise onPackagePress here too, so one purchase that reaches both Purchase
		// and Purchased raises the event twice.
		case("small"):
			onPackagePress ();
			break;
		case("medium"):
			onPackagePress ();
			break;
		case("mega"):
			onPackagePress ();
			break;
		case("best"):
			onPackagePress ();
			break;
		case("universe"):
			onPackagePress ();
			break;
		case("makeit"):
			onPackagePress ();
			break;
		}
		tmpDesc.tmpDesc = descr;
	}

	/// <summary>
	/// true registers this item with ShopManager as selected. With a deselect button, the select
	/// and deselect buttons swap. Without one, every UIWidget under selButton, including inactive
	/// ones, is disabled so the button stays in place but is not drawn. false only restores those
	/// widgets and the marker; ShopManager is not told.
	/// </summary>
	public void IsSelected (bool thisSelect)
	{
		if (thisSelect) {
			ShopManager.SetToSelected (this);
			if (deselButton) {
				NGUITools.SetActive (selButton, false);
				NGUITools.SetActive (deselButton, true);
			} else {
				UIWidget[] tmpChilds = selButton.GetComponentsInChildren<UIWidget> (true);
				for (int i = 0; i < tmpChilds.Length; i++) {
					tmpChilds [i].enabled = false;
				}
			}
			if (selected) {
				NGUITools.SetActive (selected, true);
			}
		} else {
			if (!deselButton) {
				UIWidget[] tmpChilds = selButton.GetComponentsInChildren<UIWidget> (true);
				for (int i = 0; i < tmpChilds.Length; i++) {
					tmpChilds [i].enabled = true;
				}
			}
			if (selected) {
				NGUITools.SetActive (selected, false);
			}
		}
	}

	private string tmpCategory;

	/// <summary>
	/// Before selecting, clears the previous selection of the current category. It takes the first
	/// id in DBManager's list for that category, resolves it through ShopManager, deselects it and
	/// restores its select button. The list's key is "Suits", but tmpCategory must be the lowercase
	/// "suits" to match.
	/// </summary>
	public void Select (GameObject button)
	{
		if (selected) {
			NGUITools.SetActive (selected, false);
		}
		if (tmpCategory != null) {
			Dictionary<string, List<string>> check = DBManager.GetAllSelected ();
			if (check.ContainsKey ("weapons") && tmpCategory == "weapons") {
				List<string> selecteditems = check ["weapons"];
				IAPItem oldItem = ShopManager.GetIAPItem (selecteditems [0]);
				ShopManager.SetToDeselected (oldItem);
				NGUITools.SetActive (oldItem.selButton, true);
				// These checks test this item's own deselButton and selected fields, while the
				// objects switched off belong to oldItem.
				if (deselButton) {
					NGUITools.SetActive (oldItem.deselButton, false);
				}
				if (selected) {
					NGUITools.SetActive (oldItem.selected, false);
				}
			} else if (check.ContainsKey ("Suits") && tmpCategory == "suits") {
				List<string> selecteditems = check ["Suits"];
				IAPItem oldItem = ShopManager.GetIAPItem (selecteditems [0]);
				ShopManager.SetToDeselected (oldItem);
				NGUITools.SetActive (oldItem.selButton, true);
				if (deselButton) {
					NGUITools.SetActive (oldItem.deselButton, false);
				}
				if (selected) {
					NGUITools.SetActive (oldItem.selected, false);
				}
			} 
		}
		IsSelected (true);
	}

	/// <summary>
	/// Reached from the deselect button and from Purchased(false). Hides the deselect button and
	/// marker, unticks the toggle, tells ShopManager, and brings back the select button.
	/// </summary>
	public void Deselect (GameObject button)
	{
		if (deselButton) {
			NGUITools.SetActive (deselButton, false);
		}
		if (selected) {
			NGUITools.SetActive (selected, false);
		}
		if (selCheck) {
			selCheck.value = false;
		}
		ShopManager.SetToDeselected (this);
		if (selButton) {
			NGUITools.SetActive (selButton, true);
		}
	}

	/// <summary>
	/// Requests a fixed connectivity endpoint. If building the request throws, the exception is
	/// logged and the coroutine ends without retrying or changing the flags. After the download,
	/// any body containing "OK" sets both flags and re-enters Purchase with a null button. Any
	/// other body clears both flags, so the next press checks again.
	/// </summary>
	IEnumerator CheckConnection ()
	{
		WWW www = null;
		try {
			www = new WWW ("https://www.connectivity-check.example/bach/intercheck.php");
		} catch (SystemException se) {
			Debug.Log (se);
		}
		if (www != null) {
			yield return www;
			if (www.text.Contains ("OK")) {
				hasInternet = true;
				itemCheck = true;
				Purchase (null);
			} else {
				hasInternet = false;
				itemCheck = false;
			}
		}
	}

	/// <summary>
	/// Hidden in the inspector because Init(IAPObject) sets it from the product record.
	/// </summary>
	[HideInInspector] public string productId;
	public UILabel title;
	public UILabel secretTitle;
	public UILabel description;
	/// <summary>
	/// Raw amounts. UpdatePrice parses price[0] as an int.
	/// </summary>
	public UILabel[] price;
	/// <summary>
	/// Digit-grouped amounts, at the same indexes as price.
	/// </summary>
	public UILabel[] fprice;
	public UISprite icon;
	public GameObject rainbowShadow;
	public GameObject makeItShadow;
	public bool uppercase;
	public GameObject buyButton;
	/// <summary>
	/// Its presence decides whether ConfirmPurchase hides the buy button after a purchase and on
	/// disable.
	/// </summary>
	public GameObject buyTrigger;
	public UILabel lockedLabel;
	/// <summary>
	/// Active means still locked. Unlock hides it, and the description switches read its
	/// activeSelf.
	/// </summary>
	public GameObject hideOnUnlock;
	public GameObject[] showOnUnlock;
	/// <summary>
	/// Its activeSelf serves as the owned flag when an upgrade description is chosen.
	/// </summary>
	public GameObject sold;
	public GameObject selected;
	public GameObject selButton;
	public GameObject deselButton;
	public UIToggle selCheck;
	/// <summary>
	/// Receives the chosen description through NewDesc and the tmpDesc field, and the product id
	/// through ItemId.
	/// </summary>
	public ItemSelection tmpDesc;
	/// <summary>
	/// Set to true by OnUpgrade and UpdateUpgrade, and never reset in this class.
	/// </summary>
	public bool upgrade;
	public GameObject UpgradeSign;

	/// <summary>
	/// Working description text. It is rewritten by Init, Unlock, UpdateUpgrade and Purchased, and
	/// then copied into tmpDesc.
	/// </summary>
	private string descr;
	[HideInInspector] public IAPType type;
	/// <summary>
	/// Used only in UpdatePrice, as scratch space for the parsed price.
	/// </summary>
	private int tmpPrice;
}
}
