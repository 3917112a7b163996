/*
 * On press, raises the static OnBuy event if any handler is subscribed.
 */
using UnityEngine;

public class RemoveAdButton : MonoBehaviour {

    public delegate void Buy();
    public static event Buy OnBuy;
    void OnPress(bool isPressed) {
        if (isPressed) {
            if (OnBuy != null) OnBuy();
        }
    }
}
