/*
 * Turns every object in allLight on shortly after this component is enabled, and turns them off
 * again when it is disabled.
 */
using UnityEngine;

public class lightManager : MonoBehaviour
{
    [Header("All Light/Fake Light/Glow / ....")]
    public GameObject[] allLight;


    private bool fakeTimebool;
    private float timeFakeFloat;


    public void OnDisable()
    {
        fakeTimebool = false;
        // The counter is reset here so each enable restarts the full delay.
        timeFakeFloat = 0;
        foreach (GameObject item in allLight)
        {
            item.SetActive(false);
        }
    }

    void setLight()
    {
        foreach (GameObject item in allLight)
        {
            item.SetActive(true);
        }
    }

    public void OnEnable()
    {
        fakeTimebool = true;
    }


    private void Update()
    {
        if (fakeTimebool)
        {
            // Adds 0.1 per frame, not per second, so the lights appear after about 40 frames,
            // roughly 0.7 seconds at 60 fps.
            timeFakeFloat += 0.1f;
            if (timeFakeFloat > 4f)
            {
                setLight();
                fakeTimebool = false;
            }
        }
    }

}
