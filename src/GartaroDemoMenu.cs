/*
 * Runs the song list menu scene. If the game version config isn't loaded, it sends the player back
 * to the Splash scene; otherwise it hides the transition and fills the scroll view with
 * ConfigManager's song records.
 */
using Evvezo.Data;
using Evvezo.Utils;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GartaroDemoMenu : MonoBehaviour
{
    public InfinityScrollView verticleScroll;

    // Start is called before the first frame update
    void Start()
    {
        if (Singleton<ConfigManager>.Instance.ConfigGameVersion == null)
        {

            SceneManager.LoadScene("Splash");
            return;
        }

        SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(1.5f
            , TransitionShowHideEffect.HideInMenu);

        // The song config is handed to the scroll view so each item can cast it back and read its
        // record by index.
        verticleScroll.CacheObjectData = Singleton<ConfigManager>.Instance.ConfigSong;
        Reload();
    }

    void Update()
    {

    }

    public void Reload()
    {
        int totalRecord = Singleton<ConfigManager>.Instance.ConfigSong.records.Count;
        verticleScroll.Setup(totalRecord);
        // With no records, the reload step is skipped.
        if (totalRecord > 0)
        {
            verticleScroll.InternalReload();
        }
    }

    public void OnClickItem(int index)
    {
    }
}
