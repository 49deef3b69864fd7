/*
 * Handles the remove-ads in-app purchase. It survives scene loads, starts billing with GoogleIAB
 * and subscribes to its events. When billing is supported it queries inventory for PurchaseSKUs.
 * Every owned or newly bought product goes through HandleCompletedPurchase, which for RemoveAdsSKU
 * stores the NoAds flag and removes the banner. The ad components and MenuManager read that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
    public const string RemoveAdsSKU = "gemtrix_removeads";

    public bool BillingLive;

    public string[] PurchaseSKUs;

    private Text debugLabel;

    void Start()
    {
        // Survives scene loads, so MenuManager's lookup by name can still find it.
        DontDestroyOnLoad(this.gameObject);

        GoogleIAB.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );

        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    #region Helpers

    /// <summary>
    /// Appends to a Debug Label if the scene has one, retrying the lookup until it is found; always
    /// writes to the Unity log.
    /// </summary>
    private void ShowDebugText(string debugText)
    {
        if(this.debugLabel == null && GameObject.Find("Debug Label"))
        {
            this.debugLabel = GameObject.Find("Debug Label").GetComponent<Text>();
        }
        if(this.debugLabel != null)
        {
            this.debugLabel.text += string.Format( "{0}\n", debugText );
        }
        Debug.Log(debugText);
    }

    #endregion

    #region Billing Events

    void billingSupportedEvent()
    {
        ShowDebugText("Billing Live");
        this.BillingLive = true;
        GoogleIAB.queryInventory(this.PurchaseSKUs);
    }

    void billingNotSupportedEvent( string err )
    {
        ShowDebugText("Billing Live: " + err);
        this.BillingLive = false;
    }

    void purchaseSucceededEvent( GooglePurchase purchase )
    {
        ShowDebugText("purchaseSucceededEvent: " );
        this.HandleCompletedPurchase(purchase.productId);
    }

    void purchaseFailedEvent( string errorMessage, int errorCode  )
    {
        ShowDebugText("purchaseFailedEvent: " + errorMessage );
    }

    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        ShowDebugText("Query succeeded - " + skus.Count);
        foreach (GoogleSkuInfo product in skus)
        {
            ShowDebugText(product.title);
        }

        // Owned products are applied again on each launch, so the NoAds flag is restored after
        // preferences are cleared.
        if (purchases.Count > 0)
        {
            ShowDebugText("You own...");

            foreach (GooglePurchase purchase in purchases)
            {
                ShowDebugText(purchase.productId);
                this.HandleCompletedPurchase(purchase.productId);
            }
        }
    }

    void queryInventoryFailedEvent( string err )
    {
        ShowDebugText("Query failed: " + err);
    }

    /// <summary>
    /// Only RemoveAdsSKU has an effect; other ids are ignored.
    /// </summary>
    public void HandleCompletedPurchase(string purchaseId)
    {
        if (purchaseId == RemoveAdsSKU)
        {
            ShowDebugText("ADS SUCCESSFULLY REMOVED!");
            PlayerPrefs.SetInt("NoAds", 1);
            AdMobAndroid.destroyBanner();
        }
    }

    /// <summary>
    /// Starts the store purchase; the outcome arrives through purchaseSucceededEvent or
    /// purchaseFailedEvent.
    /// </summary>
    public void RemoveAds()
    {
        ShowDebugText("Clicked button.");
        GoogleIAB.purchaseProduct(RemoveAdsSKU);
    }
    #endregion
}
