/*
 * Once this piece passes endZ it jumps to newZ; Start hides every allObj entry and shows one at
 * random.
 */
using UnityEngine;

public class ManageTrees : MonoBehaviour
{
public GameObject[] allObj;

public float endZ;
public float newZ;



void Update()
{
if(transform.position.z< endZ)
{
    transform.position = new Vector3(transform.position.x,transform.position.y,newZ);
    Start();
}

}

public void Start()
{

    foreach (var item in allObj)
    {
        item.SetActive(false);
    }

    allObj[Random.Range(0,allObj.Length)].SetActive(true);

}

}
