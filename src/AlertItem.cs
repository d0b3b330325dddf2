using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One alert line of UIAlert; its tweens call OnUpdateAlpha and OnTweenFinish by name.
/// </summary>
public class AlertItem : MonoBehaviour
{
    public Text label;

    public void OnUpdateAlpha(float value)
    {
        Color c = label.color;
        c.a = value;
        label.color = c;
    }

    public void OnTweenFinish()
    {
        gameObject.SetActive(false);
    }
}
