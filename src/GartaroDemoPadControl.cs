using UnityEngine;
using UnityEngine.UI;
using Evvezo.Utils;

/// <summary>
/// Gives visual feedback for one pad. Press and release toggle a light object, and perfect or miss
/// fire the "Press" or "Wrong" animator triggers.
/// </summary>
public class GartaroDemoPadControl : MonoBehaviour
{
    [SerializeField] GameObject lightObject;
    [SerializeField] Animator animator;

    public void OnPress()
    {
        lightObject.SetActive(true);
    }

    public void OnRelease()
    {
        lightObject.SetActive(false);
    }

    public void OnPerfect()
    {
        animator.SetTrigger("Press");
    }

    public void OnMiss()
    {
        animator.SetTrigger("Wrong");
    }
}
