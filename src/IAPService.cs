/*
 * Wraps the IAPUnity component. Init forwards product ID lists to IAPUnity, stores one init
 * callback and subscribes to IAPUnity's init, purchase and restore events. BuyItemWithProductID
 * maps an IAP_ITEM to a store product ID, starts the purchase and stores a single pending
 * callback. OnFinishPurchase later routes the result to that callback, raising the static
 * EventPurchaseSuccess first on success. isInit is set from IAPUnity's init result; until it is
 * true, GetLocalPriceString returns the caller's default price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Evvezo.Utils;


[RequireComponent(typeof(IAPUnity))]
public class IAPService : Singleton<IAPService>
{
    /// <summary>
    /// Becomes true only when IAPUnity reports a successful init. After a failed init it stays
    /// false, so a later Init call starts IAPUnity initialization again.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// Static, so subscribers receive the product ID of every successful purchase, whichever caller
    /// started it.
    /// </summary>
    public static OnPurchaseSuccess EventPurchaseSuccess;

    /// <summary>
    /// Holds one callback at a time. Each purchase with a non-null callback overwrites it, and it
    /// is not cleared after being invoked.
    /// </summary>
    private Action<bool> onFinishBuyProccess;
    private Action<bool> onInitProccess;

    public const string SUBCRIPTION_WEEK = "com.evvezo.magicpad.7days";
    public const string SUBCRIPTION_MONTH = "com.evvezo.magicpad.onemonth";
    public const string SUBCRIPTION_YEAR = "com.evvezo.magicpad.oneyear";
    public const string REMOVE_ADS_PRODUCT_ID = "com.evvezo.pamahole3d.noads";
    public const string SUBCRIPTION_THREE_MONTHS = "com.evvezo.magicpad.threemonths";
    public void InitIAPService()
    {
        // The non-consumable list is passed as null here, and the init result is only logged to
        // analytics as Successed or Failed.
        Singleton<IAPService>.Instance.Init(Singleton<ConfigManager>.Instance.ConfigGameSetting.CONSUMABLE_IAP, null, Singleton<ConfigManager>.Instance.ConfigGameSetting.SUBCRIPTION_IAP, onComplete =>
        {
            if (onComplete)
            {
                SingletonMono<AnalyticService>.Instance.LogEvent("Init_IAP", new Dictionary<string, object>() { { "Value", "Successed" } },ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            }
            else
            {
                SingletonMono<AnalyticService>.Instance.LogEvent("Init_IAP", new Dictionary<string, object>() { { "Value", "Failed" } },ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            }
        });
    }
    public void Init(List<string> listProductIDConsumable = null, List<string> listProductIDNonConsumable = null, List<string> listSubscriptionId = null, Action<bool> onComplete = null)
    {
        // Already initialized: success is reported synchronously, and a second call after success
        // does not subscribe the handlers again.
        if (isInit)
        {
            if (onComplete != null)
                onComplete(true);
            return;
        }

        IAPUnity.Instance.Init(listProductIDConsumable, listProductIDNonConsumable, listSubscriptionId);
        // The callback is stored, not invoked; OnFinishInit calls it when IAPUnity raises
        // onFinishInit.
        this.onInitProccess = onComplete;
        IAPUnity.Instance.onFinishInit += OnFinishInit;
        IAPUnity.Instance.onFinishPurchase += OnFinishPurchase;
        IAPUnity.Instance.onFinishAppleRestore += OnFinishAppleRestore;
    }

    //Buy
    public void BuyItemWithProductID(IAP_ITEM item, Action<bool> onComplete = null)
    {
        // The purchase starts before the callback is stored. A null onComplete keeps the previous
        // callback, so this purchase's result goes to that one.
        IAPUnity.Instance.BuyProductID(GetProductIdByType(item));
        if (onComplete != null)
            onFinishBuyProccess = onComplete;
    }

    public string GetLocalPriceString(string productId, string defaultPrice)
    {
        if (!isInit)
            return defaultPrice;

        // Once initialized there is no fallback: the IAPUnity price string is returned as is.
        return IAPUnity.Instance.GetProductLocalPriceString(productId);
    }

    public void RestorePurchased()
    {
        IAPUnity.Instance.RestorePurchases();
    }

    public bool IsPurachaseWithProductID(string productID, Action<bool> isPurchased = null)
    {
        return IAPUnity.Instance.IsPurchased(productID, isPurchased);
    }

    void OnFinishInit(bool isComplete)
    {
        isInit = isComplete;
        if (onInitProccess != null)
            onInitProccess(isComplete);
    }

    void OnFinishAppleRestore(bool result, string data)
    {
    }

    void OnFinishPurchase(bool result, string productID, string errorMessage)
    {
        if (result)
        {
            // The static event fires before the per-purchase callback, so global listeners see the
            // purchase first.
            EventPurchaseSuccess?.Invoke(productID);
            PurchaseSucceededProcess(result, productID);
        }
        else
        {
            PurchaseFailureProccess(productID, errorMessage);
        }
    }

    void PurchaseSucceededProcess(bool result, string productID)
    {
        if (onFinishBuyProccess != null)
            onFinishBuyProccess(result);
    }

    void PurchaseFailureProccess(string productID, string errorMessage)
    {
        Debug.LogError("[IAPService : ] " + errorMessage);
        // The failure reason arrives as text, so it is compared with the enum name of
        // DuplicateTransaction. A duplicate is reported as success only for IDs in IAPUnity's
        // non-consumable list; every other ID gets false.
        if (errorMessage == PurchaseFailureReason.DuplicateTransaction.ToString())
        {
            //restore if it's a non consumiable product inventory will lost
            if (IAPUnity.Instance.listProductIDNonConsumable.Contains(productID))
            {
                if (onFinishBuyProccess != null)
                    onFinishBuyProccess(true);
            }
            else if (onFinishBuyProccess != null)
                onFinishBuyProccess(false);
        }
        else if (onFinishBuyProccess != null)
        {
            onFinishBuyProccess(false);
        }
    }
    /// <summary>
    /// Shared field: an IAP_ITEM without a case returns whatever the previous call set, or null
    /// before any match.
    /// </summary>
    string productIdTemp;
    public delegate void OnPurchaseSuccess(string id);
    public string GetProductIdByType(IAP_ITEM item)
    {
        switch (item)
        {
            case IAP_ITEM.ONE_MONTH:
                productIdTemp = SUBCRIPTION_MONTH;
                break;
            case IAP_ITEM.ONE_YEAR:
                productIdTemp = SUBCRIPTION_YEAR;
                break;
            case IAP_ITEM.THREE_MONTHS:
                productIdTemp = SUBCRIPTION_THREE_MONTHS;
                break;
            case IAP_ITEM.REMOVE_ADS:
                productIdTemp = REMOVE_ADS_PRODUCT_ID;
                break;
        }
        return productIdTemp;
    }

    /// <summary>
    /// Every product ID yields 0. The result starts at 0, and the only case also assigns 0.
    /// </summary>
    public float GetUSDPrice(string productID)
    {
        float usdPrice = 0;
        switch (productID)
        {
            case IAPService.REMOVE_ADS_PRODUCT_ID:
                usdPrice = 0f;
                break;
        }
        return usdPrice;
    }
}
