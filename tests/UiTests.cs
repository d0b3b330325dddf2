// The UI framework through the host's UI root: dialogs, Escape, depth, dragging, the UI camera,
// alerts, system messages, localized texts and the transition overlay.
using System;
using System.Collections.Generic;
using Evvezo.Utils;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UiTests : WorldTest
    {
        /// <summary>
        /// Set by the scene builder in Scene, before any extra setup runs.
        /// </summary>
        UIManager ui;

        /// <summary>A scene holding the UI root (and EXTRA), built after the Splash start's localization load.</summary>
        void Scene(Action extra = null)
        {
            // Localization loads before the scene is built, so texts resolve as soon as the UI
            // root appears. EXTRA runs after ui is set, so it can use ui.
            Singleton<ConfigManager>.Instance.LoadConfig(SplashLoadingStatus.Localization);
            World.RegisterScene("UiTest", () => { ui = UiRoot.Build(false); if (extra != null) extra(); });
            World.LoadSceneNow("UiTest");
            World.Step();
        }

        /// <summary>ConfigManager lives for the process: later tests get the plain english table back.</summary>
        public override void Dispose()
        {
            // Without this reload, the row 9001 appended by the localized-text test would stay in
            // the shared table.
            Singleton<ConfigManager>.Instance.LoadConfig(SplashLoadingStatus.Localization);
            base.Dispose();
        }

        /// <summary>
        /// Searches inactive children too, so a dialog that was hidden and kept for reuse is still
        /// found.
        /// </summary>
        T Dialog<T>() where T : UIDialog { return ui.dialogManager.rectView.GetComponentInChildren<T>(true); }
        /// <summary>
        /// Uses activeInHierarchy, so a button counts as hidden whenever any of its parents is
        /// inactive.
        /// </summary>
        static bool Active(string name) { return Host.Find(name).activeInHierarchy; }

        [Fact]
        public void YesNoDialogShowsOverTheOverlayAndHidesWhenTheCallbackSaysSo()
        {
            Scene();
            var got = new List<UIMessageDialogAction>();
            // The callback's return value decides whether the dialog hides: No returns false and
            // keeps it open, Yes returns true.
            UIManager.ShowMessageDialog("Title", "Sure?", UIMessageDialogActionStyle.Yes_No, a => { got.Add(a); return a == UIMessageDialogAction.Yes; });
            var dialog = Dialog<MessageDialog>();
            // A dialog opens at half scale and grows over 0.5 s to full scale and full alpha.
            Assert.Equal(new Vector3(0.5f, 0.5f, 1f), dialog.transform.localScale);
            World.Run(0.5f);
            Transform overlay = ui.dialogManager.modelOverlay;
            Assert.Equal("Sure?", dialog.lblMessage.text);
            Assert.Equal("Title", dialog.lblTitle.text);
            Assert.True(Active("MessageYes") && Active("MessageNo") && !Active("MessageOk") && !Active("MessageCancel"));
            Assert.True(overlay.gameObject.activeSelf);
            // The dialog sits directly above the modal overlay and is the last child of its
            // parent, so it draws on top.
            Assert.Equal(overlay.GetSiblingIndex() + 1, dialog.Depth);
            Assert.Equal(dialog.transform.parent.childCount - 1, dialog.Depth);
            Assert.Equal(Vector3.one, dialog.transform.localScale);
            Assert.Equal(1f, dialog.canvasGroup.alpha, 3);

            Host.Click("MessageNo");
            World.Run(0.5f);
            Assert.True(dialog.gameObject.activeSelf);
            // On Yes the overlay hides at once, while the dialog plays its closing animation. It
            // becomes inactive only after 0.5 s, back at half scale and zero alpha.
            Host.Click("MessageYes");
            Assert.Equal(new[] { UIMessageDialogAction.No, UIMessageDialogAction.Yes }, got);
            Assert.False(overlay.gameObject.activeSelf);
            Assert.True(dialog.gameObject.activeSelf);
            World.Run(0.5f);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal(new Vector3(0.5f, 0.5f, 1f), dialog.transform.localScale);
            Assert.Equal(0f, dialog.canvasGroup.alpha, 3);

            // Shown again from the cache, then closed by UIDialog.Close.
            UIManager.ShowMessageDialog("Again", "Ok?", UIMessageDialogActionStyle.Ok, a => true);
            World.Run(0.5f);
            // The cached instance is reused, and the Ok style shows only the Ok button.
            Assert.Same(dialog, Dialog<MessageDialog>());
            Assert.True(dialog.gameObject.activeSelf && Active("MessageOk") && !Active("MessageYes"));
            dialog.Close();
            World.Run(0.5f);
            Assert.False(dialog.gameObject.activeSelf);
        }

        [Fact]
        public void EscapeAsksToQuitOrBacksOutOfTheOpenDialog()
        {
            Scene();
            // Escape with no dialog open shows the quit confirmation.
            Host.Key(KeyCode.Escape);
            World.Run(0.5f);
            var confirm = Dialog<DialogConfirm>();
            Assert.True(confirm.gameObject.activeSelf);
            Assert.Equal("Do you want to quit?", confirm.lblMessage.text);

            // Escape while the confirmation is open is handled as a back key and opens no second
            // one: the ShowDialog log appears once.
            Host.Key(KeyCode.Escape);
            Assert.True(Logged("On Key Back"));
            Assert.Single(World.Logs.FindAll(l => l.Contains("ShowDialog:DialogConfirm")));

            // No hides the confirmation without quitting; a fresh Escape followed by Yes quits.
            Host.Click("ConfirmNo");
            World.Run(0.5f);
            Assert.False(confirm.gameObject.activeSelf);
            Assert.False(Logged("Application.Quit"));

            Host.Key(KeyCode.Escape);
            World.Run(0.5f);
            Host.Click("ConfirmYes");
            Assert.True(Logged("Application.Quit"));
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void DepthMovesDraggingMovesTheDialogAndTheCanvasGetsTheUiCamera()
        {
            Scene();
            // The canvas takes its world camera from ui.uiCamera. After the camera is replaced,
            // turning MappingUICamera off and on makes the canvas pick up the new one.
            Assert.Same(ui.uiCamera, ui.GetComponent<Canvas>().worldCamera);
            ui.uiCamera = new GameObject("OtherCamera").AddComponent<Camera>();
            var mapping = ui.GetComponent<MappingUICamera>();
            mapping.enabled = false;
            mapping.enabled = true;
            Assert.Same(ui.uiCamera, ui.GetComponent<Canvas>().worldCamera);

            UIManager.ShowMessageDialog("A", "B", UIMessageDialogActionStyle.Ok, a => true);
            UIManager.ShowDialog(UIDialogName.DialogConfirm, new DialogConfirmData(2201, null, null));
            World.Run(0.5f);
            UIDialog message = Dialog<MessageDialog>(), confirm = Dialog<DialogConfirm>();
            Transform overlay = ui.dialogManager.modelOverlay;
            // The overlay sits just under the newest dialog: above the message and below the
            // confirm. Once the confirm hides, the overlay moves under the message.
            Assert.True(message.Depth < overlay.GetSiblingIndex() && overlay.GetSiblingIndex() < confirm.Depth);
            UIManager.HideDialog(UIDialogName.DialogConfirm);
            World.Run(0.5f);
            Assert.False(confirm.gameObject.activeSelf);
            Assert.True(overlay.gameObject.activeSelf && overlay.GetSiblingIndex() < message.Depth);

            // Depth is the sibling index. With three children, MoveFront gives 2, one step
            // backward gives 1, one step forward 2, and MoveBack 0.
            message.MoveFront();
            Assert.Equal(2, message.Depth);
            message.BringBackward();
            Assert.Equal(1, message.Depth);
            message.BringForward();
            Assert.Equal(2, message.Depth);
            message.MoveBack();
            Assert.Equal(0, message.Depth);

            var drag = UiRoot.NewUI("TitleBar", message.transform).AddComponent<UIDraggableDialog>();
            drag.dialogContent = (RectTransform)message.transform;
            World.Step();
            Vector3 start = message.transform.localPosition;
            Input.mousePosition = new Vector3(100, 100, 0);
            // The dialog is selected for the length of the drag and deselected when it ends.
            drag.OnBeginDrag(new PointerEventData());
            Assert.Same(message.gameObject, EventSystem.current.currentSelectedGameObject);
            Input.mousePosition = new Vector3(130, 80, 0);
            drag.OnDrag(new PointerEventData());
            Input.mousePosition = new Vector3(140, 90, 0);
            drag.OnDrag(new PointerEventData());
            drag.OnEndDrag(new PointerEventData());
            // The content moves by the mouse's movement: (130,80) − (100,100) = (30,−20), then
            // (10,10), for a total of (40,−10).
            Assert.Equal(start + new Vector3(40, -10, 0), message.transform.localPosition);
            Assert.Null(EventSystem.current.currentSelectedGameObject);
        }

        [Fact]
        public void AlertRisesFadesHidesAndItsItemIsReused()
        {
            Scene();
            UIAlert alert = ui.gameObject.GetComponentInChildren<UIAlert>();
            // An Error alert is red and, within 0.5 s, rises to y 60–90 and fades almost fully
            // out. Its item is inactive after 1.1 s.
            alert.ShowAlertMessage("Failed", AlertType.Error);
            World.Run(0.5f);
            AlertItem item = alert.popupNoticeGroup.gameObject.GetComponentInChildren<AlertItem>();
            Assert.Equal("Failed", item.label.text);
            Assert.Equal(Color.red.r, item.label.color.r);
            Assert.Equal(Color.red.g, item.label.color.g);
            Assert.InRange(item.transform.localPosition.y, 60f, 90f);
            Assert.InRange(item.label.color.a, 0f, 0.1f);
            World.Run(0.6f);
            Assert.False(item.gameObject.activeSelf);

            // The next alert reuses that inactive item instead of adding a new one, reset to white
            // at the origin.
            alert.ShowAlertMessage("Saved", AlertType.Normal);
            Assert.Equal(1, alert.popupNoticeGroup.childCount);
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal("Saved", item.label.text);
            Assert.Equal(Color.white, item.label.color);
            Assert.Equal(Vector3.zero, item.transform.localPosition);
        }

        [Fact]
        public void SystemMessagesScrollOffTheLineInTurn()
        {
            Scene();
            UIAlert alert = ui.gameObject.GetComponentInChildren<UIAlert>();
            Assert.False(alert.horizontalRectPanel.gameObject.activeSelf);
            // The messages queue and show one at a time on the horizontal panel, which stays
            // hidden while the queue is empty.
            alert.AddSystemMessage("first");
            alert.AddSystemMessage("second");
            World.Run(1f);
            Assert.True(alert.horizontalRectPanel.gameObject.activeSelf);
            Assert.Equal("first", alert.lblMessageHorizontal.text);
            // After 1 s the first message has scrolled to about x = −500. The second replaces it
            // by 3.5 s, and the panel hides by 6.9 s.
            Assert.InRange(alert.lblMessageHorizontal.rectTransform.localPosition.x, -510f, -490f);
            World.Run(2.5f);
            Assert.Equal("second", alert.lblMessageHorizontal.text);
            World.Run(3.4f);
            Assert.False(alert.horizontalRectPanel.gameObject.activeSelf);
        }

        [Fact]
        public void LocalizedTextsBreakLinesAndFollowTheLanguage()
        {
            Text text = null;
            TextMeshProUGUI mesh = null;
            Scene(() =>
            {
                var loc = Singleton<ConfigManager>.Instance.ConfigLocalization;
                loc.BeginLoadAppend();
                // The table is tab-separated, with an id column and one column per language. The
                // C# "\\n" stores a backslash and an n, which the localized texts turn into a real
                // line break.
                loc.LoadFromString("id\tenglish\tvietnamese\n9001\tTwo\\nlines\tHai\\ndòng");
                loc.EndLoadAppend();
                text = UiRoot.NewText(ui.transform, "Label", "scene text");
                text.gameObject.AddComponent<UITextLocalizationID>().id = 9001;
                mesh = UiRoot.NewUI("MeshLabel", ui.transform).AddComponent<TextMeshProUGUI>();
                // Id 2201 is the quit question, the same text the Escape test reads.
                mesh.gameObject.AddComponent<UITextMeshLocalizationID>().id = 2201;
            });
            Assert.Equal("Two\nlines", text.text);
            Assert.Equal("Do you want to quit?", mesh.text);

            Singleton<ConfigManager>.Instance.ConfigLocalization.currentLanguage = GameLanguage.vietnamese;
            // The LanguageChanged message makes every enabled localized text read its entry again
            // in the current language.
            MessageBus.Annouce(new Message(MessageBusType.LanguageChanged, GameLanguage.vietnamese));
            Assert.Equal("Hai\ndòng", text.text);
            Assert.Equal("Bạn có muốn thoát không?", mesh.text);

            // A disabled text misses the change and catches up when enabled again.
            mesh.gameObject.SetActive(false);
            Singleton<ConfigManager>.Instance.ConfigLocalization.currentLanguage = GameLanguage.english;
            MessageBus.Annouce(new Message(MessageBusType.LanguageChanged, GameLanguage.english));
            Assert.Equal("Two\nlines", text.text);
            Assert.Equal("Bạn có muốn thoát không?", mesh.text);
            // Enabling the text reads the current language again, so it catches up with the change
            // it missed.
            mesh.gameObject.SetActive(true);
            Assert.Equal("Do you want to quit?", mesh.text);
        }

        [Fact]
        public void TransitionReachesTheOverlayAtOnceOrAfterTheWait()
        {
            Scene();
            CanvasGroup overlay = ui.gameObject.GetComponentInChildren<TransitionController>().overlay;
            GameGlobalServices services = SingletonMono<GameGlobalServices>.Instance;
            Assert.False(overlay.gameObject.activeSelf);
            // ShowImmediately shows the overlay at full alpha within the call itself, without
            // waiting.
            services.ShowHideTransition(0.05f, TransitionShowHideEffect.ShowImmediately);
            Assert.True(overlay.gameObject.activeSelf);
            Assert.Equal(1f, overlay.alpha);

            // HideImmediately waits the given time first: with a 0.5 s wait, the overlay is still
            // shown at 0.45 s and hidden by 0.55 s.
            services.ShowHideTransition(0.5f, TransitionShowHideEffect.HideImmediately);
            World.Run(0.45f);
            Assert.True(overlay.gameObject.activeSelf);
            World.Run(0.1f);
            Assert.False(overlay.gameObject.activeSelf);

            // The fading effects: Show fades in, Hide fades out and then hides the overlay.
            services.ShowHideTransition(0f, TransitionShowHideEffect.Show);
            Assert.True(overlay.gameObject.activeSelf);
            // Show fades the alpha in: partway at 0.25 s and full by 0.55 s.
            World.Run(0.25f);
            Assert.InRange(overlay.alpha, 0.1f, 0.99f);
            World.Run(0.3f);
            Assert.Equal(1f, overlay.alpha);
            // Hide waits 0.2 s and then fades. At 0.5 s alpha is below 1, and by 0.8 s the overlay
            // is hidden with alpha 0.
            services.ShowHideTransition(0.2f, TransitionShowHideEffect.Hide);
            World.Run(0.5f);
            Assert.True(overlay.gameObject.activeSelf && overlay.alpha < 1f);
            World.Run(0.3f);
            Assert.False(overlay.gameObject.activeSelf);
            Assert.Equal(0f, overlay.alpha);
        }
    }
}
