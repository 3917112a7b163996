/*
 * Types three speech fragments into one label, one character every 0.04 seconds with a one-second
 * pause between them and no clearing, so they join into one sentence. Releasing a press on this
 * object unlocks item 2 through UnlockItems and hides LukePanel.
 */
using UnityEngine;
using System.Collections;

public class MenuLukeEgg : MonoBehaviour {

	private const string speach = "I know i have to fix that,";

	/// <summary>
	/// The leading spaces in the later fragments separate them from the text already shown.
	/// </summary>
	private const string speach00 = " those aliens smashed it to pieces.";

	private const string speach01 = " Well they messed with the wrong guy!";

	public UILabel talking;
	public GameObject LukePanel;

	void Start(){

		StartCoroutine(WriteText(speach.Length));

	}

	IEnumerator WriteText(int length){
		int i = 0;
		while(i < length){
			talking.text += speach[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		yield return new WaitForSeconds(1.0f);

		StartCoroutine(WriteText00(speach00.Length));

	}
	IEnumerator WriteText00(int length){
		int i = 0;
		while(i < length){
			talking.text += speach00[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		yield return new WaitForSeconds(1.0f);

		StartCoroutine(WriteText01(speach01.Length));
	}

	IEnumerator WriteText01(int length){
		int i = 0;
		while(i < length){
			talking.text += speach01[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
	}

	void OnPress(bool isPressed){
		if(!isPressed){
			UnlockItems.unlockItems.ItemUnlocked(2);
			LukePanel.SetActive(false);
		}
	}

}
