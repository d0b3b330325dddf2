// The rhythm demo through the host's demo scenes, and the demo's start.
using System;
using System.IO;
using System.Linq;
using Evvezo.Utils;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RhythmDemoTests : WorldTest
    {
        /// <summary>
        /// Holds the demo song's chart and audio files, which the loader tests read directly.
        /// </summary>
        static readonly string SongFolder = Path.Combine(Application.dataPath, "Resources", "Songs", "Demo Song");

        static string Scene() { return SceneManager.GetActiveScene().name; }
        static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
        static AudioSource Song() { return Host.Find("AudioManager").GetComponent<AudioSource>(); }
        /// <summary>
        /// An error is any log line starting with Error or Exception.
        /// </summary>
        static bool Errors() { return World.Logs.Any(l => l.StartsWith("Error") || l.StartsWith("Exception")); }

        /// <summary>Frames run until the condition holds (fails past the limit).</summary>
        static int Until(Func<bool> done, float limit = 15f)
        {
            // Allows 60 steps per second of limit, so the default 15 s permits 900 frames before
            // failing. Returns the number of frames stepped, which is 0 if the condition already
            // holds.
            int frames = 0;
            for (; !done(); frames++)
            {
                Assert.True(frames < limit * 60, "timed out");
                World.Step();
            }
            return frames;
        }

        /// <summary>From the start to the demo's gameplay with the first song chosen in the menu.</summary>
        static void StartGamePlay()
        {
            // The click goes to the first song item. The scene changes between 0.9 and 1.05 s
            // after a click, so waiting 1.1 s reaches Main.
            Boot("demo");
            Host.Click("SongItem(Clone)");
            World.Run(1.1f);
            Assert.Equal("Main", Scene());
        }

        static void Touch(int pad, TouchPhase phase)
        {
            // The touch is queued for the next frame, and Step runs that frame, so the pad scripts
            // see it before Touch returns.
            World.QueueInput(() => Input.touches = new[] { new UnityEngine.Touch { position = DemoScenes.PadScreen[pad], phase = phase } });
            World.Step();
        }

        [Fact]
        public void DemoScenesRunASecondWithoutErrors()
        {
            Boot("demo");
            // Boot("demo") starts in the demo menu. A second there, the whole path into gameplay
            // and another second must log no Error or Exception line.
            Assert.Equal(Scenes.DemoMenu, Scene());
            World.Run(1f);
            StartGamePlay();
            World.Run(1f);
            Assert.Equal("Main", Scene());
            Assert.False(Errors(), string.Join("\n", World.Logs));
        }

        [Fact]
        public void MenuListsSongsAndAClickLoadsTheGamePlayASecondLater()
        {
            Boot("demo");
            World.Run(1.5f);
            string[] names = Host.Find("Content").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            // Each song item shows a name line tagged with its source and then an artist line, in
            // list order: the local song first, the remote one second.
            Assert.Equal(new[] { "Demo Song(Local Song)", "Demo Band", "Nightfall(Remote Song)", "Remote Artist" }, names);
            Assert.False(Host.Find("TransitionOverlay").activeSelf);

            // Choosing a song stores it in GameGlobalServices and shows the overlay at once; the
            // scene still changes only after the wait checked below.
            Host.Click("SongItem(Clone)");
            Assert.Equal("Demo Song", SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection.songName);
            Assert.True(Host.Find("TransitionOverlay").activeSelf);
            World.Run(0.9f);
            Assert.Equal(Scenes.DemoMenu, Scene());
            World.Run(0.15f);
            Assert.Equal("Main", Scene());
        }

        [Fact]
        public void MenuWithoutConfigsAndGamePlayWithoutSongGoToSplash()
        {
            Scenes.Register("demo");
            ConfigManager configs = Singleton<ConfigManager>.Instance;
            var version = configs.ConfigGameVersion;
            // With no game version the menu sends the player to Splash. The field is restored in
            // finally because ConfigManager outlives this test.
            configs.ConfigGameVersion = null;
            try
            {
                World.LoadSceneNow(Scenes.DemoMenu);
                World.Step();
                Assert.Equal("Splash", Scene());
            }
            finally { configs.ConfigGameVersion = version; }

            // Main with no song chosen also ends on Splash.
            World.LoadSceneNow("Main");
            World.Step();
            Assert.Equal("Splash", Scene());
        }

        [Fact]
        public void GamePlayLoadsChartsAndBallsScoreOnTheirPads()
        {
            StartGamePlay();
            // The loading log counts the chosen song's notes. The final score of 260 checked
            // elsewhere matches these 26 notes at 10 points each.
            Assert.Contains("DialogLoadingSong: Demo Song has 26 notes", World.Logs);

            // The first note (2.0 s, pad 0) gets its ball 1.5 s ahead, at the top of its lane.
            Until(() => Host.Find("effect") != null);
            Transform ball = Host.Find("effect").transform;
            // The ball appears at song time about 0.6, near 2.0 − 1.5. Pad 0's lane is at x =
            // −1.5, and the ball starts near y = 5.4.
            Assert.Equal(0.6f, Song().time, 1);
            Assert.Equal(-1.5f, ball.position.x, 3);
            Assert.InRange(ball.position.y, 5.3f, 5.5f);
            // 0.75 s later the ball is in the middle of its lane, and no point has been scored
            // yet.
            World.Run(0.75f);
            Assert.Equal(-1.5f, ball.position.x, 3);
            Assert.InRange(ball.position.y, -2.5f, 2.5f);
            Assert.Equal("0", Text("ScoreLabel"));

            // A finished ball goes back to the top of its lane wherever the balls' root stands.
            Host.Find("Balls").transform.position = new Vector3(3f, 1f, 0f);
            // Once the note scores, the score reads 10 and the ball is back at the lane top in
            // world coordinates, x = −1.5, even though its root was moved to x = 3.
            Until(() => Text("ScoreLabel") != "0");
            Assert.Equal("10", Text("ScoreLabel"));
            Assert.Equal(-1.5f, ball.position.x, 3);
            Assert.InRange(ball.position.y, 5.3f, 5.5f);
            Assert.Equal(2.1f, Song().time, 1);
            // Pad 0 matches Button1, whose animator records one Press trigger; Button2 records
            // none.
            Assert.Equal(new[] { "trigger Press" }, Host.Find("Button1").GetComponent<Animator>().Records);
            Assert.Empty(Host.Find("Button2").GetComponent<Animator>().Records);
        }

        [Fact]
        public void TouchingAPadLightsItUntilReleased()
        {
            StartGamePlay();
            // Pad indexes start at 0 while light names start at 1, so pad 1 lights only Light2.
            Touch(1, TouchPhase.Began);
            Assert.True(Host.Find("Light2").activeSelf);
            Assert.False(Host.Find("Light1").activeSelf);
            Touch(1, TouchPhase.Ended);
            Assert.False(Host.Find("Light2").activeSelf);

            // Pressed on one pad and lifted over another: the pressed pad goes dark.
            Touch(0, TouchPhase.Began);
            Touch(2, TouchPhase.Ended);
            Assert.False(Host.Find("Light1").activeSelf);

            Host.Touch(540, 1500);
            // After the release over another pad and a touch at this point, none of the three
            // lights stays on.
            Assert.DoesNotContain(new[] { "Light1", "Light2", "Light3" }, l => Host.Find(l).activeSelf);
        }

        [Fact]
        public void PauseAsksToLeaveNoResumesYesReloads()
        {
            StartGamePlay();
            // A pause message this early in the song opens no dialog; after three more seconds,
            // the pause button does.
            World.Broadcast("OnApplicationPause", true);
            World.Step();
            Assert.Null(Host.Find("MessageDialog(Clone)"));

            World.Run(3f);
            Host.Click("PauseButton");
            Assert.Equal("PauseGame", Text("MessageTitle"));
            Assert.True(Host.Find("MessageYes").activeSelf && Host.Find("MessageNo").activeSelf);
            // While the dialog is up the song is stopped, and its time does not move.
            Assert.False(Song().isPlaying);
            float at = Song().time;
            World.Run(0.5f);
            Assert.Equal(at, Song().time);

            // No resumes playback. Yes reloads Main, which logs the note count a second time and
            // starts the score again at 0.
            Host.Click("MessageNo");
            Assert.True(Song().isPlaying);
            World.Run(0.5f);
            Host.Click("PauseButton");
            Host.Click("MessageYes");
            World.Run(0.5f);
            Assert.Equal("Main", Scene());
            Assert.Equal(2, World.Logs.Count(l => l == "DialogLoadingSong: Demo Song has 26 notes"));
            Assert.Equal("0", Text("ScoreLabel"));
        }

        [Fact]
        public void SongEndShowsTheScoreAndOkReloads()
        {
            StartGamePlay();
            // The song plays past 11 s to its end, then the GameOver dialog reports the full
            // score.
            Until(() => Host.Find("MessageTitle") != null && Text("MessageTitle") == "GameOver");
            Assert.Equal("Game End with Score:260", Text("MessageText"));
            Assert.Equal("260", Text("ScoreLabel"));
            Assert.True(Song().time > 11f);
            // OK reloads the gameplay, which logs the loading line a second time.
            Host.Click("MessageOk");
            World.Run(0.2f);
            Assert.Equal(2, World.Logs.Count(l => l == "DialogLoadingSong: Demo Song has 26 notes"));
        }

        [Fact]
        public void LoadContentASongMergesBothChartsSortedWithTheSecondRaisedByFive()
        {
            var first = GameUtils.LoadContent(Path.Combine(SongFolder, "midi1.mid"));
            var second = GameUtils.LoadContent(Path.Combine(SongFolder, "midi2.mid"));
            // The first chart's notes keep their string index, each note of the second has its
            // index raised by five, and the merged list is sorted by timeAppear.
            var notes = GameUtils.LoadContentASong(Path.Combine(SongFolder, "midi1.mid"), Path.Combine(SongFolder, "midi2.mid"));

            Assert.Equal(first.Count + second.Count, notes.Count);
            Assert.Equal(notes.OrderBy(n => n.timeAppear).Select(n => n.timeAppear), notes.Select(n => n.timeAppear));
            Assert.Equal(second.Count, notes.Count(n => n.stringIndex >= 5));
            Assert.Equal(new[] { 2f, 0 }, new[] { notes[0].timeAppear, notes[0].stringIndex });
            var raised = notes.First(n => n.stringIndex >= 5);
            // The first raised note is at 3.25 s on index 7, which is string 2 of the second
            // chart.
            Assert.Equal(new[] { 3.25f, 7 }, new[] { raised.timeAppear, raised.stringIndex });
        }

        [Fact]
        public void MissingOrNonMidiChartsGiveNoNotes()
        {
            // A text file with a chart's name, used as a chart that is not MIDI.
            string text = Path.Combine(DataPath, "midi2.mid");
            File.WriteAllText(text, "not a midi file");
            string midi1 = Path.Combine(SongFolder, "midi1.mid");

            // A missing file gives no notes and logs no error. A non-MIDI file gives no notes and
            // logs an error. With one good chart, the result equals that chart alone.
            Assert.Empty(GameUtils.LoadContentASong(Path.Combine(DataPath, "none.mid"), null));
            Assert.False(Errors());
            Assert.Empty(GameUtils.LoadContentASong(text, text));
            Assert.True(Errors());
            Assert.Equal(GameUtils.LoadContent(midi1).Count, GameUtils.LoadContentASong(midi1, text).Count);
        }

        [Fact]
        public void SongFileWithANegativeChunkSizeLoadsAnEmptyClip()
        {
            string wav = Path.Combine(DataPath, "bad.wav");
            byte[] bytes = File.ReadAllBytes(Path.Combine(SongFolder, "audio.wav"));
            // Overwrites the four bytes at offset 16 with −8, so the size read there is negative
            // and the loaded clip has zero duration.
            BitConverter.GetBytes(-8).CopyTo(bytes, 16);
            File.WriteAllBytes(wav, bytes);
            AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
            audio.InitialMusicLocalSong(wav, true);
            Assert.Equal(0f, audio.GetDurationClip());
        }

        [Fact]
        public void OtherGameUtilsCalls()
        {
            // GetValidFileName drops the spaces and the '#'; MakeStandardName drops the '%'.
            Assert.Equal("MySong1.mid", GameUtils.GetValidFileName(" My Song #1.mid"));
            Assert.Equal("50_off", GameUtils.MakeStandardName("50%_off"));
            Assert.Equal("VN", SystemLanguage.Vietnamese.ToCountryCode());
            // A language with no mapping falls back to US.
            Assert.Equal("US", ((SystemLanguage)999).ToCountryCode());

            PlayerPrefs.SetString("player_data", "{\"SongData\":[{\"id\":\"demo\",\"score\":120}]}");
            // The best score reads 0 until PlayerDataService.Init loads player_data from prefs.
            // After that, the stored 120 for demo is returned, and an unknown id gives 0.
            Assert.Equal(0, GameUtils.GetBestScoreBySong("demo"));
            SingletonMono<PlayerDataService>.Instance.Init();
            Assert.Equal(120, GameUtils.GetBestScoreBySong("demo"));
            Assert.Equal(0, GameUtils.GetBestScoreBySong("other"));

            Transform parent = new GameObject("List").transform;
            // No item is made from a null prefab, nor from a prefab lacking the requested
            // component.
            Assert.Null(GameUtils.CreateUIItem<Text>(null, parent));
            Assert.Null(GameUtils.CreateUIItem<Image>(World.NewPrefab("Row"), parent));

            AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
            audio.InitialMusicLocalSong(Path.Combine(SongFolder, "audio.wav"), true);
            audio.PlayMainGameAudio();
            // GotoMenuScene returns "Main" here, and it stops the music that was playing.
            Assert.Equal("Main", GameUtils.GotoMenuScene());
            Assert.False(audio.GetComponent<AudioSource>().isPlaying);
        }
    }
}
