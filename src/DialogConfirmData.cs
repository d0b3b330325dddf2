/*
 * Parameter of DialogConfirm: a localization text id and Yes/No actions, each of which may be
 * null.
 */
using System;

public class DialogConfirmData
{
    public int textId;
    public Action onYes;
    public Action onNo;

    public DialogConfirmData(int textId, Action onYes, Action onNo)
    {
        this.textId = textId;
        this.onYes = onYes;
        this.onNo = onNo;
    }
}
