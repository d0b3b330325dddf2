/*
 * Represents one row of the song list. Reload fills the singer and song labels from the record at
 * its index in the scroll view's cached ConfigSongData. OnClick stores that record as the current
 * selection, starts the show transition, and loads the Main scene one second later.
 */
using UnityEngine;
using RenbeVik.InfinityScrollView;
using UnityEngine.UI;
using Evvezo.Data;

using Evvezo.Utils;
using UnityEngine.SceneManagement;

public class GartaroDemoMenuSongItem : InfinityBaseItem
{
    public Text lblSingerName;
    public Text lblSongName;

    InfinityScrollView infinity;
    int indexID;

    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);

        infinity = _infinity;
        indexID = _index;

        if (infinity.CacheObjectData != null)
        {
            ConfigSongData infor = (ConfigSongData)infinity.CacheObjectData;
            // An out-of-range index leaves the labels unchanged.
            if (indexID >= 0 && indexID < infor.records.Count)
            {
                ConfigSongItem record = infor.records[indexID];

                // The suffix tells local songs apart from remote ones.
                if(record.isLocalSong)
                {
                    lblSongName.text = record.songName + "(Local Song)";
                }
                else
                {
                    lblSongName.text = record.songName + "(Remote Song)";
                }
                
                lblSingerName.text = record.singer;
            }
        }
    }

    public void OnClick()
    {
        if (infinity != null)
        {
            // The cast expects CacheObjectData to hold the ConfigSongData set by the menu.
            ConfigSongData infor = (ConfigSongData)infinity.CacheObjectData;
            if (indexID >= 0 && indexID < infor.records.Count)
            {
                ConfigSongItem record = infor.records[indexID];

                // Store config to global service
                SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection = record;

                SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0f
            , TransitionShowHideEffect.Show);

                // The scene load starts one second after the transition begins. Invoke finds the
                // method by its name string, so renaming GotoGamePlay breaks this call.
                Invoke("GotoGamePlay", 1);
            }
        }
    }

    private void GotoGamePlay()
    {
        SceneManager.LoadSceneAsync("Main");
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
