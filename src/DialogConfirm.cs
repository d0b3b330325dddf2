using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localized text of a DialogConfirmData id; Yes and No run their actions and close.
/// </summary>
public class DialogConfirm : UIDialog
{
    public Text lblMessage;
    public Button btnYes;
    public Button btnNo;

    void Awake()
    {
        btnYes.onClick.AddListener(OnClickYes);
        btnNo.onClick.AddListener(OnClickNo);
    }

    public override void Shown()
    {
        DialogConfirmData data = (DialogConfirmData)Parameter;
        // If localization config is not loaded yet, the text set in the prefab stays.
        if (Singleton<ConfigManager>.instance.ConfigLocalization != null)
        {
            lblMessage.text = Singleton<ConfigManager>.instance.ConfigLocalization.GetTextByID(data.textId);
        }
    }

    public void OnClickYes()
    {
        DialogConfirmData data = (DialogConfirmData)Parameter;
        if (data.onYes != null)
        {
            data.onYes();
        }
        Close();
    }

    public void OnClickNo()
    {
        DialogConfirmData data = (DialogConfirmData)Parameter;
        if (data.onNo != null)
        {
            data.onNo();
        }
        Close();
    }
}
