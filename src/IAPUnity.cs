/*
 * Init must run first: it registers the ids and starts store setup, whose result arrives later
 * through OnInitialized or OnInitializeFailed and is passed on by onFinishInit. Until
 * OnInitialized stores the controller and extensions, BuyProductID and RestorePurchases only log
 * and return, and IsPurchased answers false. Each purchase ends in ProcessPurchase or
 * OnPurchaseFailed, both reported through onFinishPurchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Evvezo.Utils;

/// <summary>
/// Store listener behind IAPService: registers the products with Unity IAP and reports init,
/// purchase and restore results through its events. A failed purchase reports the
/// PurchaseFailureReason's name as the error.
/// </summary>
public class IAPUnity : Singleton<IAPUnity>, IStoreListener
{
    public event Action<bool> onFinishInit;
    /// <summary>
    /// Arguments: success, product id, and the failure reason's name (null on success).
    /// </summary>
    public event Action<bool, string, string> onFinishPurchase;
    public event Action<bool, string> onFinishAppleRestore;

    /// <summary>
    /// Filled by Init, which appends without clearing, so a second Init adds the ids again.
    /// </summary>
    public List<string> listProductIDNonConsumable = new List<string>();

    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;

    public void Init(List<string> listProductIDConsumable, List<string> listProductIDNonConsumable, List<string> listSubscriptionId)
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        AddProducts(builder, listProductIDConsumable, ProductType.Consumable);
        AddProducts(builder, listProductIDNonConsumable, ProductType.NonConsumable);
        AddProducts(builder, listSubscriptionId, ProductType.Subscription);
        if (listProductIDNonConsumable != null)
            this.listProductIDNonConsumable.AddRange(listProductIDNonConsumable);

        // Asynchronous: this object receives the outcome through its IStoreListener callbacks.
        UnityPurchasing.Initialize(this, builder);
    }

    void AddProducts(ConfigurationBuilder builder, List<string> ids, ProductType type)
    {
        if (ids == null)
            return;
        foreach (string id in ids)
            builder.AddProduct(id, type);
    }

    public void BuyProductID(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("[IAPUnity] BuyProductID " + productId + " failed: not initialized");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public string GetProductLocalPriceString(string productId)
    {
        // Empty string for an id the store does not know.
        Product product = storeController.products.WithID(productId);
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    public void RestorePurchases()
    {
        if (storeController == null)
        {
            Debug.Log("[IAPUnity] RestorePurchases failed: not initialized");
            return;
        }
        // Uses the Apple restore extension; the callback passes the store's result flag on with an
        // empty message.
        storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            Debug.Log("[IAPUnity] RestorePurchases: " + result);
            onFinishAppleRestore?.Invoke(result, string.Empty);
        });
    }

    /// <summary>
    /// True only after init and for a product that has a receipt; the optional callback gets the
    /// same value at once, before the return.
    /// </summary>
    public bool IsPurchased(string productId, Action<bool> isPurchased = null)
    {
        Product product = storeController != null ? storeController.products.WithID(productId) : null;
        bool result = product != null && product.hasReceipt;
        isPurchased?.Invoke(result);
        return result;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("[IAPUnity] OnInitialized");
        storeController = controller;
        storeExtensionProvider = extensions;
        onFinishInit?.Invoke(true);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("[IAPUnity] OnInitializeFailed: " + error);
        onFinishInit?.Invoke(false);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("[IAPUnity] ProcessPurchase: " + e.purchasedProduct.definition.id);
        onFinishPurchase?.Invoke(true, e.purchasedProduct.definition.id, null);
        // Complete tells Unity IAP the transaction is finished, so it is not delivered again;
        // subscribers of onFinishPurchase have already run by then.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("[IAPUnity] OnPurchaseFailed: " + product.definition.id + " " + failureReason);
        onFinishPurchase?.Invoke(false, product.definition.id, failureReason.ToString());
    }
}
