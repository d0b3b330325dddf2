using System;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The UI root of a scene: forwards dialog calls to the scene's UIDialogManager and holds the UI
/// camera and the canvas reference resolution. Not the car game's UiManager.
/// </summary>
public class UIManager : SingletonMono<UIManager>
{
    public UIDialogManager dialogManager;
    public Camera uiCamera;
    public Vector2 referenceResolution = new Vector2(1080, 1920);

    public Camera UiCamera
    {
        get { return uiCamera; }
    }

    public static Vector2 ReferenceResolution
    {
        get { return Instance.referenceResolution; }
    }

    public static void ShowDialog(UIDialogName dlgName, object ps = null)
    {
        Instance.dialogManager.ShowDialog(dlgName, ps);
    }

    public static void HideDialog(UIDialogName dlgName)
    {
        Instance.dialogManager.HideDialog(dlgName);
    }

    public static void ShowMessageDialog(string title, string message, UIMessageDialogActionStyle style, Func<UIMessageDialogAction, bool> callback)
    {
        Instance.dialogManager.ShowMessageDialog(new UIMessageDialogParameter(title, message, style, callback));
    }
}
