/*
 * Runs the end of a level. SpawnTunnel waits 0.7 s, spawns the tunnel under myParent, and polls
 * until its z drops below 1. SetNothing, 1.5 s later, stops trees, generators and scrolling and
 * plays the car's finish animation. Both paths call Logic.FinishLevel, which ignores repeats.
 */
using UnityEngine;

public class ManageEndGame : MonoBehaviour {

public ManageTrees[] allTrees;
public GenerateManager[] allGen;

public GameObject tunnel;
public Transform myParent;
public float lvlTime;
public Logic logic;
GameObject go;
bool finishing;
public Animator carAnimator;

void checkFinish()
{

    if( go.transform.position.z < 1 )
        {
                logic.FinishLevel();
                finishing = false;
        }
    else
        {
            // Re-invoking with a tiny delay polls about once per frame.
            Invoke("checkFinish",0.001f);
        }

}

public void SpawnTunnel()
{
    Invoke("AddSpawn",0.7f);
}

void AddSpawn()
{
    
    go = GameObject.Instantiate(tunnel,tunnel.transform.position,Quaternion.identity,myParent);
    checkFinish();
    
    Invoke("SetNothing",1.5f);

}

void CamTunnel()
{

}

public void SetNothing()
{

allTrees = FindObjectsOfType<ManageTrees>();
allGen = FindObjectsOfType<GenerateManager>();

foreach (var item in allTrees)
{
item.enabled = false;
}
foreach (var item in allGen)
{
    item.enabled=false;
}

myParent.GetComponent<moverOBJ>().enabled=false;


carAnimator.SetTrigger("finish");

logic.Invoke("FinishLevel",1);



}

}
