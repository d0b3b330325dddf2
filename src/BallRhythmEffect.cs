/*
 * Moves one sprite from a lane's start point to its end point over 1.5 seconds of game time, for a
 * note handed in by BallRhythmEffectManager. The manager calls SetPadNoteData and then
 * SetActiveEffect, and it calls ProcessUpdate each frame while the status is Active. Once the
 * effect turns Finish, the manager resets it and returns it to the pool on its next CreateEffect.
 * The lane is stringIndex modulo 3, which picks both the sprite and the manager's start and end
 * transforms.
 */
using Evvezo.Utils;
using Evvezo.Data;

using System.Collections.Generic;
using UnityEngine;

public class BallRhythmEffect : MonoBehaviour
{
    public BallRhythmEffectManager ballManager;
    public List<Sprite> listSprite;

    public SpriteRenderer imageSprite;

    /// <summary>
    /// Only Active effects advance; Finish marks the effect for return to the pool by the manager.
    /// </summary>
    BallRhythmEffectStatus status;
    float timeActive;
    NoteData padData;
    Vector3 cachePosBegin = Vector3.zero;
    Vector3 cachePosEnd = Vector3.zero;
    bool isShowImage = false;

    void SetImageSprite(Sprite sprite)
    {
        imageSprite.sprite = sprite;
    }
    public BallRhythmEffectStatus GetStatus()
    {
        return status;
    }

    public void SetPadNoteData(NoteData pad)
    {
        padData = pad;
        // set color
        int index = pad.stringIndex % 3;
        
        SetImageSprite(listSprite[index]);
    }

    public void Reset()
    {
        transform.localPosition = new Vector3(0, 0, 0f);

        status = BallRhythmEffectStatus.None;
        padData = null;
    }

    public void SetActiveEffect()
    {
        int index = padData.stringIndex;
        // A negative string index is clamped to lane 0 so the modulo below stays in 0 to 2.
        if (index < 0)
        {
            index = 0;
        }

        int indexMod = index % 3;

        // Positions are copied once at activation, so the movement does not follow later changes
        // to the lane transforms.
        cachePosBegin = ballManager.GetPosBegin(indexMod);
        cachePosEnd = ballManager.GetPosEnd(indexMod);

        transform.position = cachePosBegin;
        

        timeActive = 0;
        status = BallRhythmEffectStatus.Active;

        imageSprite.gameObject.SetActive(true);
        isShowImage = true;
    }

    public void SetFinishEffect()
    {
        transform.position = cachePosBegin;
        
        status = BallRhythmEffectStatus.Finish;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ProcessUpdate()
    {
        if (status == BallRhythmEffectStatus.Active)
        {
            if (padData != null)
            {
                // Time accumulates from the gameplay's smoothed delta, not from Time.deltaTime.
                timeActive += SingletonMono<GartaroDemoGamePlay>.Instance.GetDataLogic().SmoothDeltaTime;
                // After 1.5 s the ball snaps back to its start, is marked Finish, and the gameplay
                // is told which lane reached its end.
                if (timeActive > 1.5f)
                {
                    SetFinishEffect();
                    SingletonMono<GartaroDemoGamePlay>.Instance.PressEffectSync(padData.stringIndex % 3);
                }
                else
                {
                    // For example, timeActive 0.75 gives 0.5, which places the ball halfway
                    // between start and end.
                    float scale = timeActive / 1.5f;
                    if (scale > 1f)
                    {
                        scale = 1f;
                    }

                    Vector3 posInter = Vector3.Lerp(cachePosBegin, cachePosEnd, scale);
                    if (padData.nodeID == 1)
                    {
                        Debug.LogError(posInter);
                    }
                    transform.position = posInter;
                }
                
            }
        }
    }
}
