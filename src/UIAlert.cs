/*
 * Drives two kinds of on-screen notices: a scrolling ticker that plays queued system messages one
 * after another, and short floating alerts that rise and fade. Each frame, Update moves the front
 * queued message left and removes it once it has left the panel, while AddSystemMessage feeds the
 * queue. ShowAlertMessage reuses an inactive pooled AlertItem or creates a new one, then starts
 * iTween move and fade tweens on it. The queue is created in Start, so AddSystemMessage must not
 * run before Start.
 */
using Evvezo.Utils;
using iTweens;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIAlert : MonoBehaviour
{
    #region Inspector Variables
    public RectTransform horizontalRectPanel;
    public Transform popupNoticeGroup;
    public Text lblMessageHorizontal;
    public GameObject prefabAlert;
    public float systemMoveSpeed;
    public float alertHeight = 80;
    public float alertTimeShow = 1f;
    public Color alertErrorCol;
    public Color alertNormalCol;
    #endregion

    #region Private Variables
    private Vector3 verticalRectPanelHiddenPos;
    /// <summary>
    /// Pool of every AlertItem created so far; items are never removed here, and ShowAlertMessage
    /// reuses the inactive ones.
    /// </summary>
    List<AlertItem> listAlert = new List<AlertItem>();
    #endregion

    #region Public Properties
    public Queue<string> SystemMessages { get; private set; }
    #endregion

    #region Public Getter
    /// <summary>
    /// Half the gap between the reference width and the panel width; for example, a reference of
    /// 1280 and a panel of 1000 give 140.
    /// </summary>
    public float WidthOffset
    {
        get
        {
            return Mathf.Abs(UIManager.ReferenceResolution.x - horizontalRectPanel.GetWidth()) * 0.5f;
        }
    }

    /// <summary>
    /// X the label must pass before its message counts as finished: with reference 1280, offset 140
    /// and label width 400 it is -(1280 + 280 + 400) = -1960.
    /// </summary>
    public float EndOfLinePosition
    {
        get
        {
            return -(UIManager.ReferenceResolution.x + WidthOffset * 2 + lblMessageHorizontal.rectTransform.GetWidth());
        }
    }
    #endregion

    #region Unity's Event Functions
    void Start()
    {
        // Init queue to store messages
        SystemMessages = new Queue<string>();

        // Hide the horizontal panel at start to prevent it's appearance when initializing
        horizontalRectPanel.gameObject.SetActive(false);
    }

    void Update()
    {
        ShowingSystemMessage();
    }
    #endregion

    #region System Message Function
    /// <summary>
    /// The panel is active only while messages are queued. The front message is peeked, not
    /// removed, so it stays on screen until it scrolls past EndOfLinePosition.
    /// </summary>
    private void ShowingSystemMessage()
    {
        if (SystemMessages != null)
        {
            var isDisplayingMessage = SystemMessages.Count > 0;
            horizontalRectPanel.gameObject.SetActive(isDisplayingMessage);

            if (lblMessageHorizontal == null || isDisplayingMessage == false)
            {
                return;
            }

            lblMessageHorizontal.text = SystemMessages.Peek();

            var message = lblMessageHorizontal.rectTransform;
            // Frame-rate independent scroll, with systemMoveSpeed in local units per second.
            message.localPosition += Vector3.left * systemMoveSpeed * Time.deltaTime;

            if (lblMessageHorizontal.rectTransform.localPosition.x < EndOfLinePosition)
            {
                // Dequeue and reset together so the next message starts from the start position on
                // the following frame.
                SystemMessages.Dequeue();
                SetStartPosition();
            }
        }        
    }

    private void SetStartPosition()
    {
        lblMessageHorizontal.rectTransform.SetPositionOfPivot(Vector2.zero);
    }

    public void AddSystemMessage(string msg)
    {
        // The label is reset only when nothing is queued, so adding a message never makes the one
        // currently scrolling jump.
        if (SystemMessages.Count == 0)
        {
            SetStartPosition();
        }
        SystemMessages.Enqueue(msg);
    }
    #endregion

    #region Alert Message Function

    public void ShowAlertMessage(string msg, AlertType type)
    {
        int count = listAlert.Count;
        AlertItem alertItem = null;
        if (count > 0)
        {
            // The loop doesn't break, so when several items are inactive the last one in the list
            // is taken.
            foreach (AlertItem item in listAlert)
            {
                if (!item.gameObject.activeSelf)
                {
                    alertItem = item;
                }
            }
        }

        if (alertItem == null)
        {
            alertItem = GameUtils.CreateUIItem<AlertItem>(prefabAlert, popupNoticeGroup);
            listAlert.Add(alertItem);
        }
        alertItem.transform.localPosition = Vector3.zero;
        alertItem.label.text = msg;
        alertItem.gameObject.SetActive(true);

        if(type == AlertType.Error)
        {
            alertItem.label.color = alertErrorCol;
        }
        else
        {
            alertItem.label.color = alertNormalCol;
        }


        // Stopping first keeps tweens left on a reused item from running against the new ones.
        iTween.Stop(alertItem.gameObject);
        // Rises to local (0, 150, 0) over alertTimeShow seconds, then sends OnTweenFinish to the
        // item's object.
        iTween.MoveTo(alertItem.gameObject, iTween.Hash(
            "position", new Vector3(0, 150, 0),
            "islocal", true,
            "time", alertTimeShow,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "OnTweenFinish"
            ));

        // The fade covers the last second of the rise: with alertTimeShow 3 it starts after 2
        // seconds. OnUpdateAlpha receives each value from 1 down to 0.
        iTween.ValueTo(alertItem.gameObject, iTween.Hash(
            "from", 1, "to", 0, "delay", alertTimeShow - 1f, "time", 1f, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "OnUpdateAlpha"
        ));
    }
    #endregion
}
