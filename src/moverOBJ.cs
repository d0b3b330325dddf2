/*
 * Moves the object by mySpeed every frame (per frame, not per second) and switches any Animator on
 * and off with itself.
 */
using UnityEngine;

public class moverOBJ : MonoBehaviour {
public Vector3 mySpeed;

void Update()
{
    transform.position+=mySpeed;
}

void OnEnable()
{
    if(GetComponent<Animator>()!=null)
    {
        GetComponent<Animator>().enabled = true;
    }
}

void OnDisable()
{
    if(GetComponent<Animator>()!=null)
    {
    GetComponent<Animator>().enabled = false;
    }
}




}
