// The message bus, analytics routing, remote config, player data across runs and the
// off-thread file save, through the Splash start where the job begins there.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Evvezo.Utils;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

namespace Tests
{
    public class CoreServicesTests : WorldTest
    {
        /// <summary>
        /// Each handler tags what it records, so the final list shows both which handler ran and
        /// the data it was given.
        /// </summary>
        [Fact]
        public void AnnouncedMessageReachesOnlyItsTypesSubscribersUntilUnsubscribed()
        {
            var got = new List<string>();
            Action<Message> onLanguage = m => got.Add("language " + m.data);
            Action<Message> onPush = m => got.Add("push " + m.data);
            MessageBus.Instance.Subscribe(MessageBusType.LanguageChanged, onLanguage);
            MessageBus.Instance.Subscribe(MessageBusType.ComebackFromPushWithExtraData, onPush);

            MessageBus.Annouce(new Message(MessageBusType.LanguageChanged, 2));
            // Unsubscribing between the two LanguageChanged announcements leaves only the value 2
            // expected. The XPChanged announcement has no subscriber here, and the push handler
            // stays silent because no push message is announced.
            MessageBus.Instance.Unsubscribe(MessageBusType.LanguageChanged, onLanguage);
            MessageBus.Annouce(new Message(MessageBusType.LanguageChanged, 3));
            MessageBus.Annouce(new Message(MessageBusType.XPChanged, 4));

            Assert.Equal(new[] { "language 2" }, got);
        }

        [Fact]
        public void EventsReachTheBackendsTheirModuleNames()
        {
            // Clearing every recorder first keeps events from earlier tests out of the exact
            // sequences asserted below.
            UnityAnalytics.Recorded.Clear(); FirebaseAnalytics.Recorded.Clear(); AppsFlyer.Recorded.Clear(); FB.Recorded.Clear();
            var parameters = new Dictionary<string, object> { { "level", 3 }, { "mode", "hard" } };
            AnalyticService.Instance.LogEvent("no_af", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            AnalyticService.Instance.LogEvent("all", null, ANALYTIC_MODULE.ALL);
            // A combination spelling AppsFlyer short still reaches it.
            AnalyticService.Instance.LogEvent("u_af_fb", null, ANALYTIC_MODULE.UNITY_APPFLYER_FACEBOOK);

            // Unity and Facebook are expected to receive all three events. Firebase receives only
            // the first two, prefixed with "event:". AppsFlyer receives every event except
            // "no_af".
            Assert.Equal(new[] { "no_af", "all", "u_af_fb" }, UnityAnalytics.Recorded);
            Assert.Equal(new[] { "event:no_af", "event:all" }, FirebaseAnalytics.Recorded);
            Assert.Equal(new[] { "no_af", "all", "u_af_fb" }, FB.Recorded);
            Assert.Equal(new[] { "all", "u_af_fb" }, AppsFlyer.Recorded);
            // The parameters are expected in the log as key=value pairs, in the order they were
            // added to the dictionary.
            Assert.True(Logged("params: level=3, mode=hard"));
        }

        [Fact]
        public void SplashLogsEveryStepAndRemoteConfigComesFromTheDefaultsFile()
        {
            // Boot runs the Splash start. The loop then requires a log line for every
            // SplashLoadingStatus value except None.
            Boot();
            foreach (SplashLoadingStatus step in Enum.GetValues(typeof(SplashLoadingStatus)))
                if (step != SplashLoadingStatus.None) Assert.Contains("Splash - " + step, World.Logs);
            // Remote config values come back as strings taken from the defaults file, and the
            // boolean flag is read through FirebaseManager.
            Assert.Equal("15", FirebaseRemoteConfig.GetValue("frenzy_combo_count").StringValue);
            Assert.Equal("50,100,150,200,300", FirebaseRemoteConfig.GetValue("daily_reward_coins").StringValue);
            Assert.True(SingletonMono<FirebaseManager>.Instance.GetBoolValueRemoteConfig("IsInterstitialEnable"));
            // InterstitialManager's OnRemoteFetchComplete handler ran.
            Assert.True(Logged("OnRemoteFetchComplete : True"));
        }

        [Fact]
        public void PlayerDataSetInOneRunIsReadBackAfterRestart()
        {
            Boot();
            PlayerDataModel data = SingletonMono<PlayerDataService>.Instance.GetPlayerData();
            data.RemoveAds = true;
            data.SongData.Add(new PlayerSongModel { id = "neon_drive", score = 1200 });
            // PlayerPrefs is read directly after Quit and before any restart, so the RemoveAds
            // flag must already have been written during the first run.
            World.Quit();
            Application.persistentDataPath = DataPath;
            Assert.True(JsonUtility.FromJson<PlayerDataModel>(PlayerPrefs.GetString("player_data")).RemoveAds);
            // The IAP info is set between the runs, after Quit and before the second Boot. The
            // second run is expected to return the id, the day count of 30, and a begin date of
            // today.
            SingletonMono<PlayerDataService>.Instance.SetInfoBuyIap("vip_month", 30);

            Boot();
            Assert.True(SingletonMono<PlayerDataService>.Instance.IsInit());
            data = SingletonMono<PlayerDataService>.Instance.GetPlayerData();
            Assert.True(data.RemoveAds);
            Assert.Equal(1200, Assert.Single(data.SongData).score);
            Assert.Equal("vip_month", data.iapData.IdIap);
            Assert.Equal(30, data.iapData.TimeDayActive);
            Assert.Equal(DateTime.Now.Date, data.iapData.TimeBegin.Date);
        }

        [Fact]
        public void SaveFileInOtherThreadWritesWithoutTheLoop()
        {
            string encoded = Path.Combine(DataPath, "songs", "a", "data.txt"), plain = Path.Combine(DataPath, "plain.txt");
            // "héllo" has a non-ASCII letter, so the encoding is checked. With true, the file must
            // hold Base64 of the UTF-8 bytes; with false, the text is written as it is. The
            // encoded target also sits under the nested folders songs/a.
            SingletonMono<GameGlobalServices>.Instance.SaveFileInOtherThread("héllo", encoded, true);
            SingletonMono<GameGlobalServices>.Instance.SaveFileInOtherThread("héllo", plain, false);

            // No frame runs while waiting: the write happens on its own thread.
            var clock = Stopwatch.StartNew();
            // A file only counts as written once it is non-empty, so a created but still empty
            // file cannot end the wait. The loop polls every 10 ms for up to 5 s and never steps a
            // frame.
            Func<string, bool> written = f => File.Exists(f) && new FileInfo(f).Length > 0;
            while (!(written(encoded) && written(plain)) && clock.ElapsedMilliseconds < 5000) Thread.Sleep(10);
            Assert.Equal("héllo", Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(encoded))));
            Assert.Equal("héllo", File.ReadAllText(plain));
        }
    }
}
