/*
 * End-of-run screen that shows the stored global score and, one second after opening, counts coin
 * and diamond totals up over one second while the run's amounts count down to zero. Numbers use
 * en-US grouping, so 12345 shows as "12,345". When offline, a high score gets a message that its
 * rank could not be fetched.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using SimpleJSON;
using SIS;
using Soomla.Store;

	public class EndScreenTotal : MonoBehaviour {

		public GameOverManager gameOverManager;

		public UILabel TotalCoinLable;
		public UILabel TotalDiamondsLable;
		public UILabel CurCoinLable;
		public UILabel CurDiamondsLable;
		public UILabel CurScore;
		public UILabel PostScore;

		int curCoinValue;
		int curDiamondValue;
		
		public UILabel rankMsg;

		bool skipCoins = true;
		
		NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat; 
		
		void Start()
		{
			JSONNode playerScore = DBManager.GetPlayerData("score");
			PostScore.text = playerScore.AsInt.ToString("N0",nfi);
			
			int TotalCoins = gameOverManager.TotalCoins;
			int TotalDiamonds = gameOverManager.TotalDiamonds;

			int CurCoins = gameOverManager.CurCoins;
			int CurDiamonds = gameOverManager.CurDiamonds;

			// A counter runs only when the run earned something, so a zero run label is left as it
			// is.
			if(CurCoins > 0){
				StartCoroutine(CoinCountTo(TotalCoins,TotalCoins+CurCoins,CurCoins));
			}
			
			if(CurDiamonds > 0){
				StartCoroutine(DiamondCountTo(TotalDiamonds,TotalDiamonds+CurDiamonds,CurDiamonds));
			}
		}
		
		void OnEnable(){
				if(Application.internetReachability == NetworkReachability.NotReachable){
				if(gameOverManager.isHighScore){
						rankMsg.text = "Could not fetch Rank";
					}
				}
		}
		
		/// <summary>
		/// At timer 0.5 with start 100, target 150 and 50 earned, the total shows 125 and the run
		/// shows 25; the int cast truncates.
		/// </summary>
		IEnumerator CoinCountTo(int start, int target, int curentValue)
		{
			yield return new WaitForSeconds(1f);
			int curValue = 0;
			int coinBack = 0;
			float timer = 0;
			while(timer < 1f)
			{
				float progress = timer / 1f;
				
				curValue = (int)Mathf.Lerp(start, target, progress);
				coinBack = (int)Mathf.Lerp(curentValue,0,progress);

				CurCoinLable.text = coinBack.ToString("N0",nfi);
				TotalCoinLable.text = curValue.ToString("N0",nfi);

				yield return null;
				timer += Time.deltaTime;
			}
			// The last frame can end the loop short of progress 1, so exact final values are
			// written before the run label is hidden.
			coinBack = 0;
			curValue = target;
			CurCoinLable.text = coinBack.ToString("N0",nfi);
			TotalCoinLable.text = curValue.ToString("N0",nfi);
			CurCoinLable.gameObject.SetActive(false);
		}

		
		/// <summary>
		/// Same count-up as CoinCountTo, applied to the diamond labels.
		/// </summary>
		IEnumerator DiamondCountTo(int start, int target, int curentValue)
		{
			yield return new WaitForSeconds(1f);
			int curValue = 0;
			int coinBack = 0;
			float timer = 0;
			while(timer < 1f)
			{
				float progress = timer / 1f;
				
				curValue = (int)Mathf.Lerp(start, target, progress);
				coinBack = (int)Mathf.Lerp(curentValue,0,progress);

				CurDiamondsLable.text = coinBack.ToString("N0",nfi);
				TotalDiamondsLable.text = curValue.ToString("N0",nfi);
				
				yield return null;
				timer += Time.deltaTime;
			}
			coinBack = 0;
			curValue = target;
			CurDiamondsLable.text = coinBack.ToString("N0",nfi);
			TotalDiamondsLable.text = curValue.ToString("N0",nfi);
			CurDiamondsLable.gameObject.SetActive(false);
		}

	}
