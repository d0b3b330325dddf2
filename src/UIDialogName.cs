/*
 * Dialog identifiers; MessageDialog uses int.MinValue, which keeps it below every other value.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MultiThread;
using Evvezo.Utils;

public enum UIDialogName
{
    MessageDialog = int.MinValue,
    None = 0,

    DialogLoadingSong = 2,
    DialogConfirm = 3,
}
