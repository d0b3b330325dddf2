// The host's scene list: Splash, then the car-and-hole game's Main, the rhythm demo's menu and
// its gameplay (which its code loads as "Main"), or the purchase demo's screens.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public const string DemoMenu = "DemoMenu";
        public const string IapDemo = "IapDemo";

        public static void Register(string game)
        {
            bool demo = game == "demo", iap = game == "iap";
            World.RegisterScene("Splash", () => BuildSplash(demo ? DemoMenu : iap ? IapDemo : "Main"));
            if (demo)
            {
                World.RegisterScene(DemoMenu, DemoScenes.BuildMenu);
                World.RegisterScene("Main", DemoScenes.BuildGamePlay);
            }
            else if (iap) World.RegisterScene(IapDemo, BuildIapDemo);
            else World.RegisterScene("Main", MainScene.Build);
        }

        /// <summary>The global object (GlobalData, AdHelper, InterstitialManager, GameGlobalServices) and the start script.</summary>
        public static void BuildSplash(string nextScene)
        {
            var global = new GameObject("GlobalData");
            global.AddComponent<Evvezo.Utils.AdHelper>();
            global.AddComponent<InterstitialManager>();
            global.AddComponent<GameGlobalServices>();
            new GameObject("SplashLoading").AddComponent<SplashLoading>().nextScene = nextScene;
        }

        /// <summary>"IapDemo": IAPManager (gem count, three prices, four buy buttons) and IapTest (buy and
        /// video buttons with their results). It follows Splash, which starts the ads IapTest's video needs.</summary>
        public static void BuildIapDemo()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = UiRoot.NewUI("Canvas", null);
            canvas.AddComponent<Canvas>();
            IAPManager shop = UiRoot.NewUI("IAPManager", canvas.transform).AddComponent<IAPManager>();
            foreach (string text in new[] { "txtGem", "txtGem50", "txtGem150", "txtGem2000" })
            {
                DemoScenes.Set(shop, text, UiRoot.NewText(shop.transform, text, ""));
            }
            UiRoot.NewButton(shop.transform, "Buy50Button", "Buy").onClick.AddListener(shop.OnClickBuy50);
            UiRoot.NewButton(shop.transform, "Buy150Button", "Buy").onClick.AddListener(shop.OnClickBuy150);
            UiRoot.NewButton(shop.transform, "Buy2000Button", "Buy").onClick.AddListener(shop.OnClickBuy2000);
            UiRoot.NewButton(shop.transform, "RemoveAdsButton", "Remove Ads").onClick.AddListener(shop.OnClickBuyRemoveAds);

            IapTest test = UiRoot.NewUI("IapTest", canvas.transform).AddComponent<IapTest>();
            test.buyTxt = UiRoot.NewText(test.transform, "buyTxt", "");
            test.adTxt = UiRoot.NewText(test.transform, "adTxt", "");
            UiRoot.NewButton(test.transform, "IapButton", "Buy").onClick.AddListener(test.IAPCLICK);
            UiRoot.NewButton(test.transform, "AdButton", "Video").onClick.AddListener(test.ShowAd);
        }
    }
}
