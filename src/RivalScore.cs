/*
 * Downloads a leaderboard as tab-separated text and shows the player's world rank. OnEnable starts
 * DownloadData when no data is cached, a network is reachable and no download is running. A
 * successful download goes to ParseData, which fills fullList. ShowNow then keeps the entries with
 * a nonzero score, and Show finds the player's id among them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RivalScore : MonoBehaviour {
	
	public string URL;
	public UILabel ranking;
	public GameObject rivalPrefab;
	public GameObject socket;
	private bool isDownloading = false;
	
	private UIGrid mGrid;
	
	/// <summary>
	/// One parsed row. The id, name and score come from columns 0, 2 and 4.
	/// </summary>
	private class Leaderboard {
		public string id;
		public string trash;
		public string name;
		public string trash_02;
		public int score;
	}

    /// <summary>
    /// Raw response text. Once it is set, OnEnable does not download again.
    /// </summary>
    public string mData;

    private FacebookMeResult curUserData = new FacebookMeResult();
	
    private BetterList<Leaderboard> fullList = new BetterList<Leaderboard>();
    private BetterList<Leaderboard> curPlayerList = new BetterList<Leaderboard>();


    private RivalData[] mChildren;

    void Start()
    {
        mGrid = gameObject.GetComponent<UIGrid>();
        ranking.text = "Loading Rank...";
    }

    void OnEnable()
    {
        
		bool b = fullList.size > 0;
		
		// No data cached yet
        if (string.IsNullOrEmpty(mData))
        {
				
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				
				if(!isDownloading)
				{
					isDownloading = true;       
					// The stored Facebook user supplies the id that Show matches against.
					curUserData = InventorySaveLoad.LoadFB(InventorySaveLoad.Inventory.FBUser);
					
					StartCoroutine(DownloadData());
				}
			}
			else
			{
				
				
			}
        }
    }
	
	/// <summary>
	/// Requests URL with a custom User-Agent header, and prints any failure to build the request.
	/// Only an empty error leads to parsing and display. isDownloading is cleared after success and
	/// failure alike, so a later enable can try again.
	/// </summary>
	IEnumerator DownloadData()
	{
		WWW www = null;
		
		Hashtable header = new Hashtable();
		header.Add("User-Agent", "ZALVAVIK");
		
		Dictionary<string,string> send = new Dictionary<string, string>();
		send.Add("User-Agent", "ZALVAVIK");
		try
        {
            www = new WWW(URL,null,send);
		}
        catch(SystemException e)
        {
            print(e);
		}
		
		
		if(www != null)
		{
			yield return www;
			if(String.IsNullOrEmpty(www.error))
			{
				ParseData(www.text);
                ShowNow();
                www.Dispose();
                www = null;
				
			}
			else
			{
				www.Dispose();
				www = null;
			}
		}
		
		isDownloading = false;
		
		yield break;
	}
	
	/// <summary>
	/// Splits the text on newlines and tabs, dropping empty pieces, and keeps only rows with at
	/// least five fields. A score that fails to parse stays at 0. Because empty fields are removed,
	/// an empty column shifts the columns after it to the left.
	/// </summary>
	private void ParseData(string data)
	{
		mData = data;
		fullList.Clear();

		string[] array = mData.Split(new char[]{'\n'},StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0, imax = array.Length; i < imax; ++i)
		{
			string s = array[i];
			string[] values = s.Split(new char[]{'\t'}, StringSplitOptions.RemoveEmptyEntries);
			if(values.Length > 4)
			{
				Leaderboard user = new Leaderboard();
				user.id = values[0];
				user.trash = values[1];
				user.name = values[2];
				user.trash = values[3];
				Int32.TryParse(values[4], out user.score);
				
				fullList.Add(user);
			}
		}
	}
	
	private void Show()
	{
        if (mChildren == null)
        {
        }

		// Defaults to the last index, so with no stored id or no match the rank shown equals the
		// list length, e.g. #5 for five entries.
		int youPos = curPlayerList.size == 0 ? 0 : curPlayerList.size - 1;
		
		for (int i = 0; i < curPlayerList.size; ++i)
		{
			Leaderboard user = curPlayerList[i];
			if (!string.IsNullOrEmpty(curUserData.id) && user.id == curUserData.id)
			{
				youPos = i;
				break;
			}
		}
		
		// With an empty list youPos is 0 and fails this check, so the label keeps its previous
		// text.
		if(youPos < curPlayerList.size)
		{
			Leaderboard user = curPlayerList[youPos];
			// The rank is the list position plus one, e.g. index 2 shows #3, taken in the order of
			// the response.
			ranking.text = "World Ranking: #"+(youPos + 1);
		}
	}
	
	private void ShowNow()
	{	
		if (fullList.size == 0) 
			return;

        curPlayerList.Clear();
		for (int i = 0; i < fullList.size; ++i)
		{
			Leaderboard user = fullList[i];	
			// Zero scores, including ones that failed to parse, are left out of the ranking.
			if(user.score != 0)
				curPlayerList.Add(user);
		}
		
		Show();
	}
}
