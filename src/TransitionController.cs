/*
 * Fades a CanvasGroup with iTween.ValueTo on this object. iTween calls OnUpdateAlpha by name on
 * each step and, for hides, OnHideCompleted at the end, so the static action holds one
 * controller's handler at a time.
 */
using System;
using iTweens;
using UnityEngine;

/// <summary>
/// The transition overlay: while enabled it is the handler of ShowHideMode and fades the overlay in
/// or out for each effect (the Immediately effects switch it at once).
/// </summary>
public class TransitionController : MonoBehaviour
{
    public static Action<TransitionShowHideEffect> ShowHideMode;

    public CanvasGroup overlay;
    public float fadeTime = 0.5f;

    void OnEnable()
    {
        // Assigns rather than adds, so the last enabled controller replaces any earlier handler.
        ShowHideMode = OnShowHide;
    }

    void OnDisable()
    {
        // Removes only this handler; a handler that another controller assigned later stays.
        ShowHideMode -= OnShowHide;
    }

    void OnShowHide(TransitionShowHideEffect effect)
    {
        // Cancels any fade in progress so that two tweens never write alpha at once.
        iTween.Stop(gameObject);
        switch (effect)
        {
            case TransitionShowHideEffect.Show:
                overlay.gameObject.SetActive(true);
                // Starts from the current alpha, so a Show during a half-done Hide goes from, say,
                // 0.4 up to 1.
                iTween.ValueTo(gameObject, iTween.Hash("from", overlay.alpha, "to", 1f, "time", fadeTime, "onupdate", "OnUpdateAlpha"));
                break;
            case TransitionShowHideEffect.ShowImmediately:
                overlay.gameObject.SetActive(true);
                overlay.alpha = 1f;
                break;
            case TransitionShowHideEffect.Hide:
            case TransitionShowHideEffect.HideInMenu:
                iTween.ValueTo(gameObject, iTween.Hash("from", overlay.alpha, "to", 0f, "time", fadeTime, "onupdate", "OnUpdateAlpha",
                    "oncomplete", "OnHideCompleted"));
                break;
            case TransitionShowHideEffect.HideImmediately:
                OnHideCompleted();
                break;
        }
    }

    void OnUpdateAlpha(float value)
    {
        overlay.alpha = value;
    }

    void OnHideCompleted()
    {
        overlay.alpha = 0f;
        overlay.gameObject.SetActive(false);
    }
}
