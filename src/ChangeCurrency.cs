/*
 * Converts between the two fund types stored in SIS.DBManager when either of two UI buttons is
 * clicked, then raises onChanged with an empty string so listeners can refresh.
 */
using UnityEngine;

public class ChangeCurrency : MonoBehaviour 
{
	public GameObject coinToDiamond;
	public GameObject diamondToCoin;

	public delegate void Changed(string s);
	public static event Changed onChanged;

	// Use this for initialization
	void Start () {
	
		UIEventListener.Get (coinToDiamond).onClick += ConvertCoin;
		UIEventListener.Get (diamondToCoin).onClick += ConvertDiamond;
	}
	
	void ConvertCoin(GameObject go)
	{
		int c = SIS.DBManager.GetFunds ("coins");
		// Only whole 500-coin lots convert: 1200 coins become 700 plus one crystal, while 499
		// coins do nothing.
		if(c>=500)
		{
			c-=500;
			SIS.DBManager.SetFunds("coins", c);
			SIS.DBManager.IncreaseFunds("crystal", 1);
			if (onChanged != null) onChanged(string.Empty);
		}
	}
	
	void ConvertDiamond(GameObject go)
	{
		int d = SIS.DBManager.GetFunds ("crystal");
		if(d>=1)
		{
			d--;
			SIS.DBManager.SetFunds("crystal", d);
			SIS.DBManager.IncreaseFunds("coins", 300);
			if (onChanged != null) onChanged(string.Empty);
		}
	}
}
