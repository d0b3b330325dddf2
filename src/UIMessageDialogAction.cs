/*
 * Dialog button actions with fixed values; Cancel is zero and therefore the default.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MultiThread;

public enum UIMessageDialogAction
{
    Cancel = 0,
    Ok = 1,
    Yes = 2,
    No = 3,
}
