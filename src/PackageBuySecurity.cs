/*
 * Shows a blocking cover while a package purchase is in progress. A package press turns BlackCover
 * on, and either a package success or a billing purchase failure turns it off. The handlers are
 * added in OnEnable and removed in OnDisable, so they only act while this object is active.
 */
using UnityEngine;
using SIS;

public class PackageBuySecurity : MonoBehaviour {

    public GameObject BlackCover;
    void OnEnable() {
        IAPItem.onPackagePress += BlackOn;
        IAPListener.onPackageSuccess += BlackOff;
        GoogleIABManager.purchaseFailedEvent+=HandlePurchaseFailedEvent;
    }
    void OnDisable()
    {
        IAPItem.onPackagePress -= BlackOn;
        IAPListener.onPackageSuccess -= BlackOff;
        GoogleIABManager.purchaseFailedEvent-=HandlePurchaseFailedEvent;
    }

    void HandlePurchaseFailedEvent (string obj)
    {
        BlackCover.SetActive(false);
    }

    void BlackOn () {
        BlackCover.SetActive(true);
    }

    void BlackOff() {
        BlackCover.SetActive(false);
    }

}
