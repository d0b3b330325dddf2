// The car-and-hole game and its rewarded videos from the host's Splash start, through the Main
// scene the host builds.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Example;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Each test boots the host's Splash start, drives it through Host clicks, drags, touches, keys
    /// and trigger hits, advances frames with World.Run or World.Step, and reads results from
    /// PlayerPrefs, the scene, Animator records, analytics records and logs.
    /// </summary>
    public class CarGameTests : WorldTest
    {
        /// <summary>A closed port on this machine: the daily reward gets no date.</summary>
        public const string NoServer = "http://127.0.0.1:9/";
        /// <summary>
        /// The culture that Dispose sets back after the daily reward test switches the device
        /// culture to French.
        /// </summary>
        static readonly CultureInfo DeviceCulture = CultureInfo.CurrentCulture;

        // No run of the tests asks an outside address for the date.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void NoOutsideDateServer() { Environment.SetEnvironmentVariable("DATE_SERVER_URL", NoServer); }

        public CarGameTests()
        {
            // Logic's score, lost flag and ad counter, and the analytics and vibration records,
            // are statics that would otherwise carry over from an earlier test.
            Logic.score = 0;
            Logic.lost = false;
            Logic.gamesBeforeInterstitial = 0;
            FirebaseAnalytics.Recorded.Clear();
            Vibration.Recorded.Clear();
        }

        public override void Dispose()
        {
            // Puts back what tests may change: the culture, the ad fill switch, and the date
            // server address that the daily reward test points at its own server.
            CultureInfo.CurrentCulture = DeviceCulture;
            IronSource.NoFill = false;
            Environment.SetEnvironmentVariable("DATE_SERVER_URL", NoServer);
            base.Dispose();
        }

        static GameObject Go(string name) { return Host.Find(name); }
        static string Txt(string name) { return Go(name).GetComponent<Text>().text; }
        static bool Active(string name) { return Go(name).activeInHierarchy; }
        static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }
        /// <summary>
        /// The Music object carries the level's AudioSources; the run test expects the first to
        /// play aloud and the second to be muted.
        /// </summary>
        static AudioSource[] Music { get { return Go("Music").GetComponents<AudioSource>(); } }
        static bool Sent(string evt) { return FirebaseAnalytics.Recorded.Contains("event:" + evt); }
        static void Hit(string a, string b, int times = 1) { for (int i = 0; i < times; i++) Host.Hit(a, b); }

        /// <summary>
        /// A tenth of a second after Start lets the run begin before the test acts.
        /// </summary>
        static void StartRun()
        {
            Boot();
            Host.Click("StartButton");
            World.Run(0.1f);
        }

        [Fact]
        public void MainSceneRunsASecondWithoutErrors()
        {
            StartRun();
            Assert.True(Logged("params: name=StartButton"));
            World.Run(1f);
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.DoesNotContain(World.Logs, l => l.StartsWith("Error") || l.StartsWith("Exception"));
        }

        [Fact]
        public void LevelSelectListsSongsInOrderWithLocksStarsAndLoadsTheLevel()
        {
            // Set before Boot so the song list reads them: two stars on normal level 0 and hard
            // level 0 unlocked; normal level 1 has neither, so its button is expected to be
            // locked.
            PlayerPrefs.SetInt("normalstar0", 2);
            PlayerPrefs.SetInt("hardlvlunlocked0", 1);
            Boot();
            Host.Click("SongsButton");
            Transform normal = Go("NormalList").transform;
            Assert.Equal(new[] { "1. Neon Drive", "2. Night Traffic", "3. Highway Pulse" },
                normal.Cast<Transform>().Select(t => t.GetComponent<SongBtn>().nameTxt.text));
            SongBtn first = normal.GetChild(0).GetComponent<SongBtn>(), second = normal.GetChild(1).GetComponent<SongBtn>();
            Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, new[] { first.star1, first.star2, first.star3 }.Select(i => i.sprite.name));
            Assert.Equal("SongLocked", second.GetComponent<Image>().sprite.name);
            Assert.False(second.GetComponent<Button>().interactable);
            Assert.True(first.selectedImg.enabled);

            // With the hard list shown, the clicked song button loads hard level 0: two clips at
            // pitch 1.2, the menu's lane switch frequency, heavy share and lane order, and 16 beat
            // keys.
            Host.Click("HardTab");
            Assert.False(Active("NormalList"));
            Assert.True(Active("HardList"));
            Host.Click("SongBtn(Clone)");
            Assert.Equal("hard", PlayerPrefs.GetString("activedifficulty"));
            Assert.Equal(0, PlayerPrefs.GetInt("activelvl"));
            Assert.Equal(new[] { "Neon Drive 1", "Neon Drive 2" }, Music.Select(m => m.clip.name));
            Assert.All(Music, m => Assert.Equal(1.2f, m.pitch));
            SongSelectMenu menu = One<SongSelectMenu>();
            Assert.Equal(2f, menu.switch_line_frequency);
            Assert.Equal(50f, menu.heavy_percent);
            Assert.StartsWith("1,1,1,-1,2,2", menu.enemy_line_order);
            Assert.Equal(16, One<MusicalGenerate>().keys.Count);
        }

        [Fact]
        public void RunSpawnsCarsOnBeatsInLaneOrderHeavyInGapsAndMotorInAFreeLane()
        {
            Boot();
            // Seeding Unity's random makes the lane and timing choices repeat, so the positions
            // and counts below hold on every run; heavy_percent is set to 100 for the heavy car
            // checks.
            UnityEngine.Random.InitState(7);
            One<SongSelectMenu>().heavy_percent = 100f;
            Host.Click("StartButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.All(Music, m => Assert.True(m.isPlaying));
            Assert.Equal(new[] { false, true }, Music.Select(m => m.mute));
            MusicalGenerate musical = One<MusicalGenerate>();
            World.Run(2.9f);
            // Beats 2.0, 2.9, 3.8, 4.7 less the gap, in lanes 1, 1, 1, 0 of the order.
            Assert.Equal(new[] { 0f, 0f, 0f, -0.326f }, musical.allCars.Take(4).Select(c => (float)Math.Round(c.transform.position.x, 3)));
            // Lane 1 is at x 0 and lane 0 at x -0.326; the fifth car is still held back, and no
            // heavy car is out before the first gap.
            Assert.False(musical.allCars[4].activeSelf);
            Assert.DoesNotContain(musical.allHeavy, h => h.activeSelf);

            // The first heavy car comes in the gap after 6.5; at 7 s a car switches lanes.
            World.Run(4f);
            Assert.Single(musical.allHeavy, h => h.activeSelf);
            // Each car's lane is taken at 6.9 seconds, so the switch at 7 seconds shows as a
            // difference a tenth of a second later.
            var lines = musical.allCars.Select(c => c.GetComponent<Cars>().carLine).ToArray();
            World.Run(0.1f);
            Assert.NotEqual(lines, musical.allCars.Select(c => c.GetComponent<Cars>().carLine));

            // Lane 2's spawn trigger is taken: the motorcycle goes to lane 0, after 10 to 18 seconds.
            Hit("MotorLane2", "Car1(Clone)");
            // 2.5 seconds is under the ten-second minimum and 2.5 + 9 = 11.5 is inside the window;
            // the motorcycle then stands at lane 0's x of -0.326, and at 18.5 seconds into the run
            // three heavy cars and 14 cars are out.
            World.Run(2.5f);
            Assert.False(Go("Motor").activeSelf);
            World.Run(9f);
            Assert.True(Go("Motor").activeSelf);
            Assert.Equal(-0.326f, Go("Motor").transform.position.x, 3);
            Assert.Equal(3, musical.allHeavy.Count(h => h.activeSelf));
            Assert.Equal(14, musical.allCars.Count(c => c.activeSelf));
        }

        [Fact]
        public void SteeringMovesTheHoleWithinTheRoadTheCarFollowsTiltsAndSkids()
        {
            StartRun();
            Transform hole = Go("Hole").transform, car = Go("Player").transform;
            // 120 pixels of drag move the hole to x 0.2, so 600 pixels make one unit; the car only
            // follows, lying between 0.15 and 0.2 half a second later and turned to 20 degrees.
            Host.Drag(120f);
            Assert.Equal(0.2f, hole.position.x, 3);
            World.Run(0.5f);
            Assert.InRange(car.localPosition.x, 0.15f, 0.2f);
            Assert.Equal(20f, car.eulerAngles.y, 1);
            // Five more drags of 200 would reach about 1.87, so the hole stops at the right edge
            // of 0.41; ten drags back stop at the left edge of -0.44.
            for (int i = 0; i < 5; i++) Host.Drag(200f);
            Assert.Equal(0.41f, hole.position.x, 3);
            for (int i = 0; i < 10; i++) Host.Drag(-200f);
            Assert.Equal(-0.44f, hole.position.x, 3);

            // The car's animation says whether it is over the hole: off it, skid squares come at the wheels.
            PlayerMovement player = car.GetComponent<PlayerMovement>();
            // Changing IsonHole with a frame after each change lets the car's animation see it
            // leave the hole; the skid squares are then under PlayerSS and shown.
            player.IsonHole = true;
            World.Step();
            player.IsonHole = false;
            World.Step();
            WheelSquareManager[] squares = One<AddSquare>().squares;
            Assert.All(squares, s => Assert.Equal("PlayerSS", s.transform.parent.name));
            Assert.All(squares, s => Assert.True(s.gameObject.activeSelf));
            // Back over the hole, the squares are released into All Static Objects and are
            // expected to be hidden within 4.1 seconds.
            player.IsonHole = true;
            World.Step();
            Assert.All(squares, s => Assert.Equal("All Static Objects", s.transform.parent.name));
            Assert.All(squares, s => Assert.True(s.myLineScript.released));
            World.Run(4.1f);
            Assert.All(squares, s => Assert.False(s.gameObject.activeSelf));

            // A touch at x 800 and then at x 200 fires the right and then the left tap animation,
            // each resetting the other side.
            Host.Touch(800f, 400f);
            Host.Touch(200f, 400f);
            Assert.Equal(new[] { "trigger r", "reset l", "trigger l", "reset r" }, Go("TapSteering").GetComponent<Animator>().Records);
            int coins = PlayerPrefs.GetInt("coin");
            // A car hitting the tap steering object gives no coin.
            Hit("TapSteering", "Car1(Clone)");
            Assert.Equal(coins, PlayerPrefs.GetInt("coin"));
        }

        [Fact]
        public void SwallowingScoresCombosVibratesReachesFrenzyAndStars()
        {
            // Level index 1 is active for this run, and each swallow below is expected to add 2
            // points, shown as +2.
            PlayerPrefs.SetInt("activelvl", 1);
            StartRun();
            Hit("ScoreTrigger", "Car1(Clone)");
            Assert.Equal("2", Txt("ScoreText"));
            Assert.Equal("x1", Txt("ComboText"));
            Assert.Equal("+2", Go("PlusOne").GetComponent<TextMesh>().text);
            Assert.Equal(new long[] { 50 }, Vibration.Recorded);
            // The first swallow vibrates for 50 ms; a vibrate preference of 1 means vibration is
            // off, as the settings test shows, so the second swallow adds no record.
            PlayerPrefs.SetInt("vibrate", 1);
            Hit("ScoreTrigger", "Car1(Clone)");
            Assert.Equal("4", Txt("ScoreText"));
            Assert.Single(Vibration.Recorded);
            Assert.Equal(0, Logic.star);

            // A miss hides the combo; 15 more swallows reach two stars and start the frenzy: no
            // collisions, road speed -0.1 instead of the -0.04 it returns to, and the Run
            // animation.
            Hit("MissTrigger", "Car1(Clone)");
            Assert.False(Active("ComboText"));
            Hit("ScoreTrigger", "Car1(Clone)", 15);
            Assert.Equal(2, Logic.star);
            Assert.True(One<MusicalGenerate>().stars[1].activeSelf);
            PlayerMovement player = One<PlayerMovement>();
            moverOBJ road = One<moverOBJ>();
            Assert.True(player.NoCollision);
            Assert.Equal(-0.1f, road.mySpeed.z);
            Assert.Contains("bool Run True", Go("Player").GetComponent<Animator>().Records);
            // During the frenzy a crash does not end the run and a miss keeps the combo at x15;
            // eight seconds later the frenzy is over.
            Hit("Player", "Car1(Clone)");
            Hit("MissTrigger", "Car1(Clone)");
            Assert.False(Active("GameOverPanel"));
            Assert.Equal("x15", Txt("ComboText"));
            World.Run(8f);
            Assert.False(player.NoCollision);
            Assert.Equal(-0.04f, road.mySpeed.z);

            // A motorcycle spawned by hand and swallowed brings the score to 36 and is hidden
            // about a second later.
            One<MotorManager>().startSpawn(1);
            Hit("ScoreTrigger", "Motor");
            Assert.Equal("36", Txt("ScoreText"));
            World.Run(1.1f);
            Assert.False(Go("Motor").activeSelf);
        }

        [Fact]
        public void CrashStopsTimeAndMusicSavesBestAndAVideoRevivesWithBlinkAndGrace()
        {
            StartRun();
            // One swallow here gives a best of 1; the crash then stops time and music, sends
            // song_fail and shakes the camera.
            Hit("ScoreTrigger", "Car1(Clone)");
            Hit("Player", "Car1(Clone)");
            Assert.True(Active("GameOverPanel"));
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Music[0].isPlaying);
            Assert.Equal(1, PlayerPrefs.GetInt("best"));
            Assert.True(Sent("song_fail"));
            Assert.Contains("trigger shake", Go("Main Camera").GetComponent<Animator>().Records);

            // The filled video revives the car: its renderer is off in some of the next 30 frames,
            // and an immediate second crash is ignored; after 1.7 seconds it is visible again and
            // the next crash ends the run.
            Host.Click("ReviveButton");
            MeshRenderer car = GameObject.FindWithTag("RealPL").GetComponent<MeshRenderer>();
            bool blinked = false;
            for (int i = 0; i < 30; i++) { World.Step(); blinked |= !car.enabled; }
            Assert.True(blinked);
            Assert.True(Sent("videoads_finish"));
            Assert.False(Active("GameOverPanel"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Music[0].isPlaying);
            Hit("Player", "Car2(Clone)");
            Assert.False(Active("GameOverPanel"));
            World.Run(1.7f);
            Assert.True(car.enabled);
            Hit("Player", "Car2(Clone)");
            Assert.True(Active("GameOverPanel"));

            // No revive: Restart shows the result with an interstitial; the next button reloads the scene.
            Host.Click("SkipButton");
            Assert.True(Active("ResultPanel"));
            Assert.False(Active("GameOverPanel"));
            // Two interstitial triggers and two fullads_show events are counted in all, and Next
            // brings a new Logic, which shows that the scene was reloaded.
            Assert.Equal(2, FirebaseAnalytics.Recorded.Count(r => r == "event:fullads_show"));
            Assert.Equal(2, World.Logs.Count(l => l == "Ads - Trigger interstitial"));
            Logic before = One<Logic>();
            Host.Click("NextButton");
            Assert.NotSame(before, One<Logic>());
            Assert.False(Active("ResultPanel"));
        }

        [Fact]
        public void LevelEndUnlocksKeepsStarsAddsCoinsAndClaim2xAfterAVideo()
        {
            // From 10 coins, five swallows and two coin pickups, 22 seconds finish the level: +2
            // is offered, coins are 12, normal level 1 and hard level 0 unlock, one star is stored
            // and level 1 becomes active.
            PlayerPrefs.SetInt("coin", 10);
            StartRun();
            Hit("ScoreTrigger", "Car1(Clone)", 5);
            Hit("Player", "Coin", 2);
            World.Run(22f);
            Assert.True(Active("ResultPanel"));
            Assert.Equal("+2", Txt("ClaimAmount"));
            Assert.Equal("Next Level", Go("NextButton").GetComponentInChildren<Text>().text);
            Assert.Equal(12, PlayerPrefs.GetInt("coin"));
            Assert.Equal(1, PlayerPrefs.GetInt("normallvlunlocked1"));
            Assert.Equal(1, PlayerPrefs.GetInt("hardlvlunlocked0"));
            Assert.Equal(1, PlayerPrefs.GetInt("normalstar0"));
            Assert.Equal(1, PlayerPrefs.GetInt("activelvl"));
            Assert.True(Sent("song_end"));
            Assert.Contains("trigger finish", Go("Player").GetComponent<Animator>().Records);

            // Claim2x plays a filled video and adds the level's 2 coins again, reaching 14, then
            // closes the result panel.
            Host.Click("Claim2xButton");
            World.Run(0.5f);
            Assert.Equal(14, PlayerPrefs.GetInt("coin"));
            Assert.True(Sent("videoads_finish"));
            Assert.False(Active("ResultPanel"));
        }

        [Fact]
        public void ATunnelThatReachesTheCarFinishesTheLevelOnce()
        {
            StartRun();
            // The tunnel, placed at z 0.5, reaches the car within the 22 seconds; the level still
            // ends only once, with a single song_end and the one coin picked up.
            One<ManageEndGame>().tunnel.transform.position = new Vector3(0f, 0f, 0.5f);
            Hit("Player", "Coin");
            World.Run(22f);
            Assert.True(Active("ResultPanel"));
            Assert.Equal(1, PlayerPrefs.GetInt("activelvl"));
            Assert.Equal(1, PlayerPrefs.GetInt("coin"));
            Assert.Equal(1, FirebaseAnalytics.Recorded.Count(r => r == "event:song_end"));
        }

        [Fact]
        public void NextLevelMovesHardToHellAndHellToTheNextLevelKeepingTheBestStars()
        {
            PlayerPrefs.SetString("activedifficulty", "hard");
            PlayerPrefs.SetInt("hardstar0", 3);
            StartRun();
            Logic logic = One<Logic>();
            // Logic.star is static and gives the stars that both NextLevel calls finish with: on
            // hard level 0 the stored 3 is kept and play moves to hell level 0, and from hell it
            // moves to normal level 1 without setting its unlock flag.
            Logic.star = 2;
            logic.NextLevel();
            Assert.Equal(3, PlayerPrefs.GetInt("hardstar0"));
            Assert.Equal(1, PlayerPrefs.GetInt("helllvlunlocked0"));
            Assert.Equal("hell", PlayerPrefs.GetString("activedifficulty"));
            logic.NextLevel();
            Assert.Equal(2, PlayerPrefs.GetInt("hellstar0"));
            Assert.Equal("normal", PlayerPrefs.GetString("activedifficulty"));
            Assert.Equal(1, PlayerPrefs.GetInt("activelvl"));
            Assert.Equal(0, PlayerPrefs.GetInt("normallvlunlocked1"));
        }

        [Fact]
        public void BackKeyExitsPausesResumesAndPressesEachPanelsBack()
        {
            Boot();
            UiManager ui = One<UiManager>();
            // On the main screen Escape opens the exit panel without creating a confirm dialog,
            // and a second Escape closes it; each menu panel then closes on Escape and returns the
            // state to main.
            Host.Key(KeyCode.Escape);
            Assert.True(Active("ExitPanel"));
            Assert.Null(Go("DialogConfirm(Clone)"));
            Host.Key(KeyCode.Escape);
            Assert.False(Active("ExitPanel"));
            Assert.Equal("main", ui.gameState);
            foreach (var (button, panel) in new[] { ("SongsButton", "SongSelectPanel"), ("SettingsButton", "SettingsPanel"), ("GiftButton", "DailyPanel"), ("GarageButton", "GaragePanel") })
            {
                Host.Click(button);
                Assert.True(Active(panel));
                Host.Key(KeyCode.Escape);
                Assert.False(Active(panel));
                Assert.Equal("main", ui.gameState);
            }

            // In a run Escape pauses, stopping time and music, and a second Escape resumes; the
            // road moving over half a second shows that time runs again.
            Host.Click("StartButton");
            Host.Key(KeyCode.Escape);
            Assert.True(Active("PausePanel"));
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Music[0].isPlaying);
            Host.Key(KeyCode.Escape);
            Assert.False(Active("PausePanel"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Music[0].isPlaying);
            float roadZ = Go("Road1").transform.position.z;
            World.Run(0.5f);
            Assert.NotEqual(roadZ, Go("Road1").transform.position.z);
        }

        [Fact]
        public void SettingsToggleTheMusicAndVibrationWithTheirIcons()
        {
            Boot();
            Host.Click("SettingsButton");
            Image sound = Go("SoundButton").GetComponent<Image>(), vibrate = Go("VibrateButton").GetComponent<Image>();
            Assert.Equal("SoundOn", sound.sprite.name);
            Assert.True(Music[0].isPlaying);
            // Sound switches all the level music and its icon; the vibrate preference is 1 while
            // vibration is off and 0 while it is on.
            Host.Click("SoundButton");
            Assert.Equal("SoundOff", sound.sprite.name);
            Assert.DoesNotContain(Music, m => m.isPlaying);
            Host.Click("SoundButton");
            Assert.Equal("SoundOn", sound.sprite.name);
            Assert.All(Music, m => Assert.True(m.isPlaying));
            Host.Click("VibrateButton");
            Assert.Equal("VibrateOff", vibrate.sprite.name);
            Assert.Equal(1, PlayerPrefs.GetInt("vibrate"));
            Host.Click("VibrateButton");
            Assert.Equal("VibrateOn", vibrate.sprite.name);
            Assert.Equal(0, PlayerPrefs.GetInt("vibrate"));

            // Sound off: the run starts silent.
            Host.Click("SoundButton");
            Host.Click("SettingsBack");
            Host.Click("StartButton");
            Assert.DoesNotContain(Music, m => m.isPlaying);
        }

        /// <summary>Answers every request on 127.0.0.1 with an HTTP Date header.</summary>
        sealed class DateServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free loopback port; Url reads the chosen one from
            /// LocalEndpoint after Start.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Read anew for each request, so a test can change it between boots.
            /// </summary>
            public DateTime Date;

            public DateServer()
            {
                listener.Start();
                // Answers one connection at a time: it reads only the request line, replies 200
                // with the Date in invariant-culture RFC 1123 form, and closes the client when the
                // using scope ends.
                Task.Run(async () =>
                {
                    try
                    {
                        while (true)
                        {
                            using TcpClient client = await listener.AcceptTcpClientAsync();
                            NetworkStream stream = client.GetStream();
                            await new System.IO.StreamReader(stream).ReadLineAsync();
                            await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + Date.ToString("r", CultureInfo.InvariantCulture) + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                        }
                    }
                    catch (Exception) { }
                });
            }

            public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"; } }
            /// <summary>
            /// Stopping the listener makes the pending accept throw; the loop's catch takes that
            /// and ends the background task.
            /// </summary>
            public void Dispose() { listener.Stop(); }
        }

        /// <summary>Boots and runs frames until the daily reward has had its answer.</summary>
        static void BootAndAwaitDate()
        {
            Boot();
            // Up to 200 frames with 5 ms sleeps wait for a log containing " GMT", which an RFC
            // 1123 date ends with, or "refused" from the closed port; one more frame lets the
            // answer take effect.
            for (int i = 0; i < 200 && !Logged(" GMT") && !Logged("refused"); i++) { World.Step(); Thread.Sleep(5); }
            World.Step();
        }

        [Fact]
        public void DailyRewardOffersByTheServersDateAndNothingWithoutIt()
        {
            // 9:00 UTC two days ago, so the later switch to the current date is two days on.
            using var server = new DateServer { Date = DateTime.UtcNow.Date.AddDays(-2).AddHours(9) };
            Environment.SetEnvironmentVariable("DATE_SERVER_URL", server.Url);
            // A device whose day and month names are not the header's English ones.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            BootAndAwaitDate();
            // The first boot offers day 0 only, worth 50 coins; claiming it ticks the day, closes
            // the panel and sends currency_income.
            Assert.True(Active("DailyPanel"));
            Assert.True(Go("Day0").GetComponent<Button>().interactable);
            Assert.False(Go("Day1").GetComponent<Button>().interactable);
            Assert.Equal("+ 50", Go("Day0").transform.Find("Reward").GetComponent<Text>().text);
            Host.Click("Day0");
            Assert.Equal(50, PlayerPrefs.GetInt("coin"));
            Assert.Equal("Tick", Go("Day0").transform.GetChild(0).GetComponent<Image>().sprite.name);
            Assert.False(Active("DailyPanel"));
            Assert.True(Sent("currency_income"));

            // Booting again with the same server date offers nothing, since day 0 was claimed on
            // that date.
            BootAndAwaitDate();
            Assert.False(Active("DailyPanel"));

            // Two days on, day 1 opens and adds 100 for a total of 150, and STATE records the
            // step.
            server.Date = DateTime.UtcNow;
            BootAndAwaitDate();
            Assert.True(Active("DailyPanel"));
            Assert.True(Go("Day1").GetComponent<Button>().interactable);
            Host.Click("Day1");
            Assert.Equal(150, PlayerPrefs.GetInt("coin"));
            Assert.Equal(1, PlayerPrefs.GetInt("STATE"));

            // With all preferences gone and only the closed port to ask, no date arrives and no
            // reward is offered.
            PlayerPrefs.DeleteAll();
            Environment.SetEnvironmentVariable("DATE_SERVER_URL", NoServer);
            BootAndAwaitDate();
            Assert.False(Active("DailyPanel"));
        }

        [Fact]
        public void GarageShowsPricesAndLocksBuysWithCoinsUnlocksByVideosAndTheNextRunSpawnsTheCar()
        {
            PlayerPrefs.SetInt("coin", 1200);
            Boot();
            Host.Click("GarageButton");
            // Car 0 starts selected and car 1 locked; a second later the garage model shows car 0
            // with its light material and first glow on.
            Assert.Equal("CarSelected", Go("CarButton0").GetComponent<Image>().sprite.name);
            Assert.Equal("CarLocked", Go("CarButton1").GetComponent<Image>().sprite.name);
            World.Run(1f);
            setCarLights shown = One<setCarLights>();
            Assert.Equal("GarageCar0(Clone)", shown.name);
            Assert.Equal("CarLight", shown.myRender.material.name);
            Assert.True(shown.allGlows[0].activeSelf);

            // Car 1 costs 500 coins or 2 videos; buying with coins leaves 700, owns and selects
            // it, and hides the coin button.
            Host.Click("CarButton1");
            Assert.Equal("500", Go("BuyCoinButton").GetComponentInChildren<Text>().text);
            Assert.Equal("2", Go("BuyVideoButton").GetComponentInChildren<Text>().text);
            Host.Click("BuyCoinButton");
            Assert.Equal(700, PlayerPrefs.GetInt("coin"));
            Assert.Equal(1, PlayerPrefs.GetInt("Is Car1"));
            Assert.Equal(1, PlayerPrefs.GetInt("CARNUM"));
            Assert.False(Active("BuyCoinButton"));

            // Car 3 cannot be bought with the 700 left, so the coins and its ownership stay as
            // they were.
            Host.Click("CarButton3");
            Host.Click("BuyCoinButton");
            Assert.Equal(700, PlayerPrefs.GetInt("coin"));
            Assert.Equal(0, PlayerPrefs.GetInt("Is Car3"));

            Host.Click("CarButton2");
            // Car 2 counts each filled video in carvideo2 and is owned and selected only after the
            // third.
            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(0, PlayerPrefs.GetInt("Is Car2"));
                Host.Click("BuyVideoButton");
                World.Run(0.2f);
                Assert.Equal(i, PlayerPrefs.GetInt("carvideo2"));
            }
            Assert.Equal(1, PlayerPrefs.GetInt("Is Car2"));
            Assert.Equal(2, PlayerPrefs.GetInt("CARNUM"));
            // The next run spawns the selected car, and a fresh boot still does, since CARNUM is
            // kept in PlayerPrefs.
            Host.Click("GarageBack");
            Host.Click("StartButton");
            Assert.Equal("PlayerCar2(Clone)", One<SpawnCar>().nowCar.name);

            Boot();
            Assert.Equal("PlayerCar2(Clone)", One<SpawnCar>().nowCar.name);
        }

        [Fact]
        public void RewardedVideosWithoutFillReviveNothingDoubleNothingAndCountNoCarVideo()
        {
            StartRun();
            Hit("Player", "Coin");
            Hit("Player", "Car1(Clone)");
            // NoFill is turned on after the crash, so the revive video fails and the game over
            // panel stays; skipping keeps the one coin picked up, and Claim2x fails without
            // doubling it.
            IronSource.NoFill = true;
            Host.Click("ReviveButton");
            World.Run(0.5f);
            Assert.True(Active("GameOverPanel"));
            Host.Click("SkipButton");
            Assert.Equal(1, PlayerPrefs.GetInt("coin"));
            Host.Click("Claim2xButton");
            World.Run(0.5f);
            Assert.Equal(1, PlayerPrefs.GetInt("coin"));
            Assert.True(Logged("failed!"));
            Assert.True(Active("ResultPanel"));

            // A garage video without fill adds nothing to carvideo1 and sends no videoads_finish.
            Boot();
            Host.Click("GarageButton");
            Host.Click("CarButton1");
            Host.Click("BuyVideoButton");
            World.Run(0.5f);
            Assert.Equal(0, PlayerPrefs.GetInt("carvideo1"));
            Assert.False(Sent("videoads_finish"));
        }
    }
}
