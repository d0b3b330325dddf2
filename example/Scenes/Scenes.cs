// The host's scene list: Splash, then the car-and-hole game's Main, or the rhythm demo's menu and
// its gameplay (which its code loads as "Main").
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        public const string DemoMenu = "DemoMenu";

        public static void Register(string game)
        {
            bool demo = game == "demo";
            World.RegisterScene("Splash", () => BuildSplash(demo ? DemoMenu : "Main"));
            if (demo)
            {
                World.RegisterScene(DemoMenu, DemoScenes.BuildMenu);
                World.RegisterScene("Main", DemoScenes.BuildGamePlay);
            }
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
    }
}
