using Evvezo.Utils;
using UnityEngine;

public class MappingUICamera : MonoBehaviour
{
    public Canvas canvas;
    /// <summary>
    /// Reassigned on every enable, so the canvas picks up UIManager's current UI camera.
    /// </summary>
    void OnEnable()
    {
        canvas.worldCamera = SingletonMono<UIManager>.Instance.UiCamera;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
