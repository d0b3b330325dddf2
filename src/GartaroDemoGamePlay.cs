/*
 * Runs one play session of a rhythm demo. On start it shows a loading dialog for the selected
 * song, or loads the Splash scene if no song is selected. When a loading-finished message delivers
 * the note list, it builds the data logic, and a coroutine starts the music after a lead-in. Each
 * frame it maps touches to one of three pads by raycasting. While in a playing stage it advances a
 * clock that follows the music time and spawns ball effects 1.5 seconds before each note. A pause
 * opens a Yes/No dialog, and a score dialog ends the game near the end of the clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Evvezo.Data;
using Evvezo.Utils;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-finger touch state, kept across frames so that a release can be routed to the pad the touch
/// began on.
/// </summary>
public class GartaroDemoTouchCover
{
    public int fingerId;
    public long indexTime;
    public int countAction;
    public TouchPhase phase = TouchPhase.Canceled;
    public Vector3 position = Vector3.zero;
    /// <summary>
    /// -1 means the touch did not begin on a pad; this is set only when a touch begins.
    /// </summary>
    public int lineIndex = -1;

    public GartaroDemoTouchCover(int _fingerId)
    {
        fingerId = _fingerId;
    }

    public void Reset()
    {
    }
}


public class GartaroDemoGamePlay : SingletonMono<GartaroDemoGamePlay>
{
   /// <summary>
   /// Holds one entry per finger id. An entry is created the first time an id is seen and is never
   /// removed, so it is reused whenever that id appears again.
   /// </summary>
   Dictionary<int, GartaroDemoTouchCover> dicTouchCover = new Dictionary<int, GartaroDemoTouchCover>();

    [SerializeField] private Camera gameplayCamera;
    [SerializeField] private Text lblScore;
    [SerializeField] private List<GartaroDemoPadControl> listPadControl;
    [SerializeField] private BallRhythmEffectManager ballEffectManager;

    GartaroDemoGamePlayDataLogic dataLogic;
    float timeGamePlayPass;

    GartaroDemoGameStage stage;

    /// <summary>
    /// A one-element buffer, so RaycastNonAlloc reports at most one collider without allocating.
    /// </summary>
    private RaycastHit2D[] hits = new RaycastHit2D[1];
    /// <summary>
    /// Written into hits[0] before each raycast, so a miss does not leave the previous touch's hit
    /// in the buffer.
    /// </summary>
    RaycastHit2D hitTemp = new RaycastHit2D();

    public GartaroDemoGamePlayDataLogic GetDataLogic()
    {
        return dataLogic;
    }

    void Start()
    {
        if (SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection != null)
        {
            dicTouchCover.Clear();
            UIManager.ShowDialog(UIDialogName.DialogLoadingSong,
            SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection
             );
        }
        else
        {
            SceneManager.LoadScene("Splash");
        }
    }
  private void OnEnable()
    {
        MessageBus.Instance.Subscribe(MessageBusType.LoadingContentFileFinish, OnLoadSongFinish);
    }

    private void OnDisable()
    {
        MessageBus.Instance.Unsubscribe(MessageBusType.LoadingContentFileFinish, OnLoadSongFinish);
    }

    /// <summary>
    /// The message data must be a List&lt;NoteData&gt;, or the cast throws. ProcessingLogic
    /// dereferences dataLogic, and the coroutine started here is what sets the Playing stage.
    /// </summary>
    private void OnLoadSongFinish(Message message)
   {
    List<NoteData> lstNoteData=(List<NoteData>)message.data;
        dataLogic = new GartaroDemoGamePlayDataLogic(lstNoteData);
        StartCoroutine(RoutineStartGame());
   }

    IEnumerator RoutineStartGame()
    {
        ConfigSongItem item = SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection;
        SingletonMono<AudioManager>.Instance.InitialMusicLocalSong(item.GetSongCachePath(), item.isLocalSong);

        // After 1 s the transition hides and the clock is set to -1.5. After another 1.5 s the
        // music starts, so the clock is at about 0 when the audio begins.
        yield return new WaitForSeconds(1.0f);
        SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.Hide);
        timeGamePlayPass = -1.5f;
        stage = GartaroDemoGameStage.Playing;

        yield return new WaitForSeconds(1.5f);
        SingletonMono<AudioManager>.instance.PlayMainGameAudio();
    }

    private void Update()
    {
        OnProcessInputControl();
        switch (stage)
        {
            case GartaroDemoGameStage.Playing:
            case GartaroDemoGameStage.Continue:
                case GartaroDemoGameStage.AutoPlay:
                ProcessingLogic();
                break;
        }
    }
    public void OnPauseButton()
    {
        OnApplicationPause(true);
    }
    /// <summary>
    /// Pauses only in the Playing stage and only after the clock has passed 0, which is once the
    /// lead-in is over. Continue, AutoPlay and the lead-in ignore a pause request.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause && stage == GartaroDemoGameStage.Playing && timeGamePlayPass > 0)
        {
            SingletonMono<AudioManager>.Instance.OnPauseGame(true);
            stage = GartaroDemoGameStage.Pause;
            UIManager.ShowMessageDialog("PauseGame", "Come back to Menu",
            UIMessageDialogActionStyle.Yes_No, (UIMessageDialogAction ret) =>
            {
                // Yes leaves for the Main scene. Any other answer resumes the audio and returns to
                // Playing.
                if (ret == UIMessageDialogAction.Yes)
                {
                    SceneManager.LoadScene("Main");
                }
                else
                {
                    SingletonMono<AudioManager>.Instance.OnPauseGame(false);
                    stage = GartaroDemoGameStage.Playing;
                }
                return true;
            });
        }
    }

    public void ProcessingLogic()
    {
        dataLogic.SmoothDeltaTime = Time.smoothDeltaTime;
        timeGamePlayPass += dataLogic.SmoothDeltaTime;



        // During the lead-in (clock at or below 0), the frame-accumulated clock is used. After
        // that, time comes from the audio position minus a sync offset, so effects follow the
        // music rather than frame time.
        float processTime = timeGamePlayPass;
        if (processTime > 0)
        {
            processTime = GetCurrentTime();
        }
        ProcessForBallEffect(processTime);

        ballEffectManager.ProcessUpdate();

        // The end check uses the accumulated clock, not the audio time. For example, a 120 s clip
        // ends once the clock passes 119.5. Switching the stage to GameOver first stops Update
        // from calling this again, so the dialog opens once.
        if(timeGamePlayPass > SingletonMono<AudioManager>.Instance.GetDurationClip() - 0.5f) {
            stage=GartaroDemoGameStage.GameOver;
            UIManager.ShowMessageDialog("GameOver", "Game End with Score:"+dataLogic.Score,
            UIMessageDialogActionStyle.Ok, (UIMessageDialogAction ret) =>
            {
                SceneManager.LoadScene("Main");
                return true;
            });
        }

    }


    public void ProcessForBallEffect(float processTime)
    {
        // Effects are requested 1.5 s ahead of play time. At process time 10.0, every note with
        // timeAppear below 11.5 that has not yet been spawned is spawned now.
        processTime += 1.5f;
        List<NoteData> lstBallNotes = dataLogic.GetOutcomeBallEffect(processTime);

        for (int i = 0; i < lstBallNotes.Count; i++)
        {
            ballEffectManager.CreateEffect(lstBallNotes[i]);
        }
    }





    // Touch Mode

    public void OnProcessInputControl()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            GartaroDemoTouchCover touchGartaro;
            // Creates and stores a cover the first time a finger id is seen. Its position and
            // phase are then overwritten from the live touch each frame.
            if (!dicTouchCover.TryGetValue(Input.touches[i].fingerId, out touchGartaro))
            {
                touchGartaro = new GartaroDemoTouchCover(Input.touches[i].fingerId);
                dicTouchCover[Input.touches[i].fingerId] = touchGartaro;
            }
            touchGartaro.position = Input.touches[i].position;
            touchGartaro.phase = Input.touches[i].phase;
            ProcessControlTouch(touchGartaro);
        }
    }

    public void ProcessControlTouch(GartaroDemoTouchCover touch)
    {
        int lineIndex = -1;
        hits[0] = hitTemp;
        Vector2 pos= gameplayCamera.ScreenToWorldPoint(touch.position);
        // A zero direction makes this a point query at the touch's world position, limited to the
        // "GamePlay" layer within distance 100.
        int c = Physics2D.RaycastNonAlloc(pos, Vector2.zero, hits, 100.0f, (1 << LayerMask.NameToLayer("GamePlay")));

        // The pad is chosen by a substring of the hit object's name, checked in order, so
        // "Button1" is tested first. A hit whose name matches none of the three leaves lineIndex
        // at -1.
        if (hits[0] && hits[0].transform!=null)    
        {
            string txt = hits[0].transform.name;
            if (txt.Contains("Button1")) lineIndex = 0;
            else if (txt.Contains("Button2")) lineIndex = 1;
            else if (txt.Contains("Button3")) lineIndex = 2;
        }

        // The pad is captured only on Began, and Moved or Stationary do nothing. Any other phase
        // releases the pad stored at Began rather than the one under the finger now, so sliding
        // off still releases the right pad.
        if (touch.phase == TouchPhase.Began)
        {
            touch.lineIndex = lineIndex;
            OnPressTouch(touch, lineIndex);
        }
        else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
        {
        }
        else
        {
            OnCancelTouch(touch, touch.lineIndex);
        }
    }
    private void OnPressTouch(GartaroDemoTouchCover touch, int lineIndex)
    {
        // -1 or out-of-range indexes are ignored, so touches that miss every pad do nothing.
        if (lineIndex >= 0 && lineIndex < listPadControl.Count)
        {
            listPadControl[lineIndex].OnPress();
        }
    }

    private void OnCancelTouch(GartaroDemoTouchCover touch, int lineIndex)
    {
        if (lineIndex >= 0 && lineIndex < listPadControl.Count)
        {
            listPadControl[lineIndex].OnRelease();
        }
    }



    private float GetCurrentTime()
    {
        float processTime = SingletonMono<AudioManager>.Instance.GetCurrentMainGameAudioTime() - GameConsts.TIME_DELAY_REALTIME_AUDIO_SYNC;
        return processTime;
    }



    /// <summary>
    /// Adds 10 per call and refreshes the label. The range check guards only the pad animation, so
    /// an out-of-range line still scores.
    /// </summary>
    public void PressEffectSync(int line)
    {
        dataLogic.Score+=10;
        lblScore.text=dataLogic.Score.ToString();

        if (line >= 0 && line < listPadControl.Count)
        {
            listPadControl[line].OnPerfect();
        }
    }
}
