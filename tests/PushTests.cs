// Local reminders and opening from a notification through the device stand-in, the
// native helpers and the tutorial flag.
using System.Collections.Generic;
using System.IO;
using Evvezo.Utils;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PushTests : WorldTest
    {
        /// <summary>
        /// AndroidDevice keeps its calls and notifications at type level, so each test starts from
        /// a reset device.
        /// </summary>
        public PushTests()
        {
            AndroidDevice.Reset();
        }

        static GameGlobalServices Services { get { return SingletonMono<GameGlobalServices>.Instance; } }

        [Fact]
        public void SplashSchedulesFourRewardReminders()
        {
            // Boot runs the Splash start, which clears the showing notifications and schedules
            // reminders 101 to 104.
            Boot();
            Assert.Contains("com.evvezo.push.LocalNotificationPlugin.clearAllShowingNotification", AndroidDevice.Calls);
            Assert.Equal(new[] { 101, 102, 103, 104 }, new SortedSet<int>(AndroidDevice.Notifications.Keys));
            int[] days = { 1, 2, 7, 30 }, ruby = { 5, 10, 20, 50 };
            for (int i = 0; i < 4; i++)
            {
                // Reminder 101 + i holds JSON whose delay is in seconds and whose extra_info is a
                // second JSON string. For example, i = 2 is id 103, with delay 7 × 86400 = 604800
                // and ruby 20.
                var data = JsonUtility.FromJson<GartaroNotificationData>(AndroidDevice.Notifications[101 + i]);
                Assert.Equal(days[i] * 86400, data.delay);
                Assert.Equal(ruby[i], JsonUtility.FromJson<GartaroPushExtraData>(data.extra_info).ruby);
            }
        }

        [Fact]
        public void OpeningANotificationGivesItsRubyAndABadPayloadChangesNothing()
        {
            Boot();
            int announced = 0;
            MessageBus.Instance.Subscribe(MessageBusType.ComebackFromPushWithExtraData, m => announced++);
            // The host's push command opens the stored notification with that id. Analytics log
            // open_from_push plus the notification's event name, ruby 5 is stored, and one
            // ComebackFromPushWithExtraData message goes out.
            Host.Execute("push 101");
            Assert.True(Logged("Analytic - open_from_push"));
            Assert.True(Logged("Analytic - open_push_1d_event"));
            Assert.Equal(5, Services.GetPushData().ruby);
            Assert.Equal(1, announced);

            // This extra_info is cut short, so parsing it throws. The exception is logged and the
            // event name still reaches analytics, but the stored ruby stays 5 and nothing is
            // announced.
            AndroidDevice.Notifications[900] = "{\"id\":900,\"event_name\":\"bad_event\",\"extra_info\":\"{ruby:\"}";
            Host.Execute("push 900");
            Assert.True(Logged("SetPushData Exception"));
            Assert.True(Logged("Analytic - bad_event"));
            Assert.Equal(5, Services.GetPushData().ruby);
            Assert.Equal(1, announced);

            // ResetPushData clears the stored data to null.
            Services.ResetPushData();
            Assert.Null(Services.GetPushData());
        }

        [Fact]
        public void MobileNativeServiceGoesThroughTheDevice()
        {
            MobileNativeService native = Singleton<MobileNativeService>.Instance;
            // A permission reads DENY until it is requested; one request grants every permission
            // in the array.
            Assert.Equal(AndroidPermissionStatus.DENY, native.CheckAndroidPermistion(MobileNativeService.RECORD_AUDIO));
            native.RequestAndroidPermision(new[] { MobileNativeService.RECORD_AUDIO, MobileNativeService.WRITE_EXTERNAL_STORAGE });
            Assert.Equal(AndroidPermissionStatus.GRANTED, native.CheckAndroidPermistion(MobileNativeService.RECORD_AUDIO));
            Assert.Equal(AndroidPermissionStatus.GRANTED, native.CheckAndroidPermistion(MobileNativeService.WRITE_EXTERNAL_STORAGE));

            Assert.True(Directory.Exists(native.GetTempolaryCachePath()));
            // The external folder exists after the call, and its path ends with the requested
            // name.
            string external = native.GetFullExternalPath("Songs");
            Assert.True(Directory.Exists(external) && external.EndsWith("Songs"));
            File.WriteAllText(Path.Combine(external, "a.mp3"), "12345");
            // The file info is JSON carrying the given song name and the file's byte count, which
            // is 5 for "12345".
            string info = native.GetFileInfoFromUnity(Path.Combine(external, "a.mp3"), true, "Song A");
            Assert.Contains("\"songName\":\"Song A\"", info);
            Assert.Contains("\"size\":5", info);
            native.GotoSetting();
            Assert.True(Logged("app settings opened"));

            Assert.Equal(30, native.GetAndroidSDKVersion());
            Assert.Equal(256, native.GetBufferSize());
            // The buffer size follows the device's SDK level and output frames per buffer: the
            // defaults give 256, while SDK 16 with "128" gives 512.
            AndroidDevice.SdkLevel = 16;
            AndroidDevice.OutputFramesPerBuffer = "128";
            Assert.Equal(512, native.GetBufferSize());
        }

        [Fact]
        public void TutorialFlagReadsOneUntilFinished()
        {
            // With no saved value, CheckPlayTutorial returns 1. SetFinishTutorial writes its
            // argument under the Beat_Maker_Tutorial key, which both later reads see.
            Assert.Equal(1, Services.CheckPlayTutorial());
            Services.SetFinishTutorial(0);
            Assert.Equal(0, Services.CheckPlayTutorial());
            Assert.Equal(0, PlayerPrefs.GetInt("Beat_Maker_Tutorial", 1));
        }
    }
}
