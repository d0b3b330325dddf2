using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a UIMessageDialogParameter: title, message and the buttons of its style. A press hands
/// its action to the callback and closes the dialog when the callback returns true.
/// </summary>
public class MessageDialog : UIDialog
{
    public Text lblTitle;
    public Text lblMessage;
    public Button btnOk;
    public Button btnCancel;
    public Button btnYes;
    public Button btnNo;

    void Awake()
    {
        btnOk.onClick.AddListener(() => OnAction(UIMessageDialogAction.Ok));
        btnCancel.onClick.AddListener(() => OnAction(UIMessageDialogAction.Cancel));
        btnYes.onClick.AddListener(() => OnAction(UIMessageDialogAction.Yes));
        btnNo.onClick.AddListener(() => OnAction(UIMessageDialogAction.No));
    }

    public override void Shown()
    {
        UIMessageDialogParameter ps = (UIMessageDialogParameter)Parameter;
        lblTitle.text = ps.title;
        lblMessage.text = ps.message;
        btnOk.gameObject.SetActive(ps.style == UIMessageDialogActionStyle.Ok || ps.style == UIMessageDialogActionStyle.Ok_Cancel);
        btnCancel.gameObject.SetActive(ps.style == UIMessageDialogActionStyle.Ok_Cancel);
        btnYes.gameObject.SetActive(ps.style == UIMessageDialogActionStyle.Yes_No);
        btnNo.gameObject.SetActive(ps.style == UIMessageDialogActionStyle.Yes_No);
    }

    void OnAction(UIMessageDialogAction action)
    {
        UIMessageDialogParameter ps = (UIMessageDialogParameter)Parameter;
        if (ps.callback(action))
        {
            Close();
        }
    }
}
