using System;
using iTweens;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The UI root of a scene as its scene file holds it: a canvas with UIManager and MappingUICamera,
    /// the UI camera, UIDialogManager with a controller per dialog and its show/hide tween events,
    /// UIAlert with its alert item prefab, and the transition overlay with TransitionController.
    /// Also registers the dialog prefabs under Resources path Prefabs/Dialogs/NAME.
    /// </summary>
    public static class UiRoot
    {
        /// <summary>Registers the DialogLoadingSong prefab (set by the rhythm demo's builder).</summary>
        public static Action RegisterDialogLoadingSong;

        /// <param name="transitionShown">The transition overlay starts shown, for scenes whose scripts
        /// hide it once they are ready (the rhythm demo's menu and gameplay).</param>
        public static UIManager Build(bool transitionShown)
        {
            RegisterDialogPrefabs();

            // Built inactive and activated at the end, so every field is set before the scripts wake.
            GameObject root = NewUI("UIRoot", null);
            root.SetActive(false);
            Canvas canvas = root.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            UIManager uiManager = root.AddComponent<UIManager>();
            uiManager.referenceResolution = new Vector2(1080, 1920);
            GameObject uiCamera = new GameObject("UICamera");
            uiCamera.transform.SetParent(root.transform, false);
            uiManager.uiCamera = uiCamera.AddComponent<Camera>();
            root.AddComponent<MappingUICamera>().canvas = canvas;

            // Dialogs: a controller per dialog name, the dialog view with the model overlay in it.
            GameObject dialogs = NewUI("UIDialogManager", root.transform);
            UIDialogManager dialogManager = dialogs.AddComponent<UIDialogManager>();
            dialogManager.tweenShow = NewTween(dialogs, "ShowEffect", Vector3.one, iTween.EaseType.easeOutBack);
            dialogManager.tweenHide = NewTween(dialogs, "HideEffect", new Vector3(0.5f, 0.5f, 1f), iTween.EaseType.easeInBack);
            foreach (UIDialogName name in new[] { UIDialogName.MessageDialog, UIDialogName.DialogLoadingSong, UIDialogName.DialogConfirm })
            {
                NewUI(name.ToString(), dialogs.transform).AddComponent<UIDialogController>().dialogName = name;
            }
            dialogManager.rectView = (RectTransform)NewUI("DialogView", dialogs.transform).transform;
            GameObject modelOverlay = NewUI("ModelOverlay", dialogManager.rectView);
            modelOverlay.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
            dialogManager.modelOverlay = (RectTransform)modelOverlay.transform;
            uiManager.dialogManager = dialogManager;

            // Alerts: the system message line and the group the alert items pop up in.
            GameObject alertObject = NewUI("UIAlert", root.transform);
            UIAlert alert = alertObject.AddComponent<UIAlert>();
            alert.horizontalRectPanel = (RectTransform)NewUI("SystemMessagePanel", alertObject.transform).transform;
            alert.horizontalRectPanel.sizeDelta = new Vector2(1080, 80);
            alert.lblMessageHorizontal = NewText(alert.horizontalRectPanel, "SystemMessage", "");
            alert.lblMessageHorizontal.rectTransform.sizeDelta = new Vector2(600, 80);
            alert.popupNoticeGroup = NewUI("PopupNoticeGroup", alertObject.transform).transform;
            GameObject alertItem = World.NewPrefab("AlertItem");
            alertItem.AddComponent<RectTransform>();
            alertItem.AddComponent<AlertItem>().label = NewText(alertItem.transform, "AlertLabel", "");
            alert.prefabAlert = alertItem;
            alert.systemMoveSpeed = 500f;
            alert.alertHeight = 80f;
            alert.alertTimeShow = 1f;
            alert.alertErrorCol = Color.red;
            alert.alertNormalCol = Color.white;

            // The transition overlay, in front of everything.
            GameObject transition = NewUI("Transition", root.transform);
            TransitionController transitionController = transition.AddComponent<TransitionController>();
            GameObject overlay = NewUI("TransitionOverlay", transition.transform);
            overlay.AddComponent<Image>().color = Color.black;
            transitionController.overlay = overlay.AddComponent<CanvasGroup>();
            transitionController.overlay.alpha = transitionShown ? 1f : 0f;
            overlay.SetActive(transitionShown);

            root.SetActive(true);
            return uiManager;
        }

        public static void RegisterDialogPrefabs()
        {
            MessageDialog message = NewDialogPrefab<MessageDialog>(UIDialogName.MessageDialog);
            message.lblTitle = NewText(message.transform, "MessageTitle", "");
            message.lblMessage = NewText(message.transform, "MessageText", "");
            message.btnOk = NewButton(message.transform, "MessageOk", "OK");
            message.btnCancel = NewButton(message.transform, "MessageCancel", "Cancel");
            message.btnYes = NewButton(message.transform, "MessageYes", "Yes");
            message.btnNo = NewButton(message.transform, "MessageNo", "No");

            DialogConfirm confirm = NewDialogPrefab<DialogConfirm>(UIDialogName.DialogConfirm);
            confirm.lblMessage = NewText(confirm.transform, "ConfirmText", "");
            confirm.btnYes = NewButton(confirm.transform, "ConfirmYes", "Yes");
            confirm.btnNo = NewButton(confirm.transform, "ConfirmNo", "No");

            if (RegisterDialogLoadingSong != null)
            {
                RegisterDialogLoadingSong();
            }
        }

        /// <summary>An inactive dialog prefab with its component, registered under Prefabs/Dialogs/NAME.</summary>
        public static T NewDialogPrefab<T>(UIDialogName name) where T : UIDialog
        {
            GameObject go = World.NewPrefab(name.ToString());
            go.AddComponent<RectTransform>();
            go.SetActive(false);
            T dialog = go.AddComponent<T>();
            World.RegisterPrefab(UIDialogManager.DIALOG_PREFAB_LOCATION + name, go);
            return dialog;
        }

        public static GameObject NewUI(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        public static Text NewText(Transform parent, string name, string text)
        {
            Text label = NewUI(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button NewButton(Transform parent, string name, string label)
        {
            GameObject go = NewUI(name, parent);
            go.AddComponent<Image>();
            NewText(go.transform, "Text", label);
            return go.AddComponent<Button>();
        }

        static iTweenEvent NewTween(GameObject go, string tweenName, Vector3 scale, iTween.EaseType ease)
        {
            iTweenEvent tween = go.AddComponent<iTweenEvent>();
            tween.tweenName = tweenName;
            tween.type = iTweenEvent.TweenType.ScaleTo;
            tween.Values["scale"] = scale;
            tween.Values["time"] = 0.3f;
            tween.Values["easetype"] = ease;
            return tween;
        }
    }
}
