/*
 * On press, turns off all lights, then turns on only lights[id]; id must index lights.
 */
using UnityEngine;

public class Items : MonoBehaviour {

	public int id;
	public GameObject[] lights;

	public UILabel ItemCoins;

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			for(int i =0 ;i<lights.Length;i++)
			{
				lights[i].SetActive(false);
			}
			lights[id].SetActive(true);
		}
	}
}
