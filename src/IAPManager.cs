/*
 * Demo purchase screen. On Start it adds the three subscription product IDs to
 * SubscriptionProductIDs, initializes the IAPService singleton with the three lists, and fills the
 * three price labels once the service reports back. Each OnClickBuy method asks IAPService to buy
 * one IAP_ITEM and passes its matching OnComplete method. On success that handler changes the
 * shared gem counter and refreshes txtGem. The gem field is reset to 0 at the end of Start and is
 * not saved here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Evvezo.Utils;

public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Running total shown in txtGem; only Start and the purchase completion handlers change it.
    /// </summary>
    [SerializeField] int gem;
    [SerializeField] Text txtGem;
    [SerializeField] Text txtGem50;
    [SerializeField] Text txtGem150;
    [SerializeField] Text txtGem2000;

    /// <summary>
    /// These lists are handed to IAPService.Init. The consumable and non-consumable lists stay as
    /// they were filled in the Inspector, because Start adds nothing to them.
    /// </summary>
    public List<string> ConsumableProductIDs = new List<string>();
    public List<string> NonConsumableProductIDs = new List<string>();
    public List<string> SubscriptionProductIDs = new List<string>();

    // Start is called before the first frame update
    public void Start()
    {
        Debug.LogError("[IapDemo: ] init iap");
        SubscriptionProductIDs.Add(IAPService.SUBCRIPTION_THREE_MONTHS);
        SubscriptionProductIDs.Add(IAPService.SUBCRIPTION_MONTH);
        SubscriptionProductIDs.Add(IAPService.SUBCRIPTION_YEAR);

        // The callback's success flag is ignored, so the labels are set whether init succeeded or
        // not. If init failed, isInit stays false and each GetLocalPriceString returns the "$0.99"
        // fallback. If the service was already initialized, this callback runs at once, before gem
        // is reset.
        Singleton<IAPService>.Instance.Init(ConsumableProductIDs, NonConsumableProductIDs, SubscriptionProductIDs, onComplete =>
        {
            Debug.LogError("[IapDemo: ]  init iap success");

            string price50 = Singleton<IAPService>.Instance.GetLocalPriceString(IAPService.SUBCRIPTION_THREE_MONTHS, "$0.99");
            string price150 = Singleton<IAPService>.Instance.GetLocalPriceString(IAPService.SUBCRIPTION_MONTH, "$0.99");
            string price2000 = Singleton<IAPService>.Instance.GetLocalPriceString(IAPService.SUBCRIPTION_YEAR, "$0.99");

            txtGem50.text = price50.ToString();
            txtGem150.text = price150.ToString();
            txtGem2000.text = price2000.ToString();
        });

        gem = 0;
        txtGem.text = gem.ToString();
    }
    
    public void OnClickBuy50()
    {
        Debug.LogError("[IapDemo: ] on touch three month");
        // IAPService keeps only the latest completion callback. If another purchase starts before
        // this one finishes, both results go to the newer handler.
        Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.THREE_MONTHS, OnCompleteBuy50);
    }
    public void OnCompleteBuy50(bool isSuccess)
    {
        Debug.LogError("[IapDemo: ] buy iap consumable " + isSuccess);
        if (isSuccess)
        {
            // Example: gem goes from 0 to 50 after one successful purchase; a failure leaves the
            // count unchanged.
            gem += 50;
            txtGem.text = gem.ToString();
        }
        else
        {
            //Fail
        }
    }

    public void OnClickBuy150()
    {
        Debug.LogError("[IapDemo: ] on touch one month");
        Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.ONE_MONTH, OnCompleteBuy150);
    }
    public void OnCompleteBuy150(bool isSuccess)
    {
        Debug.LogError("[IapDemo: ] buy iap non consumable " + isSuccess);
        if (isSuccess)
        {
            gem += 150;
            txtGem.text = gem.ToString();
        }
        else
        {
            //Fail
        }
    }

    public void OnClickBuy2000()
    {
        Debug.LogError("[IapDemo: ] on touch one year");
        Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.ONE_YEAR, OnCompleteBuy2000);
    }
    public void OnCompleteBuy2000(bool isSuccess)
    {
        Debug.LogError("[IapDemo: ] buy iap consumable " + isSuccess);
        if (isSuccess)
        {
            gem += 2000;
            txtGem.text = gem.ToString();
        }
        else
        {
            //Fail
        }
    }

    public void OnClickBuyRemoveAds()
    {
        Debug.LogError("[IapDemo: ] on touch one year");
        Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.REMOVE_ADS, OnCompleteBuyRemoveAds);
    }
    public void OnCompleteBuyRemoveAds(bool isSuccess)
    {
        Debug.LogError("[IapDemo: ] buy iap non consumable " + isSuccess);
        if (isSuccess)
        {
            // Unlike the other handlers this one subtracts. Starting from 0, the counter becomes
            // -100, since no balance is checked. It also sets RemoveAds on the player data
            // returned by PlayerDataService.
            gem -= 100;
            txtGem.text = gem.ToString();
            SingletonMono<PlayerDataService>.Instance.GetPlayerData().RemoveAds = true;
        }
        else
        {
            //Fail
        }
    }
}
