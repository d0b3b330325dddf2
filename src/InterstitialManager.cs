using UnityEngine;
using Firebase.RemoteConfig;
using Evvezo.Utils;

[RequireComponent(typeof(GlobalData))]
public class InterstitialManager : MonoBehaviour
{
    private static InterstitialManager instance;

    private bool initialized;
    private int curGameStart = 0;
    private int curGameEnd = 0;

    [SerializeField]
    int requireGameStart = 3;
    [SerializeField]
    int requireGameEnd = 3;
    private bool isRemoteEnableInterstitial = true;

    public static InterstitialManager Instance {
        get {
            if (InterstitialManager.instance == null)
                Debug.LogError ("InterstitialManager instance is null, is this an error?");

            return InterstitialManager.instance;
        }
    }

    void Awake () {
        if (InterstitialManager.instance == null) {
            InterstitialManager.instance = this;
        } else if (this != instance) {
            Destroy (this);
        }
    }

    void Start () {
        Initialize ();
    }

    void OnEnable () {
#if UNITY_WEBGL
#else   
        FirebaseManager.OnRemoteFetchComplete += OnRemoteFetchComplete;
#endif
    }

    void OnDisable () {
#if UNITY_WEBGL
#else   
        FirebaseManager.OnRemoteFetchComplete -= OnRemoteFetchComplete;
#endif
    }

    private void OnRemoteFetchComplete () {
        isRemoteEnableInterstitial = SingletonMono<FirebaseManager>.instance.GetBoolValueRemoteConfig ("IsInterstitialEnable");
        Development.Log (name + " OnRemoteFetchComplete : " + isRemoteEnableInterstitial);
    }
    void Initialize () {
        if (this.initialized)
            return;

        this.initialized = true;
    }

    private bool IsAbleToShowInterstitial () {
        if (!isRemoteEnableInterstitial)
            return false;
        else return curGameEnd >= this.requireGameEnd && !(curGameStart < this.requireGameStart);
    }

    private bool CheckToShowInterstitial () {
        if (this.IsAbleToShowInterstitial () && IsValidGameMode ()) {
            AdHelper.Instance.ShowInterstitial (OnInterstitialSuccess);
            return true;
        } else {
            return false;
        }
    }

    private void OnInterstitialSuccess () {
        // Each shown interstitial starts the count of games over.
        this.curGameStart = 0;
        this.curGameEnd = 0;
        UserPropertiesTracker.Instance.AddInterstitialCount();
    }

    private bool IsValidGameMode () {
        return true;
    }

    public void OnGameStart (bool isCanShowAds = true) {
        this.curGameStart++;
        Development.Log (name + " OnGameStart : " + this.curGameStart);
        if (isCanShowAds) CheckToShowInterstitial ();
    }

    public void OnGameEnd (bool isCanShowAds = true) {
        this.curGameEnd++;
        Development.Log (name + " OnGameEnd : " + this.curGameEnd);
        if (isCanShowAds) CheckToShowInterstitial ();
    }
}
