// The rhythm demo's scenes: the song menu and the gameplay.
using System.Collections.Generic;
using System.Reflection;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the rhythm demo's two scenes in code. BuildMenu makes a UI root, an
    /// InfinityScrollView whose item prefab carries a GartaroDemoMenuSongItem with name and singer
    /// labels and a button wired to the item's OnClick, and then the GartaroDemoMenu that holds the
    /// scroll view. BuildGamePlay makes a camera, an AudioManager, three pads with their ball start
    /// and end points, a ball prefab with three sprites, the BallRhythmEffectManager, a score label
    /// and a pause button, and hands them to GartaroDemoGamePlay. Set writes the non-public fields
    /// by reflection, the way an inspector value would be filled in.
    /// </summary>
    public static class DemoScenes
    {
        /// <summary>Screen points of the pads Button1..3 (the gameplay camera maps 192 pixels to a unit).</summary>
        public static readonly Vector2[] PadScreen = { new Vector2(252, 384), new Vector2(540, 384), new Vector2(828, 384) };

        /// <summary>"DemoMenu": GartaroDemoMenu with its scroll view of song items, and the UI root.</summary>
        public static void BuildMenu()
        {
            UIManager ui = UiRoot.Build(true);

            GameObject list = UiRoot.NewUI("SongList", ui.transform);
            InfinityScrollView scroll = list.AddComponent<InfinityScrollView>();
            // Content is a child of SongList and is the transform the scroll view is given to
            // fill; the cast needs the object NewUI returns to carry a RectTransform.
            scroll.content = (RectTransform)UiRoot.NewUI("Content", list.transform).transform;
            scroll.itemSize = 160f;

            // The song item is a prefab, not a scene object; both labels start empty.
            GameObject item = World.NewPrefab("SongItem");
            item.AddComponent<RectTransform>();
            item.AddComponent<Image>();
            GartaroDemoMenuSongItem songItem = item.AddComponent<GartaroDemoMenuSongItem>();
            songItem.lblSongName = UiRoot.NewText(item.transform, "SongName", "");
            songItem.lblSingerName = UiRoot.NewText(item.transform, "Singer", "");
            item.AddComponent<Button>().onClick.AddListener(songItem.OnClick);
            scroll.itemPrefab = item;

            // The menu object comes last, when the scroll view already has its content, item size
            // and item prefab.
            new GameObject("GartaroDemoMenu").AddComponent<GartaroDemoMenu>().verticleScroll = scroll;
        }

        /// <summary>"Main" in the demo: the pads, the balls, the score, the audio and the loading dialog.</summary>
        public static void BuildGamePlay()
        {
            // Unlike BuildMenu, this scene assigns the DialogLoadingSong factory before
            // UiRoot.Build(true) is called.
            UiRoot.RegisterDialogLoadingSong = () => UiRoot.NewDialogPrefab<DialogLoadingSong>(UIDialogName.DialogLoadingSong);
            UIManager ui = UiRoot.Build(true);

            GameObject cameraObject = new GameObject("GamePlayCamera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 0, -10);
            Camera camera = cameraObject.AddComponent<Camera>();
            // Size 5 makes the view 10 units tall, which at PadScreen's 192 pixels per unit is
            // 1920 pixels; with the camera at x 0, y 0 the screen point (540, 960) is world
            // origin.
            camera.orthographicSize = 5f;
            cameraObject.AddComponent<AudioListener>();

            new GameObject("AudioManager").AddComponent<AudioManager>();

            // The three pads, on layer GamePlay with a box for the touch raycast, and where balls start and end.
            var pads = new List<GartaroDemoPadControl>();
            var begin = new Transform[3];
            var end = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                // Pad 1 at (252, 384) gives x = (252 − 540) / 192 = −1.5 and y = (384 − 960) / 192
                // = −3; pads 2 and 3 land at x 0 and 1.5, all at y −3.
                float x = (PadScreen[i].x - 540f) / 192f, y = (PadScreen[i].y - 960f) / 192f;
                GameObject pad = new GameObject("Button" + (i + 1));
                pad.layer = LayerMask.NameToLayer("GamePlay");
                pad.transform.position = new Vector3(x, y, 0);
                pad.AddComponent<SpriteRenderer>();
                // A 1.2-unit box is about 230 pixels wide, so a point must fall within roughly 115
                // pixels of a pad's centre on each axis.
                pad.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
                GartaroDemoPadControl control = pad.AddComponent<GartaroDemoPadControl>();
                GameObject light = new GameObject("Light" + (i + 1));
                light.transform.SetParent(pad.transform, false);
                light.AddComponent<SpriteRenderer>();
                light.SetActive(false);
                Set(control, "lightObject", light);
                Set(control, "animator", pad.AddComponent<Animator>());
                pads.Add(control);
                begin[i] = new GameObject("BallBegin" + (i + 1)).transform;
                // Balls start at y 5.5, just above the view's top edge at y 5, in their pad's
                // column; each end point is the pad's own transform.
                begin[i].position = new Vector3(x, 5.5f, 0);
                end[i] = pad.transform;
            }

            // The ball prefab: its sprite per pad and the renderer showing it.
            GameObject ball = World.NewPrefab("BallEffect");
            BallRhythmEffect effect = ball.AddComponent<BallRhythmEffect>();
            GameObject image = new GameObject("Image");
            image.transform.SetParent(ball.transform, false);
            effect.imageSprite = image.AddComponent<SpriteRenderer>();
            effect.listSprite = new List<Sprite>();
            for (int i = 0; i < 3; i++)
            {
                Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
                sprite.name = "ball" + (i + 1);
                effect.listSprite.Add(sprite);
            }

            GameObject managerObject = new GameObject("BallRhythmEffectManager");
            BallRhythmEffectManager manager = managerObject.AddComponent<BallRhythmEffectManager>();
            GameObject balls = new GameObject("Balls");
            balls.transform.SetParent(managerObject.transform, false);
            Set(manager, "prefabBallEffect", ball);
            Set(manager, "rootBall", balls.transform);
            Set(manager, "locationBegin", begin);
            Set(manager, "locationEnd", end);

            Text score = UiRoot.NewText(ui.transform, "ScoreLabel", "0");
            GartaroDemoGamePlay gamePlay = new GameObject("GartaroDemoGamePlay").AddComponent<GartaroDemoGamePlay>();
            UiRoot.NewButton(ui.transform, "PauseButton", "Pause").onClick.AddListener(gamePlay.OnPauseButton);
            Set(gamePlay, "gameplayCamera", camera);
            Set(gamePlay, "lblScore", score);
            Set(gamePlay, "listPadControl", pads);
            Set(gamePlay, "ballEffectManager", manager);
        }

        /// <summary>An inspector value of a serialized private field.</summary>
        internal static void Set(object target, string field, object value)
        {
            // These flags find public and non-public instance fields of the type, but not private
            // fields declared on a base class; a name that matches nothing makes GetField return
            // null and the call throw.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
