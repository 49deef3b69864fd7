// Stand-in for the Google Play billing plugin, which can't be had here, nor a store. It answers
// unpaid: a purchase fails unless a test's own call to Pay has paid for that sku.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
    public string title;
}

public static class GoogleIABManager
{
    public static Action billingSupportedEvent;
    public static Action<string> billingNotSupportedEvent;
    public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static Action<string> queryInventoryFailedEvent;
    public static Action<GooglePurchase> purchaseSucceededEvent;
    public static Action<string, int> purchaseFailedEvent;
}

public static class GoogleIAB
{
    static readonly HashSet<string> paid = new HashSet<string>();
    static readonly HashSet<string> owned = new HashSet<string>();

    internal static void Reset()
    {
        paid.Clear();
        owned.Clear();
        GoogleIABManager.billingSupportedEvent = null;
        GoogleIABManager.billingNotSupportedEvent = null;
        GoogleIABManager.queryInventorySucceededEvent = null;
        GoogleIABManager.queryInventoryFailedEvent = null;
        GoogleIABManager.purchaseSucceededEvent = null;
        GoogleIABManager.purchaseFailedEvent = null;
    }

    // For tests only: pays for the sku, so that the next purchase of it goes through.
    public static void Pay(string sku)
    {
        paid.Add(sku);
    }

    public static void init(string publicKey)
    {
        StandIn.nextFrame.Add(() => GoogleIABManager.billingSupportedEvent?.Invoke());
    }

    public static void queryInventory(string[] skus)
    {
        List<GooglePurchase> purchases = owned.Select(sku => new GooglePurchase { productId = sku }).ToList();
        GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, skus.Select(sku => new GoogleSkuInfo { title = sku }).ToList());
    }

    public static void purchaseProduct(string sku)
    {
        if (!paid.Remove(sku))
        {
            GoogleIABManager.purchaseFailedEvent?.Invoke("not paid for " + sku, 1);
            return;
        }
        owned.Add(sku);
        GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
    }
}
