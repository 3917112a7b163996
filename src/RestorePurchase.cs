/*
 * On press, rather than on release, asks IAPManager to restore earlier store transactions.
 */
using UnityEngine;
using SIS;

public class RestorePurchase : MonoBehaviour {

    public delegate void Restore();
    public static event Restore OnRestore;
    void OnPress(bool isPressed) {
        if (isPressed) {
            IAPManager.RestoreTransactions();
        }
    }
}
