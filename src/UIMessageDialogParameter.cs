using System;

public class UIMessageDialogParameter
{
    public string title;
    public string message;
    public UIMessageDialogActionStyle style;
    /// <summary>
    /// Gets the pressed button; returning true closes the dialog.
    /// </summary>
    public Func<UIMessageDialogAction, bool> callback;

    public UIMessageDialogParameter(string title, string message, UIMessageDialogActionStyle style, Func<UIMessageDialogAction, bool> callback)
    {
        this.title = title;
        this.message = message;
        this.style = style;
        this.callback = callback;
    }
}
