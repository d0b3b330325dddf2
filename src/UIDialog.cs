/*
 * Base for dialogs run by a UIDialogController; it tracks a lifecycle state that the controller
 * and manager read when showing, hiding and layering. OnInit attaches the controller and starts
 * Init, and OnShow stores the parameter and calls the Shown hook. OnHide and OnTweenHideCompleted
 * move the dialog through Hiding to Hidden, then disable or destroy it. Subclasses override Shown,
 * Hidden, Init and OnKeyBack, while CanvasAlpha and OnTweenHideCompleted receive the controller's
 * iTween callbacks.
 */
using System.Collections;
using UnityEngine;

public abstract class UIDialog : UIDepth
{
    [HideInInspector]
    public UIDialogName dialogName;
    [HideInInspector]
    public DialogState state;
    [HideInInspector]
    public CanvasGroup canvasGroup;

    public UIDialogController Controller { get; private set; }

    public object Parameter { get; protected set; }

    // When showning up, this dialog always on top
    public bool AlwaysOnTop
    {
        get
        {
            if (Controller)
            {
                return Controller.alwaysOnTop;
            }
            return false;
        }
    }

    /// <summary>
    /// Read by the manager to place the overlay and to pick which dialog gets the back key; false
    /// when no controller is attached.
    /// </summary>
    public bool IsModelBox    
    { 
        get 
        { 
            if (Controller)
            {
                return Controller.showOverlay;
            }
            return false;
        } 
    }

    /// <summary>
    /// Adds a CanvasGroup when none is assigned, since the fade tweens write its alpha.
    /// </summary>
    public void OnInit(UIDialogController _controller)
    {
        if (!canvasGroup)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        state = DialogState.None;
        Controller = _controller;
        if (Controller)
        {
            dialogName = Controller.dialogName;
        }
        StartCoroutine(Init());
    }

    public virtual IEnumerator Init()
    {
        if (state != DialogState.None) yield break;        
        yield return 0;
    }

    /// <summary>
    /// No yield comes before the state changes, so StartCoroutine runs this to the end at once and
    /// Showing is seen only from inside Shown. A call while Shown replaces Parameter and reruns
    /// Shown; a call while Showing does nothing.
    /// </summary>
    public IEnumerator OnShow(object ps)
    {
        if (Controller)
        {
            dialogName = Controller.dialogName;
        }
        if (state == DialogState.Showing || state == DialogState.Shown)
        {
            if (state == DialogState.Shown)
            {
                // NOTE: already show, reset all, reset data and data shown
                Parameter = ps;
                Shown();
            }
            yield break;
        } 

        // Setup data
        Parameter = ps;

        // Setup state
        state = DialogState.Showing;            

        // callback
        Shown();
        state = DialogState.Shown;
    }

    /// <summary>
    /// Shown this instance by timming
    /// </summary>
    public virtual void Shown()
    {        
    }

    void CanvasAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    /// <summary>
    /// Called when [hide].
    /// </summary>
    public void OnHide()
    {        
        // StopAllCoroutines stops only coroutines started on this dialog, such as Init.
        state = DialogState.Hiding;
        StopAllCoroutines();
        Hidden();
    }

    /// <summary>
    /// Called when [hidden].
    /// </summary>
    public virtual void Hidden()
    {
    }

    public void OnTweenHideCompleted()
    {        
        state = DialogState.Hidden;
        gameObject.SetActive(false);
        // With the Destroy hide action the object is then destroyed; the manager's dictionaries
        // keep the destroyed reference, which Unity's null checks treat as missing.
        if (Controller && Controller.hideAction == UIDialogController.HideAction.Destroy)
        {
            StopAllCoroutines();
            Destroy(gameObject);
        }
    }

    public void Close()
    {
        UIManager.HideDialog(dialogName);
    }

    public virtual void OnKeyBack()
    {
        Debug.LogWarning("On Key Back");
    }
}
