// The car-and-hole game's Main scene as its scene file would hold it: the game manager (Logic,
// MusicalGenerate, ManageEndGame, LevelGenerator), the song list, the moving road with its traffic,
// the hole and the player car, the motorcycle and its lanes, the camera, the menu panels (songs,
// settings, daily reward, garage, game over, result, pause, exit) and the UI root.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the car-and-hole game's Main scene in code. Build first creates every object: event
    /// system, game manager components, song select, the road with its wrapping pieces and traffic
    /// parent, the motorcycle and lane triggers, the hole with its score and miss triggers, the
    /// player with car prefabs, skid squares and effects, the tap steering, the camera rig, the +N
    /// label and coin, traffic prefabs and tunnel, then the canvas and its panels. Only afterwards
    /// does it fill the fields that tie them together, since many refer to objects made later.
    /// Small helpers make objects, trigger boxes, blank clips, buttons, panels with open and back
    /// buttons, song lists and the two prefab kinds.
    /// </summary>
    public static class MainScene
    {
        /// <summary>The songs: name, beat-times file under Resources/Songs and length in seconds.</summary>
        static readonly (string name, string file, float length)[] Songs =
        {
            ("Night Traffic", "night_traffic", 29f),
            ("Neon Drive", "neon_drive", 22f),
            ("Highway Pulse", "highway_pulse", 35f),
        };

        /// <summary>
        /// CarCount sizes the player's car prefabs, the garage buttons, images and texts, and the
        /// garage cars alike, so index i means the same car in each: PlayerCar i, CarButton i,
        /// GarageCar i.
        /// </summary>
        public const int CarCount = 10;
        /// <summary>
        /// Traffic prefabs use layer 9, the player 12 and the motorcycle 13; the lane-switch masks
        /// below include 9 and 13 but not 12.
        /// </summary>
        const int CarsLayer = 9, PlayerLayer = 12, MotorLayer = 13;
        /// <summary>
        /// Lane centres sit one lane width, 0.326, apart; the motor lane triggers stand at these x
        /// values and LineChanging's probes use the same offset.
        /// </summary>
        static readonly float[] LaneX = { -0.326f, 0f, 0.326f };

        /// <summary>The daily reward's date server on this machine: DATE_SERVER_URL, or port 8000 here.</summary>
        public static string DateServerUrl { get { return Environment.GetEnvironmentVariable("DATE_SERVER_URL") ?? "http://127.0.0.1:8000/"; } }

        /// <summary>
        /// All references between components are set in the block after the UI, so a field there
        /// can point at any object regardless of the order the objects were made in.
        /// </summary>
        public static void Build()
        {
            // Host.Click selects through EventSystem.current, so the scene carries an event
            // system.
            new GameObject("EventSystem").AddComponent<EventSystem>();

            // The game manager first: MusicalGenerate.Start must run before SongSelectMenu loads the keys.
            GameObject manager = new GameObject("GameManager");
            // The four manager components share one object and learn about each other only in the
            // inspector block below.
            Logic logic = manager.AddComponent<Logic>();
            MusicalGenerate musical = manager.AddComponent<MusicalGenerate>();
            ManageEndGame endGame = manager.AddComponent<ManageEndGame>();
            LevelGenerator levelGenerator = manager.AddComponent<LevelGenerator>();
            SongSelectMenu songSelect = new GameObject("SongSelect").AddComponent<SongSelectMenu>();
            GameObject music = new GameObject("Music");
            // Music is a bare object, and logic, musical, settings, tap steering, player movement
            // and song select are all handed this same object.
            UiManager ui = new GameObject("UiManager").AddComponent<UiManager>();

            // The road: everything on it moves toward the camera; road pieces and trees wrap around.
            GameObject road = new GameObject("All Static Objects");
            moverOBJ envMover = road.AddComponent<moverOBJ>();
            envMover.mySpeed = new Vector3(0f, 0f, -0.04f);
            for (int i = 0; i < 3; i++)
            {
                // Pieces stand 2.12816 apart at z 0, 2.12816 and 4.25632; newZ is twice the
                // spacing, the start of Road2, and endZ −2.13 is about one spacing behind Road0,
                // so the three values go together with the piece count.
                GenerateManager piece = Obj("Road" + i, road.transform, new Vector3(0f, 0f, i * 2.12816f)).AddComponent<GenerateManager>();
                piece.endZ = -2.13f;
                piece.newZ = 4.25632f;
            }
            for (int i = 0; i < 2; i++)
            {
                // Tree rows stand at x −0.8 for i 0 and 0.8 for i 1, starting at z 4 with endZ −3
                // and newZ 5; each row's three trees sit at the row's own origin.
                ManageTrees trees = Obj("Trees" + i, road.transform, new Vector3(i == 0 ? -0.8f : 0.8f, 0f, 4f)).AddComponent<ManageTrees>();
                trees.endZ = -3f;
                trees.newZ = 5f;
                trees.allObj = new GameObject[3];
                for (int j = 0; j < 3; j++) trees.allObj[j] = Obj("Tree" + j, trees.transform, Vector3.zero);
            }
            // Cars hangs under the road parent that envMover moves; MusicalGenerate and
            // LevelGenerator both get it as carsParent.
            Transform carsParent = Obj("Cars", road.transform, Vector3.zero).transform;
            GameObject ground = new GameObject("Ground");
            // The ground's movement script is handed the Rigidbody on its own object.
            ground.AddComponent<groundMovement>().rb = ground.AddComponent<Rigidbody>();

            // The motorcycle, its manager and the three lane triggers (autoM1..3 stand for lanes 2, 0, 1).
            GameObject motor = Obj("Motor", carsParent, new Vector3(100f, 100f, 100f));
            // The motorcycle starts inactive at (100, 100, 100) under Cars, far from the lanes;
            // MotorManager gets it below.
            motor.tag = "Motor";
            motor.layer = MotorLayer;
            motor.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.2f, 0.25f);
            motorScript motorScript = motor.AddComponent<motorScript>();
            motor.SetActive(false);
            autoSpawnMotor[] lanes = new autoSpawnMotor[3];
            for (int i = 0; i < 3; i++)
            {
                // Lane triggers have no parent, so their position is in world space and they stay
                // put while the road parent moves; they stand at z 3, the hole at z 0.
                GameObject lane = Obj("MotorLane" + i, null, new Vector3(LaneX[i], 0.5f, 3f));
                Trigger(lane, new Vector3(0.2f, 1f, 0.6f));
                lanes[i] = lane.AddComponent<autoSpawnMotor>();
            }

            // The hole: it moves by drag; its score trigger swallows, the miss trigger behind it ends the combo.
            GameObject holeObject = Obj("Hole", null, Vector3.zero);
            // The score trigger below is a child with size 1, so under this scale its box covers
            // 0.45 by 0.45 on x and z and 1 on y.
            holeObject.transform.localScale = new Vector3(0.45f, 1f, 0.45f);
            Hole hole = holeObject.AddComponent<Hole>();
            Animator holeAnimator = holeObject.AddComponent<Animator>();
            holeAnimator.CurrentState = "HoleIdle";
            hole.dieParticle = new[] { Obj("DieParticle0", holeObject.transform, Vector3.zero).AddComponent<ParticleSystem>(), Obj("DieParticle1", holeObject.transform, Vector3.zero).AddComponent<ParticleSystem>() };
            hole.human1 = World.NewPrefab("HumanFall1");
            hole.human2 = World.NewPrefab("HumanFall2");
            BlockHole blockHole = holeObject.AddComponent<BlockHole>();
            // The four BlockHole parts are empty children of the hole; originalHole is the hole
            // itself.
            blockHole.upToosiHole = Obj("HoleUp", holeObject.transform, Vector3.zero).transform;
            blockHole.BlackBlockHole = Obj("HoleBlackBlock", holeObject.transform, Vector3.zero).transform;
            blockHole.downToosiHole = Obj("HoleDown", holeObject.transform, Vector3.zero).transform;
            blockHole.BlackdownHole = Obj("HoleBlackDown", holeObject.transform, Vector3.zero).transform;
            blockHole.originalHole = holeObject.transform;
            GameObject scoreTrigger = Obj("ScoreTrigger", holeObject.transform, Vector3.zero);
            Trigger(scoreTrigger, new Vector3(1f, 1f, 1f));
            ScoreIdentifier scoreIdentifier = scoreTrigger.AddComponent<ScoreIdentifier>();
            // The miss trigger has no parent, so it stays at z −1 while the hole moves, 1.2 wide
            // and 0.2 deep; its Destroyer is given the hole's score identifier.
            GameObject miss = Obj("MissTrigger", null, new Vector3(0f, 0.5f, -1f));
            Trigger(miss, new Vector3(1.2f, 1f, 0.2f));
            miss.AddComponent<Destroyer>().scoreIdentifier = scoreIdentifier;

            // The player: PlayerSS follows the hole's z; the car spawned by SpawnCar is tagged RealPL.
            GameObject playerRoot = Obj("PlayerSS", null, new Vector3(0f, 0f, -0.35f));
            GameObject player = Obj("Player", playerRoot.transform, Vector3.zero);
            player.layer = PlayerLayer;
            player.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.2f, 0.25f);
            PlayerMovement playerMovement = player.AddComponent<PlayerMovement>();
            Animator carAnimator = player.AddComponent<Animator>();
            SpawnCar spawnCar = player.AddComponent<SpawnCar>();
            spawnCar.parent = player.transform;
            spawnCar.allCar = new GameObject[CarCount];
            for (int i = 0; i < CarCount; i++)
            {
                // Each car is a prefab with a material named after its index, so PlayerCar3
                // carries material PlayerCar3.
                GameObject car = World.NewPrefab("PlayerCar" + i);
                car.tag = "RealPL";
                car.AddComponent<MeshRenderer>().material = new Material { name = "PlayerCar" + i };
                spawnCar.allCar[i] = car;
            }
            GameObject dieDetect = Obj("DieDetect", player.transform, Vector3.zero);
            // DieDetect, Explosion and DiePar all start inactive.
            dieDetect.SetActive(false);
            Transform wheels = Obj("Wheels", playerRoot.transform, Vector3.zero).transform;
            AddSquare squares = Obj("SkidSquares", playerRoot.transform, Vector3.zero).AddComponent<AddSquare>();
            squares.wheels = new Transform[4];
            squares.squares = new WheelSquareManager[4];
            for (int i = 0; i < 4; i++)
            {
                // Even i goes to x −0.05 and odd to 0.05, i below 2 to z 0.08 and the rest to
                // −0.08: Wheel0 (−0.05, 0, 0.08), Wheel3 (0.05, 0, −0.08); wheels[i] and
                // squares[i] share the index.
                squares.wheels[i] = Obj("Wheel" + i, wheels, new Vector3(i % 2 == 0 ? -0.05f : 0.05f, 0f, i < 2 ? 0.08f : -0.08f)).transform;
                GameObject square = Obj("SkidSquare" + i, squares.transform, Vector3.zero);
                WheelSquareManager wheelSquare = square.AddComponent<WheelSquareManager>();
                wheelSquare.myLineScript = Obj("SkidLine", square.transform, Vector3.zero).AddComponent<SkidLine>();
                square.SetActive(false);
                squares.squares[i] = wheelSquare;
            }
            GameObject explosion = Obj("Explosion", playerRoot.transform, Vector3.zero);
            explosion.SetActive(false);
            GameObject diePar = Obj("DiePar", playerRoot.transform, Vector3.zero);
            diePar.SetActive(false);
            AudioSource crashSound = Obj("CrashSound", playerRoot.transform, Vector3.zero).AddComponent<AudioSource>();
            // One second gives 44,100 samples on two channels.
            crashSound.clip = Blank("Crash", 1f);

            // The tap steering: a tap on either half of the screen turns the car and the hole.
            GameObject tapSteering = Obj("TapSteering", null, Vector3.zero);
            tapSteering.AddComponent<Animator>();
            PlayerMovement_Tap tap = tapSteering.AddComponent<PlayerMovement_Tap>();
            tap.holeAnim = holeAnimator;
            tap.musicSource = music;
            // An empty array, not null: the tap steering gets no parallax layers.
            tap.paroloxes = new Parallax[0];

            // The camera rig: follows the player; its camera shakes on a crash.
            GameObject rig = Obj("CameraRig", null, new Vector3(0f, 1.4f, -2f));
            CamFollow follow = rig.AddComponent<CamFollow>();
            follow.target = playerRoot.transform;
            follow.distance = 1.6f;
            follow.height = 1.4f;
            follow.faded = Obj("Faded", rig.transform, Vector3.zero);
            follow.faded.SetActive(false);
            GameObject cameraObject = Obj("Main Camera", rig.transform, Vector3.zero);
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            Animator camAnimator = cameraObject.AddComponent<Animator>();
            // The shake and the animator handed to player movement as camAnimator share the Main
            // Camera object.
            cameraObject.AddComponent<CameraShake>();

            // The +N label and the coin that flies from a swallowed car to the player.
            GameObject plusOne = Obj("PlusOne", null, new Vector3(0f, 0.5f, 0.3f));
            Animator plusOneAnimator = plusOne.AddComponent<Animator>();
            TextMesh plusOneText = plusOne.AddComponent<TextMesh>();
            // The coin sits in a CoinHolder at z −0.15 with a 0.05 trigger box.
            GameObject coin = Obj("Coin", Obj("CoinHolder", null, new Vector3(0f, 0f, -0.15f)).transform, Vector3.zero);
            Trigger(coin, new Vector3(0.05f, 0.05f, 0.05f));
            Animator coinAnimator = coin.AddComponent<Animator>();
            coinAnimator.CurrentState = "CoinInitial";

            // Traffic: three car kinds that switch lanes, two heavy kinds (one weaving with LineChanging).
            musical.cars = new GameObject[3];
            // Car1 to Car3 are tagged obstacles and get a SwitchLine; Truck and Van are tagged
            // obstacles2 without one, and only Van gets LineChanging.
            for (int i = 0; i < 3; i++) musical.cars[i] = TrafficPrefab("Car" + (i + 1), "obstacles", true, false);
            musical.heavyCars = new[] { TrafficPrefab("Truck", "obstacles2", false, false), TrafficPrefab("Van", "obstacles2", false, true) };
            GameObject tunnel = World.NewPrefab("Tunnel");
            // The tunnel stands at z 12; ManageEndGame and LevelGenerator both receive it.
            tunnel.transform.position = new Vector3(0f, 0f, 12f);

            // ---- UI ----
            GameObject canvas = UiRoot.NewUI("Canvas", null);
            canvas.AddComponent<Canvas>();
            Transform c = canvas.transform;
            Text bestText = UiRoot.NewText(UiRoot.NewUI("BestBox", c).transform, "BestText", "0");
            Text coinText = UiRoot.NewText(UiRoot.NewUI("CoinBox", c).transform, "CoinText", "0");
            GameObject scoreBox = UiRoot.NewUI("ScoreBox", c);
            Text scoreText = UiRoot.NewText(scoreBox.transform, "ScoreText", "0");
            // Score box, progress bar and combo text start hidden; best and coin boxes are shown.
            scoreBox.SetActive(false);
            GameObject holdMove = UiRoot.NewUI("HoldMove", c);
            UiRoot.NewText(holdMove.transform, "Text", "Hold and move");
            GameObject progressObject = UiRoot.NewUI("ProgressBar", c);
            Slider progress = progressObject.AddComponent<Slider>();
            progressObject.SetActive(false);
            GameObject comboObject = UiRoot.NewUI("ComboText", c);
            Text comboText = comboObject.AddComponent<Text>();
            Animator comboAnimator = comboObject.AddComponent<Animator>();
            comboObject.SetActive(false);
            Btn(c, "PauseButton", "II", () => ui.Pause());

            // Start panel: the level numbers, the start button and the menu buttons.
            GameObject startPanel = UiRoot.NewUI("StartPanel", c);
            Transform s = startPanel.transform;
            Text currentLvl = UiRoot.NewText(s, "CurrentLevel", "");
            Text nextLvl = UiRoot.NewText(s, "NextLevel", "");
            Btn(s, "StartButton", "Start", () => logic.StartClick());
            // Kept for ui.noAdsBtn in the inspector block.
            Button noAds = Btn(s, "NoAdsButton", "No Ads", () => ui.NoAdsClick());

            // Song select panel: the difficulty tabs and a list per difficulty.
            GameObject songPanel = Panel("SongSelectPanel", c, s, "SongsButton", "Songs", ui, "selectmusic");
            Transform sp = songPanel.transform;
            // The tabs pass 0, 1 and 2 for Normal, Hard and Hell.
            songSelect.normalBtn = Btn(sp, "NormalTab", "Normal", () => songSelect.DifficultyClick(0));
            songSelect.hardBtn = Btn(sp, "HardTab", "Hard", () => songSelect.DifficultyClick(1));
            songSelect.hellBtn = Btn(sp, "HellTab", "Hell", () => songSelect.DifficultyClick(2));
            GameObject scroll = UiRoot.NewUI("SongScroll", sp);
            songSelect.scrollRect = scroll.AddComponent<ScrollRect>();
            songSelect.contentNormal = List("NormalList", scroll.transform);
            songSelect.contentHard = List("HardList", scroll.transform);
            songSelect.contentHell = List("HellList", scroll.transform);
            // List hides all three lists, and the scroll view starts on the normal one.
            songSelect.scrollRect.content = songSelect.contentNormal;
            ui.musicSelectBack = Back(sp, "SongSelectBack", songPanel, ui);

            // Settings panel.
            GameObject settingsPanel = Panel("SettingsPanel", c, s, "SettingsButton", "Settings", ui, "setting");
            SettingManager settings = settingsPanel.AddComponent<SettingManager>();
            settings.SoundOn = new Sprite { name = "SoundOn" };
            settings.soundOff = new Sprite { name = "SoundOff" };
            settings.vibrateOn = new Sprite { name = "VibrateOn" };
            settings.vibrateOff = new Sprite { name = "VibrateOff" };
            settings.myAudioSource = music;
            // Only the buttons' Images are kept; the vibrate image starts on vibrateOn, the sound
            // image gets no sprite here.
            settings.SoundMage = Btn(settingsPanel.transform, "SoundButton", "Sound", () => settings.setSound()).GetComponent<Image>();
            settings.vibrateImage = Btn(settingsPanel.transform, "VibrateButton", "Vibrate", () => settings.SetVibrate()).GetComponent<Image>();
            settings.vibrateImage.sprite = settings.vibrateOn;
            ui.settingBack = Back(settingsPanel.transform, "SettingsBack", settingsPanel, ui);

            // Daily reward: the manager stays active, its panel opens on an offer or by the gift button.
            GameObject dailyPanel = Panel("DailyPanel", c, s, "GiftButton", "Gift", ui, "daily");
            // DailyReward is a sibling of dailyPanel under the canvas, so hiding the panel does
            // not deactivate it.
            DailyReward daily = UiRoot.NewUI("DailyReward", c).AddComponent<DailyReward>();
            // The DATE_SERVER_URL environment variable when set, else DateServerUrl's local
            // fallback.
            daily.dateUrl = DateServerUrl;
            daily.panel = dailyPanel;
            daily.coinTxt = coinText;
            // Panel created this button on the start panel under the name GiftButton; with another
            // name Find returns null and GetComponent throws.
            daily.giftBtn = s.Find("GiftButton").GetComponent<Button>();
            daily.tickSprite = new Sprite { name = "Tick" };
            daily.timeSprite = new Sprite { name = "Clock" };
            daily.tickColor = Color.green;
            daily.day = new Button[5];
            daily.rewardTxts = new Text[5];
            for (int i = 0; i < 5; i++)
            {
                // A copy per pass: a lambda capturing i would read its final value 5, so every day
                // button would call GetReward(5).
                int day = i;
                GameObject dayObject = UiRoot.NewUI("Day" + i, dailyPanel.transform);
                dayObject.AddComponent<Image>();
                UiRoot.NewUI("Icon", dayObject.transform).AddComponent<Image>();
                UiRoot.NewText(dayObject.transform, "Label", "Day " + (i + 1));
                daily.rewardTxts[i] = UiRoot.NewText(dayObject.transform, "Reward", "");
                daily.day[i] = dayObject.AddComponent<Button>();
                // Day i calls GetReward(i) for i 0 to 4, while its label reads Day i + 1.
                daily.day[i].onClick.AddListener(() => daily.GetReward(day));
            }
            daily.rewardCoin = UiRoot.NewUI("RewardCoin", c);
            daily.rewardCoin.SetActive(false);
            ui.dailyRewardBack = Back(dailyPanel.transform, "DailyBack", dailyPanel, ui);

            // Garage: the car list (SelectCarView), the shown car on its stage (SelectCar) and its lights.
            GameObject garage = Panel("GaragePanel", c, s, "GarageButton", "Garage", ui, "shop");
            SelectCar selectCar = garage.AddComponent<SelectCar>();
            Text garageCoins = UiRoot.NewText(garage.transform, "GarageCoins", "");
            GameObject stage = Obj("Stage", garage.transform, Vector3.zero);
            stage.tag = "Stage";
            GameObject lights = Obj("GarageLights", garage.transform, Vector3.zero);
            lightManager lightManager = lights.AddComponent<lightManager>();
            lightManager.allLight = new[] { Obj("GarageLight0", lights.transform, Vector3.zero), Obj("GarageLight1", lights.transform, Vector3.zero) };
            // Both garage lights start off.
            foreach (GameObject light in lightManager.allLight) light.SetActive(false);
            GameObject carList = UiRoot.NewUI("CarList", garage.transform);
            SelectCarView view = carList.AddComponent<SelectCarView>();
            view.coinText = garageCoins;
            view.mySelectCar = selectCar;
            view.blackTransparent = new Color(0f, 0f, 0f, 0.5f);
            view.selectedSp = new Sprite { name = "CarSelected" };
            view.noSelectSp = new Sprite { name = "CarNotSelected" };
            view.NoselectLockSp = new Sprite { name = "CarLocked" };
            view.carBut = new Image[CarCount];
            view.carImage = new Image[CarCount];
            view.carText = new Text[CarCount];
            selectCar.allCar = new setCarLights[CarCount];
            // These three materials are shared by every garage car.
            Material dark = new Material { name = "CarDark" }, lit = new Material { name = "CarLight" }, darkest = new Material { name = "CarDarkest" };
            for (int i = 0; i < CarCount; i++)
            {
                // Copied for the same capture reason, so CarButton i calls selectCared(i).
                int number = i;
                Button carButton = Btn(carList.transform, "CarButton" + i, "", () => view.selectCared(number));
                carButton.gameObject.AddComponent<Animator>();
                view.carBut[i] = carButton.GetComponent<Image>();
                view.carImage[i] = UiRoot.NewUI("CarImage", carButton.transform).AddComponent<Image>();
                view.carText[i] = UiRoot.NewText(carButton.transform, "CarName", "Car " + (i + 1));

                // Garage cars are prefabs GarageCar0 to 9, apart from the player's PlayerCar
                // prefabs; myNumberInShop holds each one's index.
                GameObject shown = World.NewPrefab("GarageCar" + i);
                setCarLights carLights = shown.AddComponent<setCarLights>();
                carLights.myRender = shown.AddComponent<MeshRenderer>();
                carLights.darkMat = dark;
                carLights.lightmat = lit;
                carLights.darkestMat = darkest;
                GameObject glow = Obj("Glow", shown.transform, Vector3.zero);
                glow.SetActive(false);
                carLights.allGlows = new[] { glow };
                carLights.myNumberInShop = i;
                selectCar.allCar[i] = carLights;
            }
            view.buyButtonCoin = Btn(garage.transform, "BuyCoinButton", "", () => view.checkBuyCoin()).gameObject;
            view.buyButtonCoinText = view.buyButtonCoin.GetComponentInChildren<Text>(true);
            view.buyButtonImage = view.buyButtonCoin.GetComponent<Image>();
            view.buyButtonVideo = Btn(garage.transform, "BuyVideoButton", "", () => view.ShowAd()).gameObject;
            view.buyButtonVideoText = view.buyButtonVideo.GetComponentInChildren<Text>(true);
            selectCar.myLightManager = lightManager;
            selectCar.myViewCar = view;
            selectCar.coinText = garageCoins;
            selectCar.lightObjectUp = Obj("LightUp", garage.transform, Vector3.zero).AddComponent<Animator>();
            ui.shopBack = Back(garage.transform, "GarageBack", garage, ui);
            // Added after Back's listener, so closing the garage hides it and sets state main
            // before spawnCar.spawnNew runs.
            ui.shopBack.onClick.AddListener(spawnCar.spawnNew);
            // Runs once all six start-panel buttons exist (Start, No Ads, and the Songs, Settings,
            // Gift and Garage buttons Panel put there), inactive ones included; a start-panel
            // button made after this line gets no LogClick. The foreach variable is fresh each
            // pass, so each lambda logs its own button's name.
            foreach (Button button in startPanel.GetComponentsInChildren<Button>(true)) button.onClick.AddListener(() => ui.LogClick(button.name));

            // Game over: revive by video, or skip to the result (Restart shows it with an interstitial).
            GameObject gameOver = UiRoot.NewUI("GameOverPanel", c);
            Animator gameOverAnimator = gameOver.AddComponent<Animator>();
            Restart restart = gameOver.AddComponent<Restart>();
            restart.logic = logic;
            Btn(gameOver.transform, "ReviveButton", "Revive", () => playerMovement.ShowAd());
            Btn(gameOver.transform, "SkipButton", "No thanks", () => restart.ShowResult());
            GameObject overScore = UiRoot.NewUI("OverScore", gameOver.transform);
            Text overScoreText = UiRoot.NewText(overScore.transform, "OverScoreText", "");
            GameObject overBest = UiRoot.NewUI("OverBest", gameOver.transform);
            Text overBestText = UiRoot.NewText(overBest.transform, "OverBestText", "");
            // Hidden only after its buttons and texts are added.
            gameOver.SetActive(false);

            // Result: the session coins, claim, claim 2x by video, next level.
            GameObject result = UiRoot.NewUI("ResultPanel", c);
            // The result panel's parts belong to Logic: Claim calls Restart, Claim x2 calls
            // Claim2xCoins, and resetTxt is the Next button's Text, whose click goes to
            // restart.RestartLvl.
            logic.claimAmountTxt = UiRoot.NewText(result.transform, "ClaimAmount", "");
            logic.claimBtn = Btn(result.transform, "ClaimButton", "Claim", () => logic.Restart());
            logic.claim2xBtn = Btn(result.transform, "Claim2xButton", "Claim x2", () => logic.Claim2xCoins());
            logic.resetTxt = Btn(result.transform, "NextButton", "Restart", () => restart.RestartLvl()).GetComponentInChildren<Text>(true);
            logic.rewardCoins = UiRoot.NewUI("RewardCoins", result.transform);
            logic.rewardCoins.SetActive(false);
            result.SetActive(false);

            // Pause and exit panels.
            GameObject pause = UiRoot.NewUI("PausePanel", c);
            Btn(pause.transform, "ResumeButton", "Resume", () => ui.UnPause());
            Btn(pause.transform, "HomeButton", "Home", () => ui.RestartScene());
            pause.SetActive(false);
            GameObject exit = UiRoot.NewUI("ExitPanel", c);
            Btn(exit.transform, "ExitYes", "Exit", () => ui.ExitApp());
            // Nothing here opens the exit panel; its back button returns to state main.
            ui.exitBack = Back(exit.transform, "ExitBack", exit, ui);
            exit.SetActive(false);

            // ---- Inspector values ----
            logic.progressBar = progress;
            logic.levelGenerator = levelGenerator;
            // cam gets the rig object, not the Camera component.
            logic.cam = rig;
            logic.startPanel = startPanel;
            logic.HoldMove = holdMove;
            logic.startHighScore = bestText;
            logic.scoreTxt = scoreText;
            logic.audioSource = music;
            logic.songSelect = songSelect;
            // An empty list, not null.
            logic.switchLines = new System.Collections.Generic.List<SwitchLine>();
            logic.hole = holeObject.transform;
            logic.ui = ui;
            logic.resultPanel = result;
            logic.coinTxt = coinText;
            logic.comboTxt = comboObject;

            musical.audioSource = music;
            musical.gap = 2.14f;
            musical.hole = holeObject.transform;
            musical.carsParent = carsParent;
            // Three stars are children of the progress bar and start hidden.
            musical.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                musical.stars[i] = UiRoot.NewUI("ProgressStar" + (i + 1), progressObject.transform);
                musical.stars[i].SetActive(false);
            }
            musical.songSelect = songSelect;
            MotorManager motorManager = new GameObject("MotorManager").AddComponent<MotorManager>();
            motorManager.motor = motor;
            motorManager.hole = holeObject.transform;
            musical.myMotorManager = motorManager;
            // autoM1 is the lane at x 0.326, autoM2 at −0.326 and autoM3 at 0.
            musical.autoM1 = lanes[2];
            musical.autoM2 = lanes[0];
            musical.autoM3 = lanes[1];

            endGame.tunnel = tunnel;
            endGame.myParent = road.transform;
            endGame.logic = logic;
            endGame.carAnimator = carAnimator;
            levelGenerator.carsParent = carsParent;
            levelGenerator.tunnel = tunnel;
            levelGenerator.logic = logic;
            levelGenerator.hole = holeObject.transform;

            songSelect.songs = new System.Collections.Generic.List<Song>();
            foreach (var song in Songs)
            {
                songSelect.songs.Add(new Song
                {
                    name = song.name,
                    txtFile = Resources.Load<TextAsset>("Songs/" + song.file),
                    tracks = new[] { Blank(song.name + " 1", song.length), Blank(song.name + " 2", song.length) },
                });
            }
            songSelect.musicSource = music;
            songSelect.musicalGenerate = musical;
            songSelect.songBtnPrefab = SongButtonPrefab();
            songSelect.btnLocked = new Sprite { name = "SongLocked" };
            songSelect.unlockedStar = new Sprite { name = "StarOn" };
            songSelect.currentLvl = currentLvl;
            songSelect.nextLvl = nextLvl;

            ui.logic = logic;
            ui.noAdsBtn = noAds;
            ui.playerMovement = playerMovement;
            ui.exitPanel = exit;
            ui.pausePanel = pause;

            scoreIdentifier.plusOneAnimator = plusOneAnimator;
            scoreIdentifier.plusOneTXTMesh = plusOneText;
            scoreIdentifier.scoreTxt = scoreText;
            scoreIdentifier.comboTxt = comboAnimator;
            scoreIdentifier.comboTXTTEXT = comboText;
            scoreIdentifier.myHole = hole;
            scoreIdentifier.coinAnimator = coinAnimator;
            scoreIdentifier.doGrow = true;
            scoreIdentifier.myHoleAnim = holeAnimator;
            scoreIdentifier.myCarAnim = carAnimator;
            scoreIdentifier.envMover = envMover;
            scoreIdentifier.myPlayermovement = playerMovement;
            scoreIdentifier.myMotorScript = motorScript;
            scoreIdentifier.musicalGenerate = musical;

            playerMovement.coinTxt = coinText;
            playerMovement.gameOverPannel = gameOver;
            playerMovement.scoreTxt = scoreText;
            playerMovement.holeTrans = holeObject.transform;
            playerMovement.plTrans = player.transform;
            playerMovement.DiePar = diePar;
            playerMovement.originalScore = scoreBox;
            playerMovement.HighScore = overBest;
            playerMovement.OverScore = overScore;
            playerMovement.highScoreInt = overBestText;
            playerMovement.scoreInt = overScoreText;
            playerMovement.musicSource = music;
            playerMovement.logic = logic;
            playerMovement.mySquareManager = squares;
            playerMovement.parentWheel = wheels;
            playerMovement.ui = ui;
            playerMovement.expolisionCarParticle = explosion.transform;
            playerMovement.camAnimator = camAnimator;
            playerMovement.scoreIdentifier = scoreIdentifier;
            playerMovement.mySource = crashSound;
            playerMovement.dieDetect = dieDetect;
            playerMovement.gameOverAnimator = gameOverAnimator;

            // The tap steering gets the same game-over panel, score box, score, coin and best
            // texts and die particle as player movement.
            tap.gameOverPannel = gameOver;
            tap.scoreTxt = scoreText;
            tap.coinTxt = coinText;
            tap.DiePar = diePar;
            tap.originalScore = scoreBox;
            tap.HighScore = overBest;
            tap.OverScore = overScore;
            tap.highScoreInt = overBestText;
            tap.scoreInt = overScoreText;
        }

        /// <summary>
        /// SetParent with false keeps local values, so the position is relative to the parent; with
        /// no parent it is the world position.
        /// </summary>
        static GameObject Obj(string name, Transform parent, Vector3 position)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>
        /// Size is in local space, so a parent's scale also scales the box.
        /// </summary>
        static void Trigger(GameObject go, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
        }

        /// <summary>A silent clip of the given length.</summary>
        static AudioClip Blank(string name, float seconds)
        {
            // The sample count is seconds × 44100 cut to an int, so 1.5 seconds gives 66,150.
            return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);
        }

        static Button Btn(Transform parent, string name, string label, UnityAction onClick)
        {
            Button button = UiRoot.NewButton(parent, name, label);
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>An inactive panel opened by a menu button that also sets the game state.</summary>
        static GameObject Panel(string name, Transform parent, Transform menu, string openButton, string label, UiManager ui, string state)
        {
            // The open button goes on the menu, not on the panel, so it stays reachable while the
            // panel is hidden; the panel is hidden before any of its children are added.
            GameObject panel = UiRoot.NewUI(name, parent);
            Btn(menu, openButton, label, () => { panel.SetActive(true); ui.ChangeGameState(state); });
            panel.SetActive(false);
            return panel;
        }

        /// <summary>A panel's back button: closes it and returns to the main state.</summary>
        static Button Back(Transform parent, string name, GameObject panel, UiManager ui)
        {
            // Pairs with Panel: it undoes the open, hiding the panel and returning to state main.
            return Btn(parent, name, "Back", () => { panel.SetActive(false); ui.ChangeGameState("main"); });
        }

        static RectTransform List(string name, Transform parent)
        {
            GameObject list = UiRoot.NewUI(name, parent);
            list.SetActive(false);
            return (RectTransform)list.transform;
        }

        /// <summary>A song entry: name, selected mark and three stars (hidden until unlocked).</summary>
        static GameObject SongButtonPrefab()
        {
            GameObject prefab = World.NewPrefab("SongBtn");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Image>();
            prefab.AddComponent<Button>();
            SongBtn songBtn = prefab.AddComponent<SongBtn>();
            songBtn.nameTxt = UiRoot.NewText(prefab.transform, "SongName", "");
            songBtn.selectedImg = UiRoot.NewUI("Selected", prefab.transform).AddComponent<Image>();
            // The selected mark and the three StarOff stars all start disabled.
            songBtn.selectedImg.enabled = false;
            Image[] stars = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                stars[i] = UiRoot.NewUI("Star" + (i + 1), prefab.transform).AddComponent<Image>();
                stars[i].sprite = new Sprite { name = "StarOff" };
                stars[i].enabled = false;
            }
            songBtn.star1 = stars[0];
            songBtn.star2 = stars[1];
            songBtn.star3 = stars[2];
            return prefab;
        }

        /// <summary>An inactive traffic prefab on the cars layer: Cars with its body, a lane switcher.</summary>
        static GameObject TrafficPrefab(string name, string tag, bool switchLine, bool lineChanging)
        {
            // Traffic prefabs start inactive on layer 9 with a 0.15 by 0.2 by 0.3 box.
            GameObject prefab = World.NewPrefab(name);
            prefab.tag = tag;
            prefab.layer = CarsLayer;
            prefab.SetActive(false);
            prefab.AddComponent<BoxCollider>().size = new Vector3(0.15f, 0.2f, 0.3f);
            Cars cars = prefab.AddComponent<Cars>();
            cars.myChildTransform = Obj("Body", prefab.transform, Vector3.zero).transform;
            if (switchLine)
            {
                cars.mySwitchLine = prefab.AddComponent<SwitchLine>();
                // 1 << 9 | 1 << 13 is 512 + 8192 = 8704, the traffic and motorcycle layers; shift
                // binds tighter than the or.
                cars.mySwitchLine.mask = 1 << CarsLayer | 1 << MotorLayer;
            }
            if (lineChanging)
            {
                LineChanging changing = prefab.AddComponent<LineChanging>();
                // The probes sit one lane width, 0.326, to each side of the car.
                changing.Right = Obj("RightProbe", prefab.transform, new Vector3(0.326f, 0f, 0f));
                changing.Left = Obj("LeftProbe", prefab.transform, new Vector3(-0.326f, 0f, 0f));
                changing.mask = 1 << CarsLayer | 1 << MotorLayer;
            }
            return prefab;
        }
    }
}
