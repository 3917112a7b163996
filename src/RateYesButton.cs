/*
 * On release, does the same as the No button. For each flag RateMe set, it empties the shared
 * label, reverses that prompt's tween and resets the flag. If both flags are set, both prompts
 * close.
 */
using UnityEngine;
using Holoville.HOTween;

public class RateYesButton : MonoBehaviour {

    public bool isRate;
    public bool noFunds;

    public RateMe rateMe;

    void OnPress(bool isPressed) {

        if (!isPressed) {

            if (noFunds) {
                rateMe.text.text = string.Empty;
                HOTween.PlayBackwards("NoFunds");
                noFunds = false;
            }

            if (isRate) {
                rateMe.text.text = string.Empty;
                print("YES");
                HOTween.PlayBackwards("RateMe");
                isRate = false;

            }

            


        }
    }
}
