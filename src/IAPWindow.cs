/*
 * Asks OpenIAB for the store inventory each time the window opens, and unbinds the billing service
 * when the window is destroyed.
 */
using UnityEngine;
using OnePF;

public class IAPWindow : WindowBehaviour {
    public enum CATEGORY {
        MONEY,
        WEAPONS,
        HULLS,
        SHIELDS,
        DEFENCES,
    }

    private void OnEnable() {
        OpenIAB.queryInventory();
        if (Application.internetReachability == NetworkReachability.NotReachable) {
        }
    }

    private void OnDisable() {
    }
    private void OnDestroy() {
        OpenIAB.unbindService();
    }
}
