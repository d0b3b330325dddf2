using UnityEngine;

public class lightScript : MonoBehaviour {
    bool Impact;
    public float Sqr;

    // Use this for initialization
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7;
        // Intensity squared with its sign kept: 7 gives 49.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
    }

    // Update is called once per frame
    void Update () {
        //when was impact with fireball update light intensity
        if (Impact)
        {
            // Drop per second is 49 × 0.0001 × 60 × 60, about 0.29 a frame at 60 fps, so the light
            // lasts roughly 0.4 s at any frame rate.
            gameObject.GetComponent<Light>().intensity -= (Time.deltaTime * 60 * 60) * Sqr * 0.0001f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
