using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    public int[] lvlLengths;
    public GameObject road;
    public Transform carsParent;
    public float roadDistance = 2.12816f;
    public GameObject[] carChunks;
    public GameObject tunnel;
    public float startZPoint = -2.059999f;
    public Logic logic;
    public Transform hole;
    bool  waitingForFinish;
    // Start is called before the first frame update
    void Start()
    {
        waitingForFinish = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once, when progress passes 90%. It finishes the level, stops car spawning and adds 4
        // to the speed of every existing car.
        if (waitingForFinish)
            if (logic.progressBar.normalizedValue > 0.9f){
                waitingForFinish = false;
                logic.finished = true;
                logic.FinishLevel();
                CancelInvoke("GenerateCars");
                Cars[] cars = carsParent.GetComponentsInChildren<Cars>();
                foreach (Cars item in cars)
                {
                    
                    item.speed += 4;
                }
            }
    }
}
