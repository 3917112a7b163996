/*
 * Game-over screen: GetTotal stores the saved coin and diamond totals and the previous best score,
 * then OnGameOver shows the screen, fills the labels, hides the play controls and stops spawning.
 * Coin and diamond holders appear only for nonzero run amounts. A score above the stored best
 * turns the title gold and sets isHighScore, and when the network is reachable it also shows the
 * sharing and ranking buttons.
 */
using UnityEngine;
using System.Globalization;

public class GameOverManager : MonoBehaviour {
	public GameObject GameOverParent;
	public GameObject GameUI;
	public GameObject Joystick_01;
	public GameObject Joystick_02;
	public GameObject Joystick_UI01;
	public GameObject Joystick_UI02;
	public GameObject Meteor;
	public GameObject Snoop;
	
	public int TotalCoins = 0;
	public int TotalDiamonds = 0;
	public int CurCoins = 0;
	public int CurDiamonds = 0;
	public int OldScore = 0;
	
	public UILabel TotalCoinLable;
	public UILabel TotalDiamondsLable;
	public UILabel CurCoinLable;
	public UILabel CurDiamondsLable;
	
	public GameObject CoinHolder;
	public GameObject DiamondHolder;
	
	public Color gold;
	public UILabel ScoreLable;
	public UILabel ScoreHolder;
	
	public GameObject FBButton;
	public GameObject TweeterButton;
	public GameObject Ranking;
	
	public bool isHighScore = false;
	
	public SpawnerManager spawnerManager;

	/// <summary>
	/// A fixed en-US format means N0 always groups with commas, e.g. 12345 becomes "12,345".
	/// </summary>
	private NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
	
	/// <summary>
	/// Zeroes the run and total counters, so GetTotal must run after this or the totals show 0.
	/// </summary>
	void OnEnable() {
		TotalCoins = 0;
		TotalDiamonds = 0;
		CurCoins = 0;
		CurDiamonds = 0;
	}

	public void OnGameOver(int curCoins, int curDiamonds, int curScore){
		GameOverParent.SetActive(true);
		
		TotalCoinLable.text = TotalCoins.ToString("N0",nfi);
		TotalDiamondsLable.text = TotalDiamonds.ToString("N0",nfi);
		
		CurCoins = curCoins;
		CurDiamonds = curDiamonds;
		
		CurCoinLable.text = CurCoins.ToString("N0",nfi);
		CurDiamondsLable.text = CurDiamonds.ToString("N0",nfi);

		GameUI.SetActive(false);
		Joystick_01.SetActive(false);
		Joystick_UI01.SetActive(false);
		Joystick_02.SetActive(false);
		Joystick_UI02.SetActive(false);
		Meteor.SetActive(false);
		Snoop.SetActive(false);
		spawnerManager.Gameover = true;
		
		if (curCoins>0) {
			CoinHolder.SetActive(true);
		}
		
		
		
		if (curDiamonds>0) {
			DiamondHolder.SetActive(true);
		}
		
			// Strictly greater: a score that only ties the previous best is not a new high score.
			if(curScore>OldScore){
			ScoreLable.text = "NEW HIGH-SCORE";
			ScoreLable.color = gold;
			ScoreHolder.color = gold;
				if (Application.internetReachability!=NetworkReachability.NotReachable) {
					FBButton.SetActive(true);
					TweeterButton.SetActive(true);
					
					Ranking.SetActive(true);
				}
			isHighScore = true;
		}
		
	}
	
	
	public void GetTotal(int coins, int diamonds, int oldScore){
		TotalCoins = coins;
		TotalDiamonds = diamonds;
		OldScore = oldScore;
	}
}
