/*
 * Persistent singleton that runs in-app purchasing through OpenIAB. It subscribes to the library's
 * billing events on enable and initializes the library on Start. Once billing is reported as
 * supported, it queries the inventory for every product ID in the INAPPS table. A successful query
 * consumes the consumable rows, keeps the inventory and, after the progress, session and player
 * ship exist, grants owned purchases not yet flagged in PlayerPrefs. Purchases and restores go
 * through GiveProduct, which applies the matching row's reward, flags the product and saves.
 * Listeners learn of results through the public delegate fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using GoogleFu;
using OnePF;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake. Any later copy destroys its own GameObject, and
    /// the survivor is kept across scene loads.
    /// </summary>
    public static StoreManager instance;
    public delegate void OnSuccessfullPurchaseDelegate(string productName);
    public OnSuccessfullPurchaseDelegate OnSuccessfullPurchase;

    public delegate void OnFailedPurchaceDelegate(string productName);
    public OnFailedPurchaceDelegate OnPurchaseFailed;

    public delegate void OnLoadStoreWithInfoDelegate(StoreProduct product);
    public OnLoadStoreWithInfoDelegate OnLoadStoreWithInfo;

    public delegate void OnStoreRestoreDelegate(string productName);
    public OnStoreRestoreDelegate OnStoreRestore;



    const string SANDBOX_VERIFICATION_SERVER = "https://sandbox.itunes.apple.com/verifyReceipt";
    const string APPLE_VERIFICATION_SERVER = "https://buy.itunes.apple.com/verifyReceipt";
    string receiptServer;

    List<StoreProduct> products = new List<StoreProduct>();

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(gameObject);
        instance = this;
    }



    #region OPEN IAB
    OnePF.Inventory appsInventory;

    /// <summary>
    /// Maps an INAPPS row id to the store product ID that purchases and inventory queries use.
    /// </summary>
    public static string SKU(GoogleFu.INAPPS.rowIds rowID)
    {
        INAPPSRow row = INAPPS.Instance.GetRow(rowID);
        return row._GOOGLEPLAYID;
    }

    void OnEnable()
    {
        // Each handler added here is taken off in OnDestroy.
        OpenIABEventManager.billingNotSupportedEvent += HandleOnBillingNotSupportedEvent;
        OpenIABEventManager.billingSupportedEvent += HandleOnBillingSupportedEvent;

        OpenIABEventManager.queryInventorySucceededEvent += HandleQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += HandleQueryFailedInventoryEvent;

        OpenIABEventManager.purchaseSucceededEvent += HandlePurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += HandlePurchaseFailedEvent;

        OpenIABEventManager.consumePurchaseSucceededEvent += HandleConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += HandleConsumeFailEvent;

        OpenIABEventManager.transactionRestoredEvent += HandleTransactionsRestored;
    }
    void HandleTransactionsRestored(string obj)
    {
        // GiveProduct already writes the "purchased" flag for this SKU, and then listeners are
        // told about the restore.
        GiveProduct(obj);

        PlayerPrefs.SetString(obj, "purchased");
        if (OnStoreRestore != null) OnStoreRestore(obj);
    }
    void HandleRestoreEvent()
    {
    }

    void Start()
    {

        Options options = new Options();
        options.checkInventory = true;
        options.prefferedStoreNames = new string[]
        {
            OpenIAB_Android.STORE_GOOGLE,
            OpenIAB_Android.STORE_YANDEX,
            OpenIAB_Android.STORE_AMAZON,
            "com.aptoide.store.apps"
        };
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;

        // Add store specific keys
        options.storeKeys.Add("se.appland", "YOUR_APPLAND_PUBLIC_KEY");
        options.storeKeys.Add("org.slideme.app", "YOUR_SLIDEME_PUBLIC_KEY");
        options.storeKeys.Add("com.aptoide.store.apps", "YOUR_APTOIDE_PUBLIC_KEY");
        options.storeKeys.Add(OpenIAB_Android.STORE_YANDEX, "YOUR_YANDEX_PUBLIC_KEY");
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Results of init, such as billing support, arrive through the events subscribed in
        // OnEnable, and those handlers drive the rest of the flow.
        OpenIAB.init(options);
    }

    void OnDestroy()
    {
        // don't forget to unsubscribe
        OpenIABEventManager.billingNotSupportedEvent -= HandleOnBillingNotSupportedEvent;
        OpenIABEventManager.billingSupportedEvent -= HandleOnBillingSupportedEvent;

        OpenIABEventManager.queryInventorySucceededEvent -= HandleQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= HandleQueryFailedInventoryEvent;

        OpenIABEventManager.purchaseSucceededEvent -= HandlePurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= HandlePurchaseFailedEvent;

        OpenIABEventManager.consumePurchaseSucceededEvent -= HandleConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= HandleConsumeFailEvent;

        OpenIABEventManager.transactionRestoredEvent -= HandleTransactionsRestored;
    }

    public OnePF.Inventory InApps
    {
        get { return appsInventory; }
    }

    #region Event handlers

    void HandleOnBillingNotSupportedEvent(string obj)
    {
    }

    void HandleOnBillingSupportedEvent()
    {
        List<string> productIDs = new List<string>();
        // Every INAPPS row is queried, whether it is active or not.
        foreach (INAPPSRow row in INAPPS.Instance.Rows)
        {
            productIDs.Add(row._GOOGLEPLAYID);
        }
        OpenIAB.queryInventory(productIDs.ToArray());
    }

    void HandleQueryInventorySucceededEvent(OnePF.Inventory obj)
    {
        List<string> skus = new List<string>();
        foreach (INAPPSRow row in INAPPS.Instance.Rows)
        {

            // Each consumable row is consumed after every successful query, using a purchase built
            // only from its SKU, whether or not the returned inventory holds it.
            if (row._CONSUMAMBLE)
            {
                OpenIAB.consumeProduct(Purchase.CreateFromSku(row._GOOGLEPLAYID));
            }
        }

        appsInventory = obj;
        StartCoroutine(WaitPlayerAndRestorePurchases());
    }
    IEnumerator WaitPlayerAndRestorePurchases()
    {
        // Waits frame by frame for ProgressManager, then SessionManager, then the player ship,
        // because GiveProduct and ParseProduct write to all three.
        while (ProgressManager.singleton == null)
        {
            yield return null;
        }
        while (SessionManager.Instance == null)
        {
            yield return null;
        }
        while (SessionManager.Instance.PlayerShip == null)
        {
            yield return null;
        }

        // Owned SKUs already flagged "purchased" are skipped, so a restart does not grant the same
        // non-consumable again. Unflagged ones are granted and then flagged by GiveProduct.
        List<Purchase> purchases = appsInventory.GetAllPurchases();
        foreach (Purchase p in purchases)
        {
            // Check if it is there already:
            if (PlayerPrefs.GetString(p.Sku).CompareTo("purchased") != 0)
            {
                GiveProduct(p.Sku);
            }
        }
    }

    void HandleQueryFailedInventoryEvent(string obj)
    {
    }

    void HandlePurchaseSucceededEvent(Purchase obj)
    {
        // The grant happens before listeners are notified and before the purchase is consumed.
        GiveProduct(obj.Sku);
        if (OnSuccessfullPurchase != null) OnSuccessfullPurchase(obj.Sku);
        StatisticsEvents.SendBuyInfo(obj.Sku, "EUR", 1);

        foreach (INAPPSRow row in INAPPS.Instance.Rows)
        {
            // Only the first row with a matching ID is checked. Consuming removes the purchase
            // from owned items so that it can be bought again.
            if (row._GOOGLEPLAYID.CompareTo(obj.Sku) == 0)
            {
                if (row._CONSUMAMBLE)
                {
                    OpenIAB.consumeProduct(obj);
                    break;
                }
            }
        }
        AchievementIDRow row2 = AchievementID.Instance.GetRow(AchievementID.rowIds.PGSupporter);
        // Every successful purchase reports the PGSupporter achievement at 100 percent.
        GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.PGSupporter), 100.0f);
    }

    void HandlePurchaseFailedEvent(int arg1, string arg2)
    {
    }

    void HandleConsumeSucceededEvent(Purchase obj)
    {
    }

    void HandleConsumeFailEvent(string obj)
    {
    }
    #endregion
    #endregion


    #region Public interface
    public void TryToBuyProduct(string productName)
    {
        // The result comes back through purchaseSucceededEvent or purchaseFailedEvent, not through
        // a return value.
        OpenIAB.purchaseProduct(productName, string.Empty);
    }
    public StoreProduct GetProduct(string productName)
    {
        return null;
    }

    /// <summary>
    /// Returns false until an inventory query has succeeded. After that, it is true only when the
    /// stored inventory holds a purchase for this SKU.
    /// </summary>
    public bool IsProductPurchased(string productName)
    {
        if (InApps == null) return false;
        if (InApps.GetPurchase(productName) == null) return false;
        return true;

    }


    #endregion

    void ParseProduct(INAPPSRow inAppRow)
    {

        // An active consumable grants _VALUE of the resource named by _INAPPTYPE. For example, a
        // BUCKS row with value 500 adds 500 space bucks. Other type strings, and all inactive
        // rows, grant nothing.
        if (inAppRow._CONSUMAMBLE && inAppRow._ACTIVE == true)
        {

            if (inAppRow._INAPPTYPE.CompareTo("NUKE") == 0)
            {
                SessionManager.Instance.PlayerShip.nukeCount += inAppRow._VALUE;
            }

            else if (inAppRow._INAPPTYPE.CompareTo("MEDALS") == 0)
            {
                ProgressManager.singleton.AddMedals(inAppRow._VALUE);
            }

            else if (inAppRow._INAPPTYPE.CompareTo("BUCKS") == 0)
            {
                ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, (ulong)inAppRow._VALUE);
            }

            else if (inAppRow._INAPPTYPE.CompareTo("IGC") == 0)
            {
                ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, (ulong)inAppRow._VALUE);
            }
        }
        else if (inAppRow._ACTIVE == true)
        {
            // For an active non-consumable, OPEN_MISSIONS unlocks all missions and rebuilds the
            // mission database. WORLD_IS_YOURS does the same and also adds every shop product to
            // the ship's inventory.
            if (inAppRow._INAPPTYPE.CompareTo("OPEN_MISSIONS") == 0)
            {
                ProgressManager.singleton.openAllMissions = true;
                ProgressManager.singleton.InitMissionDatabase(true);
                // An open map window, if present, is told to refresh its missions. With no map
                // present, the unlock still applies.
                MapWindow map = FindObjectOfType(typeof(MapWindow)) as MapWindow;
                if (map != null)
                {
                    map.BroadcastMessage("UpdateMissions");
                }
            }
            else if (inAppRow._INAPPTYPE.CompareTo("WORLD_IS_YOURS") == 0)
            {
                ProgressManager.singleton.openAllMissions = true;
                ProgressManager.singleton.InitMissionDatabase(true);
                MapWindow map = FindObjectOfType(typeof(MapWindow)) as MapWindow;
                if (map != null)
                {
                    map.BroadcastMessage("UpdateMissions");
                }
                SingletonMonoBehaviour<ShopManager>.singleton.AddAllProductsToPlayer(SessionManager.Instance.PlayerShip.GetInventory());
            }
        }
    }

    void GiveProduct(string productName)
    {
        // Only the first row whose ID matches is applied. An unknown SKU grants nothing, but the
        // flags and saves below still run.
        foreach (INAPPSRow row in INAPPS.Instance.Rows)
        {
            if (row._GOOGLEPLAYID.CompareTo(productName) == 0)
            {
                ParseProduct(row);
                break;
            }
        }

        // Any grant, whether consumable or not, sets CanShowAds to 0.
        PlayerPrefs.SetInt("CanShowAds", 0);
        // WaitPlayerAndRestorePurchases checks this flag to avoid granting an owned product twice.
        PlayerPrefs.SetString(productName, "purchased");
        ProgressManager.singleton.Save();
        SessionManager.Instance.PlayerShip.Save();
    }
}
