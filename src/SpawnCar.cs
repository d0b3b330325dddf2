/*
 * Shows the car selected by the "CARNUM" preference (default 0) under parent. spawnNew destroys
 * the current instance and replaces it, so allCar must hold more entries than the stored index.
 */
using UnityEngine;


public class SpawnCar : MonoBehaviour
{
    [Header("Number of Array Is IMP")]
    public GameObject[] allCar;

    public GameObject nowCar;
    public Transform parent;



    public void Start()
    {
        nowCar = Instantiate(allCar[PlayerPrefs.GetInt("CARNUM", 0)], parent);
    }
    public void spawnNew()
    {
        Destroy(nowCar.gameObject);
        nowCar = Instantiate(allCar[PlayerPrefs.GetInt("CARNUM", 0)], parent);


    }
}
