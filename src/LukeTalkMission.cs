/*
 * Types the missions hint into lukeLabel one character every 0.04 seconds, clears it after two
 * seconds, then types the good-luck line, which stays on screen.
 */
using UnityEngine;
using System.Collections;

public class LukeTalkMission : MonoBehaviour {

	private const string missionTalk = "If you press the pause button you can see the missions to earn some cash!";

	private const string missionTalk02 = "Good luck out there!";

	public UILabel lukeLabel;

	void Start(){
		StartCoroutine(WriteText(missionTalk.Length));
	}

	
	/// <summary>
	/// Characters are appended, so the label is expected to start empty.
	/// </summary>
	IEnumerator WriteText(int length){
		int i = 0;
		while(i < length){
			lukeLabel.text += missionTalk[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}
		yield return new WaitForSeconds(2.0f);
		lukeLabel.text = string.Empty;

		StartCoroutine(WriteText02(missionTalk02.Length));

	}
	
	IEnumerator WriteText02(int length){
		int i =0;
		while(i < length){
			lukeLabel.text += missionTalk02[i];
			yield return new WaitForSeconds(0.04f);
			i++;
		}

	}
}
