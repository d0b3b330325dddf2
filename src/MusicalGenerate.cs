/*
 * Schedules a song's traffic from beat timestamps. LoadKeys reads one time per line of the active
 * song's text file into keys and marks long gaps as freeTimes. StartGenerate then invokes a car
 * spawn at each key and, by heavy_percent chance, a heavy vehicle at each free time, each moved
 * earlier by gap. Cars and heavy vehicles come from pools of 20 and 10 built in Start, and each
 * spawn reuses the first inactive one. Motorbikes run on a separate MSpawn chain that reschedules
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.RemoteConfig;
using UnityEngine;
public class MusicalGenerate : MonoBehaviour
{
    public AudioSource syncSource;
    public List<float> keys = new List<float>();
    public GameObject audioSource;
    public GameObject[] cars;
    private int index;

    public List<TextAsset> txtFiles;
    private List<string> txtLines;

    public float gap;
    public Transform hole;

    public Transform carsParent;
    public static int currentTrack;
    public GameObject[] stars;
    public SongSelectMenu songSelect;

    public MotorManager myMotorManager;

    private int forRandomX;
    private List<float> freeTimes;

    public GameObject[] heavyCars;
    public autoSpawnMotor autoM1;
    public autoSpawnMotor autoM2;
    public autoSpawnMotor autoM3;

    public GameObject[] allCars;
    public GameObject[] allHeavy;

    private int randTemp;

    private int myR;
    private int enemyNum;
    private int[] enemyLine;
    private bool correctEnemyLines;

    /// <summary>
    /// It is read in Start before the pools are built, so it scales every pooled car, while heavy
    /// vehicles keep their prefab scale.
    /// </summary>
    private float enemy_cars_scale_factor = 1;

    private void Start()
    {
        enemy_cars_scale_factor = float.Parse(FirebaseRemoteConfig.GetValue("enemy_cars_scale_factor").StringValue);

        generateCars();
        generateHeavy();
        freeTimes = new List<float>();
        currentTrack = 0;
        index = 0;
        txtLines = new List<string>();
    }
    public void NextTrack()
    {
        // Each call lights the next of three stars; once all are on, stars[2] is just set again.
        if (!stars[0].activeSelf)
        {
            stars[0].SetActive(true);
        }
        else if (!stars[1].activeSelf)
        {
            stars[1].SetActive(true);
        }
        else
        {
            stars[2].SetActive(true);
        }

        // currentTrack stops at the last AudioSource. With three layers, the first two calls
        // unmute layers 1 and 2, and later calls only affect stars.
        if (currentTrack == audioSource.GetComponents<AudioSource>().Length - 1)
        {
            return;
        }
        currentTrack++;
        audioSource.GetComponents<AudioSource>()[currentTrack].mute = false;
    }

    private void Update()
    {
    }

    public void StartGenerate()
    {
        enemyNum = 0;
        // The list holds one lane per key: 0 left, 1 mid, 2 right, -1 no car. For example,
        // "0,2,-1,1" over four keys gives left, right, nothing, mid. With fewer entries than keys,
        // SpawnCar picks random lanes instead.
        string[] enemyLineStrings = songSelect.enemy_line_order.Split(',');
        enemyLine = new int[enemyLineStrings.Length];
        for (int i = 0; i < enemyLineStrings.Length; i++)
        {
            enemyLine[i] = int.Parse(enemyLineStrings[i]);
        }
        if (enemyLine.Length < keys.Count)
        {
            print("Invalid enemyLineOrder , fewer number!");
            correctEnemyLines = false;
        }
        else
        {
            correctEnemyLines = true;
        }

        for (int i = 0; i < keys.Count; i++)
        {
            Invoke("SpawnCar", keys[i] - gap);
        }
        float percent = (songSelect.heavy_percent / 100f);

        for (int i = 0; i < freeTimes.Count; i++)
        {
            // Float Random.Range includes both ends, so heavy_percent 30 spawns when the roll is
            // at most 0.3.
            float randForHeavy = Random.Range(0, 1f);

            if (randForHeavy <= percent)
            {
                Invoke("SpawnHeavy", freeTimes[i] - gap);
            }
        }
    }

    public void generateHeavy()
    {
        allHeavy = new GameObject[10];
        int prefabIndex = 0;
        for (int i = 0; i < 10; i++)
        {
            // Pool members are created far off at (100,100,100), cycling through the prefabs: with
            // 3 prefabs the slots use 0,1,2,0,1,2 and so on.
            allHeavy[i] = GameObject.Instantiate(heavyCars[prefabIndex], new Vector3(100, 100, 100), heavyCars[prefabIndex].transform.rotation, carsParent);
            prefabIndex += 1;
            if (prefabIndex >= heavyCars.Length)
            {
                prefabIndex = 0;
            }
        }
    }
    public void SpawnHeavy()
    {
        float x = 0;
        CarLine carLine = CarLine.Mid;
        switch (Random.Range(0, 3))
        {
            case 0:
                {
                    x = -0.326f;
                    carLine = CarLine.Left;
                    break;
                }
            case 1:
                {
                    x = 0;
                    carLine = CarLine.Mid;
                    break;
                }
            case 2:
                {
                    x = 0.326f;
                    carLine = CarLine.Right;


                    break;
                }


        }
        // The first inactive vehicle is placed 3 units past the hole on z and activated. If all
        // ten are active, this spawn is dropped.
        for (int i = 0; i < 10; i++)
        {
            if (allHeavy[i].activeSelf == false)
            {
                allHeavy[i].GetComponent<Cars>().carLine = carLine;
                allHeavy[i].transform.position = new Vector3(x, 0.5f, hole.position.z + 3);
                allHeavy[i].SetActive(true);
                break;
            }
        }


    }

    public void MSpawn()
    {

        // The first spawner whose letMe is false is used, passing 2, 0 or 1 to startSpawn in that
        // order. While all are busy, the check retries every 0.1 s.
        if (!autoM1.letMe)
        {
            SpawnCarWithMotor(2);
        }
        else if (!autoM2.letMe)
        {
            SpawnCarWithMotor(0);

        }
        else if (!autoM3.letMe)
        {
            SpawnCarWithMotor(1);
        }
        else
        {
            Invoke("MSpawn", 0.1f);
        }

    }
    public void SpawnCarWithMotor(int num)
    {

        myMotorManager.startSpawn(num);

        // Cancelling first keeps at most one pending MSpawn.
        CancelInvoke("MSpawn");
        Invoke("MSpawn", Random.Range(songSelect.motor_min_time, songSelect.motor_max_time));
    }
    public void generateCars()
    {

        allCars = new GameObject[20];
        int prefabIndex = 0;
        for (int i = 0; i < 20; i++)
        {
            allCars[i] = GameObject.Instantiate(cars[prefabIndex], new Vector3(100, 100, 100), cars[prefabIndex].transform.rotation, carsParent);
            allCars[i].transform.localScale = allCars[i].transform.localScale * enemy_cars_scale_factor;
            prefabIndex += 1;
            if (prefabIndex >= cars.Length)
            {
                prefabIndex = 0;

            }
        }
    }

    public void SpawnCar()
    {
        float x = 0;
        CarLine carLine = CarLine.Mid;
        int randomNum = 0;
        if (correctEnemyLines)
        {
            randomNum = enemyLine[enemyNum];
        }
        else
        {
            randomNum = Random.Range(0, 3);
        }
        switch (randomNum)
        {
            case 0:
                {
                    x = -0.326f;
                    carLine = CarLine.Left;
                    break;
                }
            case 1:
                {
                    x = 0;
                    carLine = CarLine.Mid;
                    break;
                }
            case 2:
                {
                    x = 0.326f;
                    carLine = CarLine.Right;


                    break;
                }
            case -1:
                {
                    // A -1 entry still consumes its key, so later keys stay paired with their own
                    // entries.
                    enemyNum++;
                    return;

                }


        }

        for (int i = 0; i < 20; i++)
        {



            if (allCars[i].activeSelf == false)
            {
                allCars[i].GetComponent<Cars>().carLine = carLine;
                allCars[i].transform.position = new Vector3(x, 0.5f, hole.position.z + 3);
                allCars[i].SetActive(true);
                break;
            }
        }
        // This advances even when no pooled car was free, keeping entries aligned with keys.
        enemyNum++;
    }

    private void SetKeys(string songName)
    {
        // Each Space press stores syncSource's current time under songName plus the count, and the
        // running count under songName plus "index", numbering from 1.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            index++;
            PlayerPrefs.SetFloat(songName + index, syncSource.time);
            PlayerPrefs.SetInt(songName + "index", index);
            print(songName + index + ":  " + syncSource.time);
        }

    }
    public void LoadKeys()
    {
        keys = new List<float>();
        freeTimes = new List<float>();

        txtLines = TextAssetToList(songSelect.songs[songSelect.order[PlayerPrefs.GetInt("activelvl")]].txtFile);

        foreach (var line in txtLines)
        {
            keys.Add((float)System.Convert.ToDouble(line));
        }
        for (int i = 0; i < keys.Count; i++)
        {
            // A gap over 1.3 s between consecutive keys yields a free slot 0.5 s after the earlier
            // key: keys 10.0 and 11.8 give 10.5.
            if (i != (0) && keys[i] - keys[i - 1] > 1.3f)
            {
                freeTimes.Add(keys[i - 1] + 0.5f);
            }
        }
    }

    private List<string> TextAssetToList(TextAsset ta)
    {
        var myLines = new List<string>();
        // Lines are split on '\n' only, and LoadKeys parses each piece as one number.
        string[] lineArray = ta.text.Split(new char[] { '\n' });
        foreach (string line in lineArray)
        {

            myLines.Add(line);
        }

        return myLines;
    }
}
