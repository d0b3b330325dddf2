/*
 * Manages one named dialog for UIDialogManager: it gets or creates the dialog instance, places it
 * in sibling order, plays the show and hide tweens and drives the dialog's state callbacks. The
 * current instance lives in the manager's DialogState dictionary, which the Dialog property reads
 * and writes, so Init must be called with the manager before any show or hide. DoShow chooses
 * between waiting for a hide to finish, refreshing an open dialog or running a full show. DoHide
 * starts the hide tween, whose completion calls back into the dialog.
 */
using System.Collections;
using iTweens;
using UnityEngine;

public class UIDialogController : MonoBehaviour
{
    public enum HideAction
    {
        Disable,
        Destroy
    }

    private UIDialogManager dialogManager;

    public UIDialogName dialogName;

    public HideAction hideAction = HideAction.Disable;
    public bool alwaysOnTop = false;
    public bool showOverlay = true;
    public bool useShowHideEffect = true;

    /// <summary>
    /// Scale the dialog starts from when the show effect plays.
    /// </summary>
    private Vector3 beginShowScale = new Vector3(0.5f, 0.5f, 1f);

    public iTweenEvent TweenShowEffect { get { return dialogManager.tweenShow; } }

    public iTweenEvent TweenHideEffect { get { return dialogManager.tweenHide; } }

    public iTweenEvent TweenShakeEffect { get { return dialogManager.tweenShake; } }

    /// <summary>
    /// Returns null when the manager is missing or has no entry for dialogName.
    /// </summary>
    public UIDialog Dialog
    {
        get
        {
            if (dialogManager && dialogManager.DialogState.ContainsKey(dialogName))
            {
                return dialogManager.DialogState[dialogName];
            }
            return null;
        }

        private set
        {
            if (dialogManager)
            {
                if (dialogManager.DialogState.ContainsKey(dialogName))
                {
                    dialogManager.DialogState[dialogName] = value;
                }
                else
                {
                    dialogManager.DialogState.Add(dialogName, value);
                }
            }
        }
    }

    public void Init(UIDialogManager uiDialogManager, UIDialogName dlgName)
    {
        dialogManager = uiDialogManager;
        dialogName = dlgName;
    }

    public bool DoShow(UIDialogName dlgName, object ps = null)
    {
        dialogName = dlgName;

        // A dialog that is still hiding is shown again once its hide finishes, and the call still
        // reports success.
        if (Dialog && Dialog.state == DialogState.Hiding)
        {
            StartCoroutine(WaitToShow(dlgName, ps));
            return true;
        }

        // Any state other than None or Hidden counts as open, so OnShow only refreshes its
        // parameter.
        if (Dialog && Dialog.state != DialogState.None && Dialog.state != DialogState.Hidden)
        {
            Debug.LogWarning("Already Show " + dialogName);
            StartCoroutine(Dialog.OnShow(ps));
            return true;
        }

        return DoShowDialog(ps);
    }

    /// <summary>
    /// Polls every frame until the dialog exists and has left Hiding, then retries DoShow.
    /// </summary>
    IEnumerator WaitToShow(UIDialogName dlgName, object ps = null)
    {
        while (!Dialog || Dialog.state == DialogState.Hiding)
        {
            yield return null;
        }
        DoShow(dlgName, ps);
    }

    private bool DoShowDialog(object ps)
    {
        // OnInit runs only when an instance is first fetched for this controller.
        if (!Dialog)
        {
            Dialog = dialogManager.GetDialogFromCacheOrCreateDefault(dialogName);
            if (Dialog)
            {
                Dialog.OnInit(this);
            }
        }

        if (!Dialog)
        {
            return false;
        }

        if (Dialog.state != DialogState.Showing && Dialog.state != DialogState.Shown)
        {
            // Depth choice: with always-on-top dialogs at indices 6 and 7 the new dialog goes to
            // 5, below both; with none it goes one above the highest active dialog that isn't
            // always on top.
            if (alwaysOnTop)
            {
                Dialog.MoveFront();
            }
            else
            {
                if (dialogManager.AlwaysOnTopDialogFrontDepth > 0)
                {
                    Dialog.Depth = dialogManager.AlwaysOnTopDialogBackDepth - 1;
                }
                else
                {
                    Dialog.Depth = dialogManager.ActiveFrontDepth + 1;
                }
            }

            Dialog.gameObject.SetActive(true);

            float duration = 0.5f;
            if (useShowHideEffect)
            {
                Dialog.transform.localScale = beginShowScale;
                duration = dialogManager.TweenShowTime;

                TweenShowEffect.SetObjectTarget(Dialog.gameObject);
                TweenShowEffect.Play();

                // Fades the CanvasGroup alpha from 0 to 1 by sending CanvasAlpha to the dialog
                // object.
                iTween.ValueTo(Dialog.gameObject, iTween.Hash(
                   "from", 0, "to", 1, "time", duration, "easetype", iTween.EaseType.easeOutBack, "onupdate", "CanvasAlpha"));
            }
            else
            {
                Dialog.canvasGroup.alpha = 1f;
            }

            StartCoroutine(Dialog.OnShow(ps));

            return true;
        }
        return false;
    }

    public void DoHide(bool noAnim)
    {
        var d = Dialog;

        // Missing dialogs, dialogs already hiding or hidden, and dialogs still Showing are left
        // alone.
        if (!d || d.state == DialogState.Hiding || d.state == DialogState.Hidden || d.state == DialogState.Showing)
        {
            return;
        }

        float duration = 0.5f;
        d.OnHide();

        if (useShowHideEffect && !noAnim)
        {
            duration = dialogManager.TweenHideTime;

            TweenHideEffect.SetObjectTarget(d.gameObject);
            TweenHideEffect.Play();
        }

        // Without animation the dialog finishes at once; otherwise OnTweenHideCompleted runs when
        // the alpha tween ends.
        if (noAnim || !useShowHideEffect)
        {
            d.OnTweenHideCompleted();
        }
        else
        {
            iTween.ValueTo(d.gameObject, iTween.Hash(
                "from", d.canvasGroup.alpha, "to", 0, "time", duration, "easetype", iTween.EaseType.easeInBack, "onupdate", "CanvasAlpha",
                "oncomplete", "OnTweenHideCompleted")
            );
        }
    }

    /// <summary>
    /// Destroys the instance but keeps the manager's entries; because of Unity's null semantics,
    /// the next show creates a new instance.
    /// </summary>
    public void DoDestroy()
    {
        var d = Dialog;
        if (d != null)
        {
            Debug.LogWarning("Destroy " + d.dialogName);
            Destroy(d.gameObject);
        }
    }
}
