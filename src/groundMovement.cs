using UnityEngine;

public class groundMovement : MonoBehaviour
{
    public Rigidbody rb;
    public float speed = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        rb.freezeRotation = true;
        // Moves toward -z at speed units per second, whatever the frame rate.
        transform.Translate(-Vector3.forward * speed * Time.deltaTime);
    }
}
