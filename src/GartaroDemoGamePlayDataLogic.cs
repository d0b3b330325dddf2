/*
 * Holds a session's note list, score and frame delta. It hands out notes whose appear time has
 * passed by walking a cursor that only moves forward. The scan stops at the first note that is not
 * yet due, so any later notes behind it wait until it is due.
 */
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Data;
using Evvezo.Utils;

public class GartaroDemoGamePlayDataLogic
{
    float smoothDeltaTime;
    int score;
    int currentIndexBallEffect;
    int currentNextTouchPad;
    List<NoteData> listDataNote;
    private int totalNote;

    public GartaroDemoGamePlayDataLogic(List<NoteData> _listDataNote)
    {
        listDataNote = _listDataNote;

        currentIndexBallEffect = 0;
        // The count is cached at construction, so the scan does not see notes added to the list
        // afterwards.
        totalNote = listDataNote.Count;
    }

    public float SmoothDeltaTime
    {
        set
        {
            this.smoothDeltaTime = value;
        }
        get
        {
            return this.smoothDeltaTime;
        }
    }
    public int Score
    {
        set
        {
            this.score = value;
        }
        get
        {
            return this.score;
        }
    }

    /// <summary>
    /// The same list is cleared and refilled on every call, so callers must consume the result
    /// before calling again.
    /// </summary>
    private List<NoteData> listOutcome = new List<NoteData>(10);
    public List<NoteData> GetOutcomeBallEffect(float time)
    {
        listOutcome.Clear();
        int start = currentIndexBallEffect;

        for (int i = start; i < totalNote; i++)
        {
     
            NoteData note = listDataNote[i];
            // The comparison is strict with a 0.0001 margin: a note with timeAppear 11.5 is not
            // due at time 11.5. The cursor moves past each returned note, so each note is returned
            // at most once.
            if (note.timeAppear < time - 0.0001f)
            {
                listOutcome.Add(note);
                if (currentIndexBallEffect < i + 1)
                    currentIndexBallEffect = i + 1;
            }
            else
            {
                break;
            }
        }
        return listOutcome;
    }
}
