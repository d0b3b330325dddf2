/*
 * In each LateUpdate the object is placed behind target at a fixed horizontal distance. Its yaw
 * and height ease toward the target's with frame-rate-scaled damping, and then it turns to face
 * the target. setFade only activates the faded object.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{

    
    public Transform target;         
    public GameObject faded;         public float distance = 10.0f;  
   
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;


    // Place the script in the Camera-Control group in the component menu
    [AddComponentMenu("Camera-Control/Smooth Follow")]
    public void setFade()
    {
        faded.SetActive(true);
    }

    void LateUpdate()
    {
        // Early out if we don't have a target
        if (!target)
        {
            return;
        }

        // Calculate the current rotation angles
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // With rotationDamping 3 at 60 fps the blend factor is 0.05, so each frame closes 5% of
        // the remaining yaw gap. LerpAngle takes the shorter way around 360 degrees.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        transform.position = target.position;
        // The rotation is yaw only, so this offset is flat and exactly distance long; the next
        // line then replaces y with the eased height.
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
    }
}
