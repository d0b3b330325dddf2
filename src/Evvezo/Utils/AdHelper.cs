/*
 * Coordinates the game's ad providers. Initialize creates an AdsIronSource when its name is in the
 * serialized adsProviders list, wires each provider's callbacks to private handlers and starts the
 * provider's Initialize coroutine. Once every provider has reported in, OnAdsProviderInitialized
 * builds the interstitial and rewarded-video lists in adsProviders order. ShowInterstitial passes
 * a skip flag, VIP and no-ads checks and Firebase Remote Config timing gates before asking the
 * first listed provider, and each failure callback moves on to the next provider. ShowRewardVideo
 * sets openingRewardVideo, which the watched, closed, all-failed and timeout paths clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using FirebaseAlias = Firebase.Analytics.FirebaseAnalytics;
using Firebase.RemoteConfig;

namespace Evvezo.Utils
{
    [RequireComponent(typeof(GlobalData))]
    public class AdHelper : MonoBehaviour
    {
        /// <summary>
        /// Static listeners that receive each CustomEvent built by LogEvent; when none are
        /// subscribed, nothing is sent.
        /// </summary>
        public static event Action<CustomEvent> logEventAction;

        #region EVENT

        private const string EVENT_FULLSCREEN_AD_TRIGGERED = "fullscreen_ad_triggered";
        private const string EVENT_INTERSTITIAL_AD = "interstitial_ads";
        private const string EVENT_REWARD_AD = "rewardedvideo_ads";
        private const string EVENT_REWARD_AD_FAILED = "rewardedvideo_ads_failed";
        private const string EVENT_AD_REWARD_REQUEST = "ads_reward_request";

        #endregion

        #region VARIABLE

        [SerializeField]
        private bool adsEnabled = false;

        /// <summary>
        /// Preferred provider order by name. Initialize only creates a provider for
        /// AdsIronSource.NAME, and OnAdsProviderInitialized logs and skips any name that has no
        /// instance.
        /// </summary>
        [SerializeField]
        private List<string> adsProviders = new List<string>() { AdsIronSource.NAME };

        /// <summary>
        /// ShowInterstitial overwrites entry 0 from Remote Config on each trigger and uses it as
        /// the minimum gap in seconds since the last close; e.g. 60 with the last close at 100 s
        /// and now 130 s leaves 30 s to wait.
        /// </summary>
        [SerializeField]
        private List<float> interstitialIntervals = new List<float>() { 60f, 75f, 90f };

        /// <summary>
        /// Provider instances keyed by name; once the map is non-empty, Initialize returns early,
        /// so providers are created only once.
        /// </summary>
        private Dictionary<string, AdsProvider> adsProvidersMap = new Dictionary<string, AdsProvider> ();
        private List<AdsProvider> interstitialProviders = new List<AdsProvider> ();
        private List<AdsProvider> rewardVideoProviders = new List<AdsProvider> ();
        /// <summary>
        /// Counts OnInitialized callbacks; the provider lists are built only when this reaches the
        /// map's size.
        /// </summary>
        private int nInitializedAdsProviders = 0;
        /// <summary>
        /// Index of the interstitial provider currently being tried; ShowInterstitial resets it to
        /// 0 and OnInterstitialFailed advances it.
        /// </summary>
        private int iInterstitialProvider = 0;
        /// <summary>
        /// Realtime seconds at the last interstitial close; it starts at 0, so the first gap is
        /// measured from startup.
        /// </summary>
        private float interstitialShownTime = 0f;
        /// <summary>
        /// Index of the rewarded-video provider being tried, following the same scheme as
        /// iInterstitialProvider.
        /// </summary>
        private int iRewardVideoProvider = 0;
        private RewardType typeReward;
        /// <summary>
        /// True from ShowRewardVideo until the video is watched, closed, failed on every provider
        /// or timed out; while it is set, new reward requests are ignored.
        /// </summary>
        private bool openingRewardVideo = false;
        /// <summary>
        /// Generation counter for TimeOutVideoReward: each request increments it, and an older
        /// timer that wakes up to a newer value exits without acting.
        /// </summary>
        private int indexTimeout = 0;

        /// <summary>
        /// ShowRewardVideo replaces the two reward callbacks on each call that gets past its
        /// openingRewardVideo check; onInterstitialSuccess is set only when a provider is asked to
        /// show, and it is cleared before its single call on close.
        /// </summary>
        private Action onRewardVideoFailed;
        private Action onRewardVideoWatched;
        private Action onInterstitialSuccess;

        /// <summary>
        /// Set by SkipNextInterstitialTrigger or by a watched rewarded video; the next
        /// ShowInterstitial consumes it and returns without showing.
        /// </summary>
        private bool skipNextInterstitial = false;

        /// <summary>
        /// Reused by the Log* helpers, each of which clears it first, since Add throws on a key
        /// that is already present.
        /// </summary>
        private Dictionary<string, object> parameters = new Dictionary<string, object> (5);

        #endregion

        #region PROPERTIES

        public bool isAdsEnabled { get { return this.adsEnabled; } set { this.adsEnabled = value; } }
        public void SetNoAds (bool isNoAds) { isAdsEnabled = !isNoAds; }

        public int RewardVideoProviderCount {
            get {
                return this.rewardVideoProviders.Count;
            }
        }

        private static AdHelper instance;
        /// <summary>
        /// Logs an error but still returns null when no AdHelper has run Awake yet.
        /// </summary>
        public static AdHelper Instance {
            get {
                if (AdHelper.instance == null)
                    Debug.LogError ("Adhelper instance is null, is this an error?");

                return AdHelper.instance;
            }
        }

        /// <summary>
        /// Mirrors openingRewardVideo, so it stays true for the whole show and not only while the
        /// video loads.
        /// </summary>
        public bool LoadingRewardVideo {
            get {
                return this.openingRewardVideo;
            }
        }

        #endregion

        #region INIT

        /// <summary>
        /// The first AdHelper to wake becomes the shared instance; a later one destroys only this
        /// component, not its GameObject.
        /// </summary>
        void Awake () {
            if (AdHelper.instance == null) {
                AdHelper.instance = this;
            } else if (this != instance) {
                Destroy (this);
            }
        }

        #endregion

        #region HELPER

        /// <summary>
        /// Drops the event when the name is null or empty or nobody is subscribed; otherwise it
        /// wraps the name and parameters in a CustomEvent and hands it to every listener.
        /// </summary>
        public void LogEvent (string eventName, Dictionary<string, object> param) { 
            if (string.IsNullOrEmpty (eventName) || AdHelper.logEventAction == null)
                return;

            if (AdHelper.logEventAction.GetInvocationList ().Length <= 0) {
                Development.Log ("Ads - Event - dont have any event listener so send nothing!");
                return;
            }

            AdHelper.logEventAction (new CustomEvent (eventName, param));
        }

        /// <summary>
        /// Builds a one-entry dictionary; e.g. ("x", "k", "v") sends event x with {k: v}.
        /// </summary>
        public void LogEvent (string eventName, string eventKey, string eventValue) {
            Dictionary<string, object> param = new Dictionary<string, object> ();
            param [eventKey] = eventValue;
            LogEvent (eventName, param);
        }

        /// <summary>
        /// Called by a provider when rewarded-video availability changes; the status value is
        /// either ads_request_successed or ads_request_failed.
        /// </summary>
        public void LogRewardVideoRequestStatus (string provider, bool isSuccessed) {
            this.parameters.Clear ();
            this.parameters.Add ("provider", provider);
            this.parameters.Add ("status", isSuccessed ? "ads_request_successed" : "ads_request_failed");
            this.LogEvent (EVENT_AD_REWARD_REQUEST, this.parameters);
        }

        public void LogRewardVideoWatched (string provider) {
            this.parameters.Clear ();
            this.parameters.Add ("provider", provider);
            this.LogEvent (EVENT_REWARD_AD, this.parameters);
        }

        public void LogRewardVideoFailed (string reason) {
            this.parameters.Clear ();
            this.parameters.Add ("reason", reason);
            this.LogEvent (EVENT_REWARD_AD_FAILED, this.parameters);
        }

        public void LogFullscreenAdShown (string provider) {
            this.parameters.Clear ();
            this.parameters.Add ("provider", provider);
            this.LogEvent (EVENT_INTERSTITIAL_AD, this.parameters);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public AdsProvider GetAdsProvider (string name) {
            return this.adsProvidersMap.ContainsKey (name) ? this.adsProvidersMap [name] : null;
        }

        /// <summary>
        /// Uses the provider's IsInterstitialReady, which for AdsIronSource reports whether its SDK
        /// init finished without an exception.
        /// </summary>
        public bool IsAdsProviderInitialized (string adsProviderName) {
            if (!this.adsProvidersMap.ContainsKey (adsProviderName))
                return false;

            return this.adsProvidersMap [adsProviderName].IsInterstitialReady ();
        }
        #endregion

        #region FLOW

        /// <summary>
        /// Unity message; forwards pause and resume to every created provider.
        /// </summary>
        private void OnApplicationPause (bool isPaused) {
            foreach (AdsProvider adsProvider in this.adsProvidersMap.Values)
                adsProvider.OnApplicationPaused (isPaused);
        }

        private bool initialized;

        /// <summary>
        /// The guard is set before anything is built, so a second call returns even when the map is
        /// still empty. Subscriptions come before StartCoroutine because a provider's Initialize
        /// can raise OnInitialized during its first synchronous step, as AdsIronSource does in a
        /// finally block.
        /// </summary>
        public void Initialize () {
            if (this.initialized)
                return;

            this.initialized = true;

            if (this.adsProvidersMap != null && this.adsProvidersMap.Count > 0)
                return;

            if (adsProviders.Contains (AdsIronSource.NAME))
                adsProvidersMap.Add (AdsIronSource.NAME, new AdsIronSource ());

            nInitializedAdsProviders = 0;
            foreach (AdsProvider adsProvider in this.adsProvidersMap.Values) {
                adsProvider.OnInitialized += OnAdsProviderInitialized;
                adsProvider.OnInterstitialFailed += OnInterstitialFailed;
                adsProvider.OnRewardVideoFailed += OnRewardVideoFailed;
                adsProvider.OnRewardVideoWatched += OnRewardVideoWatched;
                adsProvider.OnInterstitialClosed += OnInterstitialClosed;
                adsProvider.OnRewardVideoClosed += OnRewardVideoClosed;
                StartCoroutine (adsProvider.Initialize ());
            }
        }
        #endregion

        #region INTERSTITIAL

        /// <summary>
        /// Shows from the first interstitial provider without the timing, VIP or no-ads checks, for
        /// testing.
        /// </summary>
        public void TestInterstitial () {
            if (this.interstitialProviders.Count <= 0) {
                Development.Log ("Ads - There is no interstitial provider");
            } else {
                Development.Log ("Ads - Test interstitial from " + this.interstitialProviders [0].Name ());
                this.iInterstitialProvider = 0;
                this.interstitialProviders [0].ShowInterstitial ();
            }
        }

        public void SkipNextInterstitialTrigger () {
            this.skipNextInterstitial = true;
        }

        private bool IsInGamePlayScene()
        {
            return false;
        }

        /// <summary>
        /// VIP players never get interstitials; SingletonMono creates a PlayerDataService object if
        /// none exists yet.
        /// </summary>
        private bool IsAbleToShowInterstitial()
        {
            return !SingletonMono<PlayerDataService>.instance.GetPlayerData().VipUser;
        }

        /// <summary>
        /// Checks run in this order: skip flag, VIP, the "noads" pref, then the Remote Config
        /// gates. The Remote Config values are parsed on every trigger, and text that isn't a
        /// number makes Parse throw.
        /// </summary>
        public void ShowInterstitial (Action successCallback = null) {
            Development.Log ("Ads - Trigger interstitial");

            // A watched rewarded video or SkipNextInterstitialTrigger passes over this trigger.
            if (skipNextInterstitial) {
                skipNextInterstitial = false;
                return;
            }

            if (!IsAbleToShowInterstitial())
            {
                Development.Log ("Ads - Player has purchased No Ads, let them be in peace");
                return;
            }
            if (PlayerPrefs.GetInt ("noads") == 1)
            {
                Development.Log ("Ads pp- Player has purchased No Ads, let them be in peace");
                return;
            }

            // Minimum seconds since Logic.lastRewardedVideoTime before an interstitial may show.
            float delayBetweenRewardVideoAndInterstitial = float.Parse (FirebaseRemoteConfig.GetValue ("DelayInSecondsBetweenRewardedVideoAndInterstitial").StringValue, CultureInfo.InvariantCulture);

            interstitialIntervals[0] = float.Parse (FirebaseRemoteConfig.GetValue ("DelayInSecondsBetweenInterstitialAds").StringValue, CultureInfo.InvariantCulture);
            // Zero or less means the gap has passed; e.g. a gap of 60, the last close at 200 s and
            // now 250 s gives 10, so the show is refused.
            float timeToNextInterstitial = interstitialIntervals[0] - (Time.realtimeSinceStartup - interstitialShownTime);

            int maxGameForInterstitial = int.Parse (FirebaseRemoteConfig.GetValue ("DefaultMaxGamesBetweenInterstitialAds").StringValue);

            float delayInSecondsBeforeFirstInterAd = float.Parse (FirebaseRemoteConfig.GetValue ("DelayInSecondsBeforeFirstInterstitialAdAd").StringValue, CultureInfo.InvariantCulture);

            // Requires Logic.gamesBeforeInterstitial to reach the Remote Config count;
            // OnInterstitialClosed resets it to 0.
            if (Logic.gamesBeforeInterstitial < maxGameForInterstitial)
                return;

            if (Time.realtimeSinceStartup - Logic.lastRewardedVideoTime < delayBetweenRewardVideoAndInterstitial)
                return;

            if (timeToNextInterstitial > 0) {
                Development.Log ("Ads - Intersitial should wait for " + timeToNextInterstitial + "s more");
                return;
            }

            // No interstitial is shown until the app has run for this many realtime seconds.
            if (Time.realtimeSinceStartup < delayInSecondsBeforeFirstInterAd)
                return;

            if (interstitialProviders.Count <= 0) {
                Development.Log ("Ads - There is no interstitial provider");
            } else {
                Development.Log ("Ads - Show Interstitial from " + interstitialProviders[0].Name ());
                // Stored before the show so the close callback can call it once.
                onInterstitialSuccess = successCallback;
                LogEvent (EVENT_FULLSCREEN_AD_TRIGGERED, new Dictionary<string, object> ());
                iInterstitialProvider = 0;
                interstitialProviders[0].ShowInterstitial ();
            }
        }

        /// <summary>
        /// IsInGamePlayScene returns false, so this returns true whenever Instance is set;
        /// AdsIronSource checks it just before showing a ready interstitial and treats false as a
        /// failure.
        /// </summary>
        public static bool CanShowInterstitial () {
            return !Instance.IsInGamePlayScene();
        }

        #endregion

        #region REWARD

        /// <summary>
        /// True when any listed rewarded-video provider has a video available now; false before the
        /// lists are built.
        /// </summary>
        public bool RewardVideoAvailable {
            get {
                foreach (AdsProvider adsProvider in this.rewardVideoProviders) {
                    if (adsProvider.IsRewardVideoAvailable ())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A call while a request is open returns without touching the callbacks. Otherwise the
        /// callbacks are stored before the provider check, and with no provider the request is only
        /// logged and onFailed is not invoked.
        /// </summary>
        public void ShowRewardVideo (RewardType type = RewardType.Ruby, Action onWatched = null, Action onFailed = null) {
            if (this.openingRewardVideo)
                return;

            Development.Log ("Ads - Trigger rewarded video for: " + type);

            onRewardVideoFailed = onFailed;
            onRewardVideoWatched = onWatched;
            typeReward = type;

          
            if (rewardVideoProviders.Count <= 0) {
                Development.Log ("Ads - There is no rewarded video provider");
                this.LogRewardVideoFailed ("No provider");
                return;
            } else if (openingRewardVideo) {
                Development.Log ("Ads - Rewarded video is already being loaded");
                this.LogRewardVideoFailed ("Another loading");
                return;
            }

            // Set before the provider is called because a provider can report failure
            // synchronously, and OnRewardVideoFailed only acts while the flag is set.
            this.openingRewardVideo = true;
            ShowVideoRewardAdsProgress ();

            StopCoroutine ("TimeOutVideoReward");
            // Starts a new generation so that a timer left over from an earlier request cannot end
            // this one.
            indexTimeout++;
            StartCoroutine (TimeOutVideoReward (indexTimeout));
        }

        #endregion

        #region CALLBACK

        /// <summary>
        /// A close restarts both the time gap and the game count, and calls the caller's success
        /// callback.
        /// </summary>
        private void OnInterstitialClosed () {
            Development.Log ("Ads - Interstitial closed");
            this.interstitialShownTime = Time.realtimeSinceStartup;
            Logic.gamesBeforeInterstitial = 0;

            // Cleared before the invoke, so a callback that triggers another ShowInterstitial
            // keeps the callback it stores.
            Action success = this.onInterstitialSuccess;
            this.onInterstitialSuccess = null;
            if (success != null)
                success.Invoke ();

            // Guards the index, which OnInterstitialFailed may have moved past the end of the
            // list.
            if (this.iInterstitialProvider < this.interstitialProviders.Count) {
                string provider = this.interstitialProviders [this.iInterstitialProvider].Name ();
                this.LogFullscreenAdShown (provider);
            }

        }

        /// <summary>
        /// Runs once per provider, even when that provider's init threw. Only the call that
        /// completes the count builds the lists, so until then both lists stay empty and show
        /// requests only log. For AdsIronSource both readiness checks return its init success, so
        /// it lands in both lists or in neither.
        /// </summary>
        private void OnAdsProviderInitialized () {
            this.nInitializedAdsProviders++;
            Development.Log ("Ads - " + this.nInitializedAdsProviders + "/" + this.adsProvidersMap.Keys.Count + " provider(s) Initialized");
            if (this.nInitializedAdsProviders < this.adsProvidersMap.Keys.Count)
                return;

            Development.Log ("Ads - Making lists of interstitial and rewarded video providers in preferred order");
            foreach (string adsProviderName in this.adsProviders) {
                if (!this.adsProvidersMap.ContainsKey (adsProviderName)) {
                    Development.Log ("Ads - Ads provider " + adsProviderName + " won't be used");
                    continue;
                }
                AdsProvider adsProvider = this.adsProvidersMap [adsProviderName];
                if (adsProvider.IsInterstitialReady ()) {
                    Development.Log ("Ads - Listed " + adsProviderName + " as an interstitial provider");
                    this.interstitialProviders.Add (adsProvider);
                }
                if (adsProvider.IsRewardVideoReady ()) {
                    Development.Log ("Ads - Listed " + adsProviderName + " as a rewarded video provider");
                    this.rewardVideoProviders.Add (adsProvider);
                }
            }
        }

        /// <summary>
        /// Names the failed provider before advancing, then asks the next provider in preference
        /// order; with a single provider, the first failure ends the attempt.
        /// </summary>
        private void OnInterstitialFailed () {
            Development.Log ("Ads - Cannot open interstitial from " + this.interstitialProviders [this.iInterstitialProvider].Name ());
            this.iInterstitialProvider++;
            if (this.iInterstitialProvider < this.interstitialProviders.Count) {
                Development.Log ("Ads - Try to open interstitial from " + this.interstitialProviders [this.iInterstitialProvider].Name ());
                this.interstitialProviders [this.iInterstitialProvider].ShowInterstitial ();
            } else {
                Development.Log ("Ads - Opening interstitial completely failed");
            }
        }

        /// <summary>
        /// Ignored unless a request is open, so a reward that arrives after a timeout fires no
        /// callback. Sets the skip flag so the next interstitial trigger passes, and calls
        /// onWatched before the tracker count is updated.
        /// </summary>
        private void OnRewardVideoWatched () {
            if (!this.openingRewardVideo) return;

            this.openingRewardVideo = false;
            string provider = this.rewardVideoProviders [this.iRewardVideoProvider].Name ();
            this.LogRewardVideoWatched (provider);
            Development.Log ("Ads - Rewarded video from " + provider + " watched");

            this.skipNextInterstitial = true;

            if (this.onRewardVideoWatched != null)
                this.onRewardVideoWatched.Invoke ();

            UserPropertiesTracker.Instance.AddRewardVideoCount();
        }

        /// <summary>
        /// A close without a reward clears the flag without calling onFailed; if the reward came
        /// first, this does nothing.
        /// </summary>
        private void OnRewardVideoClosed () {
            if (!this.openingRewardVideo) return;

            this.openingRewardVideo = false;
        }

        /// <summary>
        /// Falls through the providers like OnInterstitialFailed; only after the last one, and only
        /// while the request is still open, is onFailed called and the flag cleared.
        /// </summary>
        private void OnRewardVideoFailed () {
            Development.Log ("Ads - Cannot open rewarded video from " + this.rewardVideoProviders [this.iRewardVideoProvider].Name ());
            this.iRewardVideoProvider++;
            if (this.iRewardVideoProvider < this.rewardVideoProviders.Count) {
                Development.Log ("Ads - Try to open rewarded video from " + this.rewardVideoProviders [this.iRewardVideoProvider].Name ());
                this.rewardVideoProviders [this.iRewardVideoProvider].ShowRewardVideo ();
            } else {
                if (!this.openingRewardVideo)
                    return;

                if (this.onRewardVideoFailed != null)
                    this.onRewardVideoFailed.Invoke ();

                this.openingRewardVideo = false;
                Development.Log ("Ads - Opening rewarded video completely failed ");
                this.LogRewardVideoFailed ("Cannot load video");
            }
        }

        /// <summary>
        /// Waits 25 seconds of scaled game time. If no newer request replaced its generation, it
        /// logs the timeout whether or not the request is still open, and for an open request it
        /// calls onFailed and clears the flag. E.g. request 3 at 10 s and request 4 at 20 s: the
        /// first timer wakes at 35 s, sees 4 and exits.
        /// </summary>
        private IEnumerator TimeOutVideoReward (int countIndex) {
            indexTimeout = countIndex;
            yield return new WaitForSeconds (25f);
            if (indexTimeout != countIndex) yield break;
            Development.Log ("Ads - Loading rewarded video time out " + this.openingRewardVideo);
            this.LogRewardVideoFailed ("Time out");
            if (!this.openingRewardVideo)
                yield break;

            if (this.onRewardVideoFailed != null)
                this.onRewardVideoFailed.Invoke ();

            this.openingRewardVideo = false;
        }

        /// <summary>
        /// Close and then open show video reward popup progress
        /// </summary>
        private void ShowVideoRewardAdsProgress () {
            // Always starts from the first provider; ShowRewardVideo calls this only after
            // checking that the list isn't empty.
            Development.Log ("Ads - Opening rewarded video from " + this.rewardVideoProviders [0].Name ());
            this.iRewardVideoProvider = 0;
            this.rewardVideoProviders [0].ShowRewardVideo ();
        }
        #endregion
    }
}
