using UnityEngine;

public class RemoveAdButton : MonoBehaviour {

    public delegate void Buy();
    public static event Buy OnBuy;
    void OnPress(bool isPressed) {
        if (isPressed) {
            // The event is raised with no null check, so a press with no subscriber throws.
            OnBuy();
        }
    }
}
