/*
 * Button layouts for a message dialog; None is zero and therefore the default.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MultiThread;

public enum UIMessageDialogActionStyle
{
    None,
    Ok,
    Ok_Cancel,
    Yes_No,
}
