/*
 * Types a chain of shop-tutorial lines into lukeLabel, one character every 0.04 seconds, each
 * coroutine starting the next one after a two-second pause and clearing the label. After the
 * second line it branches on the stored freecoins value: a player with none hears the third line
 * and is granted 600 coins, and the checkFunds delegate receives the new balance; others skip
 * straight to the last line. UISpliter is shown at start and hidden once the last line is typed.
 */
using UnityEngine;
using System.Collections;
using SIS;
using SimpleJSON;
using System.Collections.Generic;

public class LukeTalk : MonoBehaviour {

	private const string perkTalk_01 = "Heya! This is Luke from the space store!";

	private const string perkTalk_02 = "When you start a game you can buy some perks to help you on the way.";

	private const string perkTalk_03 = "This one is on me! 600 coins to try the shield."; 

	private const string perkTalk_04 = "You can also get free perks by pressing the Free Perk button.";



	/// <summary>
	/// Static callback that receives the coin balance right after the grant.
	/// </summary>
	public static CheckFunds checkFunds;

	public UnityEngine.GameObject UISpliter;


	public delegate void CheckFunds(int _funds);


	public UILabel lukeLabel;

	bool gotCoins;

	void Start(){
		UISpliter.SetActive(true);
		JSONNode gotCoin = DBManager.GetPlayerData("freecoins");
		// Zero means the free coins have not been granted yet; any positive count skips the offer.
		if(gotCoin.AsInt > 0){
			gotCoins = true;
		}
		
		StartCoroutine(WriteText(perkTalk_01.Length));
	}

	IEnumerator WriteText(int length){
		int i = 0;
		while(i < length){
			lukeLabel.text += perkTalk_01[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		yield return new WaitForSeconds(2.0f);
		lukeLabel.text = string.Empty;

		StartCoroutine(WriteText02(perkTalk_02.Length));
	}

	IEnumerator WriteText02(int length){
		int i =0;
		while(i < length){
			lukeLabel.text += perkTalk_02[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		yield return new WaitForSeconds(2.0f);
		lukeLabel.text = string.Empty;

		if(!gotCoins){
			StartCoroutine(WriteText03(perkTalk_03.Length));
		}else {
			StartCoroutine(WriteText04(perkTalk_04.Length));

		}
	}

	IEnumerator WriteText03(int length){
		int i =0;
		while(i < length){
			lukeLabel.text += perkTalk_03[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		// The coins are added only after the offer line is fully typed, and freecoins is
		// incremented so later runs take the other branch.
		DBManager.IncreaseFunds("coins", 600);
		DBManager.IncrementPlayerData("freecoins", 1);
		int curFunds = DBManager.GetFunds("coins");
		checkFunds(curFunds);
		yield return new WaitForSeconds(2.0f);
		lukeLabel.text = string.Empty;
		StartCoroutine(WriteText04(perkTalk_04.Length));
	}

	IEnumerator WriteText04(int length){
		int i = 0;
		while(i < length){
			lukeLabel.text += perkTalk_04[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		UISpliter.SetActive(false);
	}

	/// <summary>
	/// Clearing on disable means the label starts empty when the object is shown again.
	/// </summary>
	void OnDisable(){
		lukeLabel.text = string.Empty;
	}
}
