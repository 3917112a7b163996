/*
 * On release, closes whichever prompt RateMe flagged. It clears the label, plays the NoFunds or
 * RateMe tween backwards and resets that flag, so a second release does nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class RateNoButton : MonoBehaviour {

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
                print("NO");
                HOTween.PlayBackwards("RateMe");
                isRate = false;

            }

            


        }
    }
}
