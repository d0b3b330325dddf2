// Ads, purchases and their screens from the Splash start, over the IronSource and store stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Evvezo.Utils;
using Example;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests run on WorldTest's simulated frames: the constructor clears the process-wide store
    /// singletons and Logic's static ad counters before each test, and Dispose puts the stub
    /// switches back after it.
    /// </summary>
    public class AdsAndPurchaseTests : WorldTest
    {
        // The store singletons live for the process; each test starts from a fresh app's.
        public AdsAndPurchaseTests()
        {
            Fresh<IAPService>();
            Fresh<IAPUnity>();
            // The analytics records and Logic's interstitial counters are statics too, so they are
            // zeroed here, or an earlier test's games and rewarded video would gate this test's
            // ads.
            FirebaseAnalytics.Recorded.Clear();
            Logic.gamesBeforeInterstitial = 0;
            Logic.lastRewardedVideoTime = 0;
        }

        public override void Dispose()
        {
            // xUnit calls Dispose after each test even when an assertion fails, so a test that
            // turns on Paid or NoFill cannot leave later tests paying or without fill.
            UnityPurchasing.Paid = false;
            IronSource.NoFill = false;
            base.Dispose();
        }

        /// <summary>
        /// Clears Singleton&lt;T&gt;'s private static field by name, so no earlier test's object
        /// remains there; if the field were renamed, GetField would give null and SetValue would
        /// throw.
        /// </summary>
        static void Fresh<T>() where T : new() { typeof(Singleton<T>).GetField("singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); }

        static void Set(object o, string field, object value) { o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value); }

        static IAPService Store { get { return Singleton<IAPService>.Instance; } }

        [Fact]
        public void RewardVideoWatchedOnceCountedAndFailsWithoutFill()
        {
            Boot();
            Assert.Contains("Ads - Listed IronSource as an interstitial provider", World.Logs);
            Assert.Contains("Ads - Listed IronSource as a rewarded video provider", World.Logs);
            // The counters show which callback ran; a second of frames lets the filled video
            // finish, and the count is kept both in PlayerPrefs and as an analytics user property.
            int watched = 0, failed = 0;
            AdHelper.Instance.ShowRewardVideo(RewardType.Ruby, () => watched++, () => failed++);
            World.Run(1f);
            Assert.Equal(1, watched);
            Assert.Equal(0, failed);
            Assert.Equal(1, PlayerPrefs.GetInt("reward_video_count"));
            Assert.Contains("property:reward_video_count=1", FirebaseAnalytics.Recorded);

            // With NoFill on, the second request is expected to end in the failure callback only,
            // within 30 seconds of frames, while watched stays at 1.
            IronSource.NoFill = true;
            AdHelper.Instance.ShowRewardVideo(RewardType.Ruby, () => watched++, () => failed++);
            World.Run(30f);
            Assert.Equal(1, watched);
            Assert.Equal(1, failed);
        }

        [Fact]
        public void InterstitialShowsOnlyPastItsGatesAndCloseResetsGames()
        {
            Boot();
            Logic.gamesBeforeInterstitial = 3;
            // After a minute of frames, each of the next four calls meets one gate: a VIP player,
            // the no-ads preference, a rewarded video ten seconds ago, then two games where three
            // were set; none may reach IronSource, and both no-ads paths log their own line.
            World.Run(60f);
            SingletonMono<PlayerDataService>.Instance.GetPlayerData().VipUser = true;
            AdHelper.Instance.ShowInterstitial();
            SingletonMono<PlayerDataService>.Instance.GetPlayerData().VipUser = false;
            PlayerPrefs.SetInt("noads", 1);
            AdHelper.Instance.ShowInterstitial();
            PlayerPrefs.SetInt("noads", 0);
            Logic.lastRewardedVideoTime = Time.realtimeSinceStartup - 10f;
            AdHelper.Instance.ShowInterstitial();
            Logic.lastRewardedVideoTime = 0;
            Logic.gamesBeforeInterstitial = 2;
            AdHelper.Instance.ShowInterstitial();
            World.Run(1f);
            Assert.True(Logged("Ads - Player has purchased No Ads"));
            Assert.True(Logged("Ads pp- Player has purchased No Ads"));
            Assert.False(Logged("IronSource: show interstitial"));

            // InterstitialManager asks once three games have started and ended.
            Logic.gamesBeforeInterstitial = 3;
            InterstitialManager manager = InterstitialManager.Instance;
            for (int i = 0; i < 3; i++) manager.OnGameStart();
            manager.OnGameEnd();
            manager.OnGameEnd();
            World.Run(1f);
            Assert.False(Logged("IronSource: show interstitial"));
            // The third end completes the count; within a second the ad is shown and closed, which
            // sets gamesBeforeInterstitial back to 0 and adds one to interstitial_count.
            manager.OnGameEnd();
            World.Run(1f);
            Assert.True(Logged("IronSource: show interstitial, ready = True"));
            Assert.True(Logged("Ads - Interstitial closed"));
            Assert.Equal(0, Logic.gamesBeforeInterstitial);
            Assert.Equal(1, PlayerPrefs.GetInt("interstitial_count"));
            // The shown ad starts the manager's count of games over.
            int triggers = World.Logs.Count(l => l == "Ads - Trigger interstitial");
            manager.OnGameStart();
            manager.OnGameEnd();
            Assert.Equal(triggers, World.Logs.Count(l => l == "Ads - Trigger interstitial"));
            // Right after a shown ad, a direct call with three games counted is still held back
            // and logs the waiting message, spelled as the code logs it.
            Logic.gamesBeforeInterstitial = 3;
            AdHelper.Instance.ShowInterstitial();
            Assert.True(Logged("Ads - Intersitial should wait for"));
        }

        [Fact]
        public void AWatchedVideoSkipsTheNextInterstitialAndALoadFailingThreeTimesIsReported()
        {
            Boot();
            World.Run(60f);
            // The rewarded video watched here makes the next interstitial call pass without
            // showing; the call after it shows one.
            AdHelper.Instance.ShowRewardVideo();
            World.Run(1f);
            Logic.gamesBeforeInterstitial = 3;
            AdHelper.Instance.ShowInterstitial();
            World.Run(1f);
            Assert.False(Logged("IronSource: show interstitial"));
            AdHelper.Instance.ShowInterstitial();
            // NoFill is turned on after the call but before frames run, so the ad loaded earlier
            // still shows as ready while later loads find no fill; after a minute of such failures
            // the next call logs the complete failure.
            IronSource.NoFill = true;
            World.Run(1f);
            Assert.True(Logged("IronSource: show interstitial, ready = True"));

            World.Run(60f);
            Logic.gamesBeforeInterstitial = 3;
            AdHelper.Instance.ShowInterstitial();
            World.Run(1f);
            Assert.True(Logged("Ads - Opening interstitial completely failed"));
        }

        [Fact]
        public void StoreInitLogsTheInitIapEvent()
        {
            Boot();
            // Boot alone sets up the store, which records the Init_IAP event and logs its result,
            // spelled as the code writes it.
            Assert.Contains("event:Init_IAP", FirebaseAnalytics.Recorded);
            Assert.True(Logged("Value=Successed"));
        }

        [Fact]
        public void PaidStoreBuysAndRestoresDuplicateNonConsumable()
        {
            // No Boot here: the store is set up directly with only the no-ads product, and Paid is
            // switched on afterwards so that the purchase itself succeeds.
            Store.Init(null, new List<string> { IAPService.REMOVE_ADS_PRODUCT_ID }, null);
            World.Run(0.1f);
            UnityPurchasing.Paid = true;
            var results = new List<bool>();
            Store.BuyItemWithProductID(IAP_ITEM.REMOVE_ADS, results.Add);
            World.Run(0.1f);
            Assert.True(Store.IsPurachaseWithProductID(IAPService.REMOVE_ADS_PRODUCT_ID));
            // Buying the same non-consumable again gives a DuplicateTransaction, which still
            // reaches the callback as success, so both results are true.
            Store.BuyItemWithProductID(IAP_ITEM.REMOVE_ADS, results.Add);
            World.Run(0.1f);
            Assert.True(Logged("[IAPService : ] DuplicateTransaction"));
            Assert.Equal(new[] { true, true }, results);
        }

        [Fact]
        public void NoAdsButtonStaysWhenUnpaidAndHidesWhenStored()
        {
            Boot();
            Button noAds = UiRoot.NewButton(null, "NoAdsButton", "No Ads");
            UiManager ui = new GameObject("UiManager").AddComponent<UiManager>();
            ui.noAdsBtn = noAds;
            // One frame lets the new UiManager start before the click; unpaid, the purchase fails,
            // the button stays and noads stays 0, while with noads at 1 the same click hides the
            // button.
            World.Step();
            ui.NoAdsClick();
            World.Run(0.1f);
            Assert.True(noAds.gameObject.activeSelf);
            Assert.True(Logged("[UiManager] iap failed!"));
            Assert.Equal(0, PlayerPrefs.GetInt("noads"));

            PlayerPrefs.SetInt("noads", 1);
            ui.NoAdsClick();
            World.Run(0.1f);
            Assert.False(noAds.gameObject.activeSelf);
        }

        [Fact]
        public void IapDemoScreensShowPricesAndUnpaidResults()
        {
            // Boots the iap start instead of the game; the label is compared with the service's
            // own price for the three-month subscription, falling back to $0.99, and an unpaid
            // consumable buy leaves the gems at 0.
            Boot("iap");
            Func<string, string> text = name => Host.Find(name).GetComponent<Text>().text;
            Assert.Equal(Store.GetLocalPriceString(IAPService.SUBCRIPTION_THREE_MONTHS, "$0.99"), text("txtGem50"));
            Host.Click("Buy50Button");
            World.Run(0.1f);
            Assert.Equal("0", text("txtGem"));
            Assert.True(Logged("[IapDemo: ] buy iap consumable False"));
        }

        [Fact]
        public void CountDownRenewsOnlyAnExpiredSubscriptionUnpaid()
        {
            Boot();
            PlayerIapModel iap = SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData;
            // One active day begun now has not run out, so no renewal is bought; moved two days
            // back it has, and the unpaid renewal leaves TimeBegin and TimeDayActive unchanged and
            // sends no renew event.
            iap.IdIap = IAPService.SUBCRIPTION_MONTH;
            iap.TimeDayActive = 1;
            iap.TimeBegin = DateTime.Now;
            SingletonMono<IapCountDown>.Instance.CheckTimeCoutDown();
            World.Run(0.1f);
            Assert.False(Logged("Store: purchase"));

            DateTime begin = iap.TimeBegin = DateTime.Now.AddDays(-2);
            SingletonMono<IapCountDown>.Instance.CheckTimeCoutDown();
            World.Run(0.1f);
            Assert.True(Logged("Store: purchase " + IAPService.SUBCRIPTION_MONTH + " (unpaid)"));
            Assert.Equal(begin, iap.TimeBegin);
            Assert.Equal(1, iap.TimeDayActive);
            Assert.DoesNotContain("event:VIP_Renew_Month", FirebaseAnalytics.Recorded);
        }
    }
}
