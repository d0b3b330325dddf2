using UnityEngine;

public class lightScriptLong : MonoBehaviour {


    bool Impact;
    public float Sqr;

    // Use this for initialization
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 5;
        // Intensity squared with its sign kept: 5 gives 25.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
    }

    // Update is called once per frame
    void Update()
    {
        //when was impact with fireball update light intensity
        if (Impact)
        {
            // Drop per second is 25 × 0.00005 × 60 × 60, about 0.075 a frame at 60 fps, so the
            // light lasts roughly 1.1 s at any frame rate.
            gameObject.GetComponent<Light>().intensity -= (Time.deltaTime * 60 * 60) * Sqr * 0.00005f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
