/*
 * Owns the dialogs under rectView. At Start it registers the child UIDialogControllers by name; it
 * loads dialog prefabs from Resources on first use and caches the instances. It keeps one shared
 * modal overlay placed just below the topmost modal dialog. ShowDialog and HideDialog go through
 * each controller, then adjust the overlay's visibility and sibling index. Layering comes from
 * scanning rectView's active children, with always-on-top dialogs handled apart from the rest, and
 * the Escape key either sends OnKeyBack to the topmost shown modal dialog or asks for quit
 * confirmation.
 */
using System;
using System.Collections.Generic;
using iTweens;
using UnityEngine;

public class UIDialogManager : MonoBehaviour
{
    /// <summary>
    /// Resources path prefix; a dialog's prefab is loaded from this prefix plus the enum name.
    /// </summary>
    public const string DIALOG_PREFAB_LOCATION = "Prefabs/Dialogs/";

    /// <summary>
    /// Holds the instances made by CreateDefault, keyed by name; the dictionary is created on first
    /// access.
    /// </summary>
    private Dictionary<UIDialogName, UIDialog> _cacheDialogPrefabs;

    public Dictionary<UIDialogName, UIDialog> CacheDialogPrefabs
    {
        get
        {
            if (_cacheDialogPrefabs == null)
            {
                _cacheDialogPrefabs = new Dictionary<UIDialogName, UIDialog>();
            }
            return _cacheDialogPrefabs;
        }
    }

    /// <summary>
    /// Controllers registered by InitDialogController, one per dialog name.
    /// </summary>
    private Dictionary<UIDialogName, UIDialogController> _indicesDialogControllers;

    public Dictionary<UIDialogName, UIDialogController> IndicesDialogControllers
    {
        get
        {
            if (_indicesDialogControllers == null)
            {
                _indicesDialogControllers = new Dictionary<UIDialogName, UIDialogController>();
            }
            return _indicesDialogControllers;
        }
    }   

    /// <summary>
    /// Current dialog instance for each name, written through UIDialogController.Dialog.
    /// </summary>
    private Dictionary<UIDialogName, UIDialog> _dialogState;

    public Dictionary<UIDialogName, UIDialog> DialogState
    {
        get
        {
            if (_dialogState == null)
            {
                _dialogState = new Dictionary<UIDialogName, UIDialog>();
            }
            return _dialogState;
        }
    }

    /// <summary>
    /// Highest sibling index among active always-on-top dialogs, or 0 when there are none.
    /// </summary>
    public int AlwaysOnTopDialogFrontDepth
    {
        get
        {
            int d = 0;
            foreach (Transform child in rectView)
            {
                if (!child.gameObject.activeSelf) continue;
                UIDialog dialog = child.GetComponent<UIDialog>();
                if (!dialog || !dialog.AlwaysOnTop || d > dialog.Depth)
                    continue;
                d = dialog.Depth;
            }
            return d;
        }
    }

    /// <summary>
    /// Lowest sibling index among active always-on-top dialogs, starting from the front value; such
    /// dialogs at 6 and 7 give 6, and none gives 0.
    /// </summary>
    public int AlwaysOnTopDialogBackDepth
    {
        get
        {
            int d = AlwaysOnTopDialogFrontDepth;
            foreach (Transform child in rectView)
            {
                if (!child.gameObject.activeSelf) continue;
                UIDialog dialog = child.GetComponent<UIDialog>();
                if (!dialog || !dialog.AlwaysOnTop || d < dialog.Depth)
                    continue;
                d = dialog.Depth;
            }
            return d;
        }
    }

    /// <summary>
    /// Highest sibling index among active children that aren't always-on-top dialogs. Children
    /// without a UIDialog count too, and the foreach cast needs every child to be a RectTransform.
    /// </summary>
    public int ActiveFrontDepth
    {
        get
        {
            int d = 0;
            foreach (RectTransform child in rectView)
            {
                if (!child.gameObject.activeSelf) continue;
                UIDialog dialog = child.GetComponent<UIDialog>();
                if (dialog && dialog.AlwaysOnTop) continue;
                if (d > child.GetSiblingIndex()) continue;
                d = child.GetSiblingIndex();
            }
            return d;
        }
    }

    public RectTransform rectView;

    public RectTransform modelOverlay;

    /// <summary>
    /// Visibility is the overlay GameObject's active flag; false when no overlay is assigned.
    /// </summary>
    public bool IsModelOverlayVisible
    {
        get
        {
            if (modelOverlay)
            {
                return modelOverlay.gameObject.activeSelf;
            }
            return false;
        }

        private set
        {
            if (modelOverlay)
            {
                modelOverlay.gameObject.SetActive(value);
            }
        }
    }

    public int ModelOverlayDepth
    {
        get
        {
            if (modelOverlay)
            {
                return modelOverlay.GetSiblingIndex();
            }
            return 0;
        }

        // Negative values are clamped to 0 before the sibling index is set.
        private set
        {
            if (modelOverlay)
            {
                if (value > 0)
                {
                    modelOverlay.SetSiblingIndex(value);
                }
                else
                {
                    modelOverlay.SetSiblingIndex(0);
                }
            }
        }
    }

    public iTweenEvent tweenShow;

    public iTweenEvent tweenHide;

    public iTweenEvent tweenShake;

    public float TweenShowDelay
    {
        get
        {
            if (tweenShow)
            {
                return tweenShow.delay;
            }
            return 0f;
        }
    }

    public float TweenHideDelay
    {
        get
        {
            if (tweenHide)
            {
                return tweenHide.delay;
            }
            return 0f;
        }
    }

    /// <summary>
    /// Reads the show tween's time entry, which must be a boxed float to unbox; 0 when the entry is
    /// missing.
    /// </summary>
    public float TweenShowTime
    {
        get
        {
            if (tweenShow && tweenShow.Values.ContainsKey("time"))
            {
                return (float)tweenShow.Values["time"];
            }
            return 0f;
        }
    }

    public float TweenHideTime
    {
        get
        {
            if (tweenHide && tweenHide.Values.ContainsKey("time"))
            {
                return (float)tweenHide.Values["time"];
            }
            return 0f;
        }
    }

    private void Start()
    {
        IsModelOverlayVisible = false;

        InitDialogController();

        // Tweens not assigned in the Inspector are looked up on this object by the tweenName
        // values ShowEffect and HideEffect, and the first match wins.
        if (!tweenShow || !tweenHide)
        {
            var iTweenEvents = GetComponents<iTweenEvent>();
            foreach (iTweenEvent ie in iTweenEvents)
            {
                if (tweenShow && tweenHide)
                {
                    break;
                }
                if (ie.tweenName == "ShowEffect" && !tweenShow)
                {
                    tweenShow = ie;
                }
                else if (ie.tweenName == "HideEffect" && !tweenHide)
                {
                    tweenHide = ie;
                }
            }
        }
    }

    private void InitDialogController()
    {
        // GetComponentsInChildren without arguments skips inactive objects, so controllers on
        // inactive children aren't registered. Add throws if two controllers share a dialog name.
        UIDialogController[] dialogControllers = transform.GetComponentsInChildren<UIDialogController>();
        foreach (UIDialogController dc in dialogControllers)
        {
            dc.Init(this, dc.dialogName);
            IndicesDialogControllers.Add(dc.dialogName, dc);
        }
    }   

    public void ShowMessageDialog(UIMessageDialogParameter ps)
    {
        ShowDialog(UIDialogName.MessageDialog, ps);
    }

    /// <summary>
    /// The overlay is turned on for dialogs whose controller has showOverlay, then placed one index
    /// below the dialog; a dialog at 5 puts it at 4.
    /// </summary>
    public void ShowDialog(UIDialogName dlgName, object ps = null)
    {
        Debug.Log("ShowDialog:" + dlgName);
        if (IndicesDialogControllers.ContainsKey(dlgName) && IndicesDialogControllers[dlgName])
        {
            UIDialogController controller = IndicesDialogControllers[dlgName];
            if (controller.DoShow(dlgName, ps))
            {
                if (!IsModelOverlayVisible && controller.showOverlay)
                {
                    IsModelOverlayVisible = true;
                }
                if (IsModelOverlayVisible && controller.showOverlay)
                {
                    ModelOverlayDepth = controller.Dialog.Depth - 1;
                }
            }
        }
        else
        {
            Debug.LogWarning(string.Format("Can't show dialog {0}", dlgName));
        }
    }

    public void HideMessageDialog()
    {
        HideDialog(UIDialogName.MessageDialog);
    }

    public void HideDialog(UIDialogName dlgName, bool noAnim = false)
    {
        UIDialogController c = null;
        if (IndicesDialogControllers.ContainsKey(dlgName) && IndicesDialogControllers[dlgName])
        {
            c = IndicesDialogControllers[dlgName];
            c.DoHide(noAnim);
            
            // Scans from the topmost child down for other shown modal dialogs, skipping the dialog
            // being hidden.
            bool hasOther = false;
            int topDepth = 0;
            for (int i = rectView.childCount - 1; i >= 0; i--)
            {
                Transform child = rectView.GetChild(i);
                if (c.Dialog && c.Dialog.transform == child)
                {
                    continue;
                }
                if (!child.gameObject.activeSelf) continue;
                UIDialog d = child.GetComponent(typeof(UIDialog)) as UIDialog;
                if (d && d.IsModelBox && d.state == global::DialogState.Shown)
                {
                    hasOther = true;
                    // Only the first match, the topmost, changes topDepth, setting it to that
                    // depth minus one; lower matches can't exceed it. Modal dialogs at 3 and 1
                    // give an overlay index of 2.
                    if (topDepth < d.Depth)
                    {
                        topDepth = d.Depth - 1;
                    }
                    Debug.LogWarning("Still have other dialog " + d.dialogName + "-" + d.Depth);
                }
            }
            // With no other modal dialog the overlay goes to index 0 and is hidden.
            ModelOverlayDepth = topDepth;
            IsModelOverlayVisible = hasOther;
        }
    }

    /// <summary>
    /// Hides every registered controller's dialog without animation, then resets and hides the
    /// overlay.
    /// </summary>
    public void HideAllDialog()
    {
        foreach (var kvp in IndicesDialogControllers)
        {
            if (kvp.Value)
            {
                kvp.Value.DoHide(true);
            }
        }
        ModelOverlayDepth = 0;
        IsModelOverlayVisible = false;
    }

    public void DestroyAllDialog()
    {
        foreach (var kvp in IndicesDialogControllers)
        {
            if (kvp.Value)
            {
                kvp.Value.DoDestroy();
            }
        }
        // DoDestroy leaves the DialogState and cache entries, so later shows recreate the
        // instances from Resources.
        ModelOverlayDepth = 0;
        IsModelOverlayVisible = false;
    }

    /// <summary>
    /// Returns the cached instance only when it is Shown; otherwise it returns null, logging both
    /// errors when the dialog exists but isn't shown.
    /// </summary>
    public UIDialog GetOpenDialog(UIDialogName dialogName)
    {
        if (CacheDialogPrefabs.ContainsKey(dialogName) && CacheDialogPrefabs[dialogName] != null)
        {
            UIDialog d = CacheDialogPrefabs[dialogName];
            if (d.state == global::DialogState.Shown)
            {
                return d;
            }
            else
            {
                Debug.LogError("Dialog not open " + d.state);
            }
        }
        Debug.LogError("Cannot find dialog");
        return null;
    }

    /// <summary>
    /// A cache hit returns the existing instance; otherwise a new instance is created and stored.
    /// CreateDefault throws rather than returning null on failure.
    /// </summary>
    public UIDialog GetDialogFromCacheOrCreateDefault(UIDialogName dialogName)
    {
        if (CacheDialogPrefabs.ContainsKey(dialogName) && CacheDialogPrefabs[dialogName] != null)
        {
            Debug.Log("Load dialog from cache " + dialogName);
            return CacheDialogPrefabs[dialogName];
        }
        UIDialog d = CreateDefault(dialogName);
        if (d)
        {
            var dcache = CacheDialogPrefabs;
            if (dcache.ContainsKey(dialogName))
            {
                dcache[dialogName] = d;
            }
            else
            {
                dcache.Add(dialogName, d);
            }
        }
        Debug.Log("create new dialog " + dialogName);
        return d;
    }

    public UIDialog CreateDefault(UIDialogName dialogName)
    {
        GameObject go = Resources.Load<GameObject>(DIALOG_PREFAB_LOCATION + dialogName.ToString());
        if (!go)
        {
            Debug.LogError("cannot load resource " + dialogName);
            throw new Exception(DIALOG_PREFAB_LOCATION + dialogName.ToString() + " not found!");
        }
        // The prefab is copied, and the copy is parented to rectView with worldPositionStays
        // false, so its local layout values are kept.
        go = Instantiate<GameObject>(go);
        UIDialog dialog = go.GetComponent<UIDialog>();
        if (dialog == null)
        {
            // When the copy lacks a UIDialog it is destroyed before the exception is thrown.
            Destroy(go);
            Debug.LogError("cannot instance " + dialogName);
            throw new Exception(DIALOG_PREFAB_LOCATION + dialogName.ToString() + " doesn't have component UIDialog!");
        }
        dialog.transform.SetParent(rectView, false);
        return dialog;
    }

    #region Hardware InputManager

    private void Update()
    {
        // When Escape is released, the topmost active, shown modal dialog handles the back key;
        // the quit confirmation appears only when no such dialog exists.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            bool hasModelBox = false;
            for (int i = rectView.childCount - 1; i >= 0; i--)
            {
                Transform child = rectView.GetChild(i);
                if (!child.gameObject.activeSelf) continue;
                UIDialog d = child.GetComponent(typeof(UIDialog)) as UIDialog;
                if (d && d.IsModelBox && d.state == global::DialogState.Shown)
                {
                    hasModelBox = true;
                    d.OnKeyBack();
                    break;
                }
            }

            if (!hasModelBox)
            {
                // The confirmation goes through UIManager, and its callback quits the application.
                UIManager.ShowDialog(UIDialogName.DialogConfirm, new DialogConfirmData(2201, () =>
                {
                    Application.Quit();
                }, null));
            }
        }
    }

    /// <summary>
    /// Same scan as the Escape handler, and it also calls OnKeyBack on the dialog it finds, so
    /// calling it has that effect.
    /// </summary>
    public bool IsHaveDialogShow()
    {
        bool hasModelBox = false;
        for (int i = rectView.childCount - 1; i >= 0; i--)
        {
            Transform child = rectView.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            UIDialog d = child.GetComponent(typeof(UIDialog)) as UIDialog;
            if (d && d.IsModelBox && d.state == global::DialogState.Shown)
            {
                hasModelBox = true;
                d.OnKeyBack();
                break;
            }
        }
        return hasModelBox;
    }

    #endregion

    /// <summary>
    /// Sets overlay visibility directly without changing its sibling index.
    /// </summary>
    public void ModelOverlayStatus(bool isShow)
    {
        IsModelOverlayVisible = isShow;
    }
}
