/*
 * Reloads the current scene by build index. ShowResult hides this object, has Logic show the
 * result screen, logs fullads_show and plays an interstitial, then logs fullads_finish in its
 * completion callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Evvezo.Utils;

public class Restart : MonoBehaviour {
    public Logic logic;
	public void RestartLvl ()
    {
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}
    public void ShowResult() {
        gameObject.SetActive(false);
        logic.ShowResult();
        SingletonMono<AnalyticService>.instance.LogEvent("fullads_show", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
        AdHelper.Instance.ShowInterstitial(() => {
            Debug.Log("Interstitial watched successfully");
            SingletonMono<AnalyticService>.instance.LogEvent("fullads_finish", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
        });
    }
}
