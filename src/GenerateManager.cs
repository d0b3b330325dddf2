/*
 * Each frame, once z rounded to two decimals is at or below endZ, the object is moved back to
 * newZ.
 */
using UnityEngine;

public class GenerateManager : MonoBehaviour
{
    public float endZ;
    public float newZ;

    // Update is called once per frame
    void Update()
    {
        if(System.Math.Round(transform.position.z,2) <= endZ)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, newZ);
        }
    }
}
