using UnityEngine;


public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    // How long the object should shake for.
    public float shakeDuration;
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform =(Transform) GetComponent(typeof(Transform));
        }
    }

    void OnEnable()
    {
        // The rest position is taken on each enable, so set shakeDuration and then enable to shake
        // from wherever the camera sits.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            // Offsets are taken from the stored rest position, so moving the camera during a shake
            // has no effect.
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
            // Snaps back to rest, then stops updating until it is enabled again.
            enabled = false;
        }
    }
}
