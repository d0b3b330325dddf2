/*
 * Pools and drives BallRhythmEffect instances. CreateEffect takes an effect from a queue, or
 * instantiates the prefab under rootBall when the queue is empty, and activates it for a note. It
 * then sweeps the active list and returns finished or destroyed effects to the pool. ProcessUpdate
 * forwards the per-frame tick to each active effect, and ResetForNewGame returns all of them at
 * once. The locationBegin and locationEnd arrays supply the lane endpoints that the effects read
 * at activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Data;
using Evvezo.Utils;

public class BallRhythmEffectManager : MonoBehaviour
{
    [SerializeField] GameObject prefabBallEffect;
    [SerializeField] Transform rootBall;
    [SerializeField] Transform[] locationBegin;
    [SerializeField] Transform[] locationEnd;

    /// <summary>
    /// Idle effects waiting for reuse; Reset clears their note and status before they enter.
    /// </summary>
    Queue<BallRhythmEffect> poolBallEffect = new Queue<BallRhythmEffect>();

    /// <summary>
    /// Effects currently in use; finished ones stay here until the next CreateEffect sweep.
    /// </summary>
    List<BallRhythmEffect> listBallEffectActive = new List<BallRhythmEffect>(200);
    /// <summary>
    /// Every instantiated object is recorded here too, whether pooled or in use.
    /// </summary>
    List<GameObject> lstObjectCreate = new List<GameObject>();


    /// <summary>
    /// index is a lane from 0 to 2, so each location array needs at least three entries.
    /// </summary>
    public Vector3 GetPosBegin(int index)
    {
        return locationBegin[index].position;
    }
    public Vector3 GetPosEnd(int index)
    {
        return locationEnd[index].position;
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {

    }

    public void CreateEffect(NoteData pad)
    {
        BallRhythmEffect effect = PopFromPool("effect");
        if (effect != null)
        {
            listBallEffectActive.Add(effect);
            effect.SetPadNoteData(pad);
            effect.SetActiveEffect();
        }

        // The sweep runs after the new effect is added. An effect that finished since the last
        // call is recycled only now, so finished effects wait in the list until another note
        // arrives.
        for (int i = 0; i < listBallEffectActive.Count; i++)
        {
            BallRhythmEffect ballTemp = listBallEffectActive[i];
            if (ballTemp != null)
            {
                if (ballTemp.GetStatus() == BallRhythmEffectStatus.Finish)
                {
                    ballTemp.Reset();
                    PushToPool(ballTemp);
                    listBallEffectActive.RemoveAt(i);
                    // Decrementing after RemoveAt keeps the next element, which shifted into slot
                    // i, from being skipped.
                    i--;
                }
            }
            else
            {
                // An entry whose object was destroyed compares equal to null under Unity's
                // overloaded operator, so it is dropped without pooling.
                listBallEffectActive.RemoveAt(i);
                i--;
            }
        }
    }

    float[] cacheTimeLine = new float[4];

    public void ProcessUpdate()
    {
        for (int i = 0; i < listBallEffectActive.Count; i++)
        {
            BallRhythmEffect ballTemp = listBallEffectActive[i];
            // Finished effects stay listed but are not ticked.
            if (ballTemp != null && ballTemp.GetStatus() == BallRhythmEffectStatus.Active)
            {
                ballTemp.ProcessUpdate();
            }
        }
    }

    public void InitialBallRhythmEffect()
    {
    }

    #region Ball Rhythm Effect Pool

    public void ResetForNewGame()
    {
        for (int i = 0; i < listBallEffectActive.Count; i++)
        {
            BallRhythmEffect ballTemp = listBallEffectActive[i];
            if (ballTemp != null)
            {
                ballTemp.Reset();
                PushToPool(ballTemp);
            }
        }
        // The list is cleared after the loop so it is not modified while being iterated.
        listBallEffectActive.Clear();

    }

    void PushToPool(BallRhythmEffect objNote)
    {
        if (objNote == null)
        {
            return;
        }

        objNote.Reset();
        poolBallEffect.Enqueue(objNote);
    }

    BallRhythmEffect PopFromPool(string name = "effect")
    {
        GameObject goPrefab = prefabBallEffect;
        if (poolBallEffect.Count < 1 && goPrefab != null)
        {
            // Add a new Note
            BallRhythmEffect obj = CreateBallRhythmEffect(name);
            return obj;
        }

        BallRhythmEffect objOut = poolBallEffect.Dequeue();
        // Reactivates the object if it was disabled while it sat in the pool.
        if (!objOut.gameObject.activeInHierarchy)
        {
            objOut.gameObject.SetActive(true);
        }

        return objOut;
    }

    private BallRhythmEffect CreateBallRhythmEffect(string name = "effect")
    {
        GameObject goPrefab = prefabBallEffect;
        if (goPrefab != null)
        {
            // Add a new Note
            var note = Instantiate(prefabBallEffect);
            note.transform.SetParent(rootBall);
            note.transform.localScale = Vector3.one;

            BallRhythmEffect comp = note.GetComponent<BallRhythmEffect>();
            comp.ballManager = this;
            // Reset puts the new object at local zero under rootBall, with no note and status
            // None.
            comp.Reset();

            comp.name = name;

            lstObjectCreate.Add(note);
            return comp;
        }

        return null;
    }

    #endregion
}
