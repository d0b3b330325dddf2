/*
 * Spawns chosenEffect at this object's position and rotation, destroys it after loopTimeLimit
 * seconds, then restarts the coroutine. Each call to the public PlayEffect starts one more such
 * cycle.
 */
using System.Collections;
using UnityEngine;

public class loopScript : MonoBehaviour
{
    public float loopTimeLimit = 2;
    public GameObject chosenEffect;

    void Start()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        StartCoroutine("EffectLoop");
    }

    private IEnumerator EffectLoop()
    {
        GameObject effectPlayer = Instantiate(chosenEffect, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(loopTimeLimit);

        Destroy(effectPlayer);

        PlayEffect();
    }
}
