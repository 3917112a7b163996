/*
 * Types one of two fixed messages into a label, one character every 0.05 seconds, and clears the
 * label first. It also flags both answer buttons with the prompt that is showing, so their
 * handlers know which tween to reverse.
 */
using UnityEngine;
using System.Collections;

public class RateMe : MonoBehaviour {

    private const string rate = "Would you like to rate me?";
    private const string noFounds = "Not enough coins!Buy more?";

    public UILabel text;
    public RateYesButton rateYes;
    public RateNoButton rateNo;

    public void StartWriting() {

        
        text.text = string.Empty;
        StartCoroutine(WriteText(rate.Length));
        rateYes.isRate = true;
        rateNo.isRate = true;

    }
    public void NoFounds() {

        text.text = string.Empty;
        StartCoroutine(NoFoundsText(noFounds.Length));
        rateYes.noFunds = true;
        rateNo.noFunds = true;
    }

    /// <summary>
    /// The length passed in is the message length, which keeps the index in range. The 26-character
    /// rate message, for example, takes about 1.3 seconds.
    /// </summary>
    IEnumerator WriteText(int length) {
        for (int i = 0; i < length; i++) {
            text.text += rate[i];
            yield return new WaitForSeconds(0.05f);
        }
    }
    IEnumerator NoFoundsText(int length) {
        for (int i = 0; i < length; i++) {
            text.text += noFounds[i];
            yield return new WaitForSeconds(0.05f);
        }
    }

	
}
