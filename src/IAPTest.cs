/*
 * Provides a test panel for purchases and ads. One button buys the remove-ads product and shows
 * the result, and another plays a rewarded video and shows whether it was watched.
 */
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

public class IapTest : MonoBehaviour
{
    public Text buyTxt;
    public Text adTxt;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void IAPCLICK()
    {
        Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.REMOVE_ADS,IapSuccess);
    }

    /// <summary>
    /// Callback passed to the purchase request; completed is false for any failed purchase.
    /// </summary>
    public void IapSuccess(bool completed)
    {
        if(completed)
        {
            buyTxt.text = "Success!";
        } else
        {
            buyTxt.text = "failed!";
        }
    }

    public void ShowAd()
    {
        // The first callback runs when the video is watched, and the second runs on failure.
        AdHelper.Instance.ShowRewardVideo(RewardType.Ruby,()=> {
            adTxt.text = "watched!";
        },()=> {
            adTxt.text = "failed!";
        });
    }
}
