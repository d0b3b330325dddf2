using UnityEngine;
using System.Collections;
using Evvezo.Utils;
using System;
using Firebase.RemoteConfig;

/// <summary>
/// IronSource adapter. Load and show results arrive through IronSourceEvents and are forwarded to
/// the AdsProvider actions.
/// </summary>
public class AdsIronSource : AdsProvider {

	public const string NAME = "IronSource";
	string APP_KEY = string.Empty;
	/// <summary>
	/// Load attempts per request, counting the first load and the retries after load failures, so
	/// at most 3 loadInterstitial calls.
	/// </summary>
	const int MAX_INTERSTITIAL_ATTEMPTS = 3;

	bool initialized = false;
	int nInterstitialAttempts = 0;
	/// <summary>
	/// True while a load was requested with thenShow, so the ready event shows the ad straight
	/// away.
	/// </summary>
	bool showingInterstitial = false;
	/// <summary>
	/// Set from a load request until it ends; ShowInterstitial ignores calls meanwhile.
	/// </summary>
	bool requestingInterstitial = false;

	public AdsIronSource () : base () {
		try {
		} catch (Exception) {
		}
	}

	/// <summary>
	/// An exception in any init step leaves initialized false, so AdHelper never lists this
	/// provider. OnInitialized still fires from finally so AdHelper's count completes.
	/// </summary>
	public override IEnumerator Initialize () {
		APP_KEY = ConfigManager.instance.ConfigGameSetting.IRONSRC_ANDROID_KEY;
		Development.Log ("Ads - Initializing IronSource:" + APP_KEY);
		this.initialized = false;

		try {
			IronSourceConfig.Instance.setClientSideCallbacks (true);

			string advertisingId = IronSource.Agent.getAdvertiserId ();
			Development.Log ("Ads - IronSource Advertiser Id : " + advertisingId);

			Development.Log ("Ads - IronSource validateIntegration");
			IronSource.Agent.validateIntegration ();

			Development.Log ("Ads - IronSource: Unity version " + IronSource.unityVersion ());

			// SDK init
			Development.Log ("Ads - IronSource Init");
			// The advertiser id is used both as the IronSource user id and as the tracked UID.
			IronSource.Agent.setUserId (advertisingId);
			IronSource.Agent.init (APP_KEY);

			// Event handlers are attached only when the steps before them succeed.
			this.OnEnabled ();
			this.initialized = true;

            UserPropertiesTracker.Instance.SetUID(advertisingId);
		} catch (Exception) {
		} finally {
			this.OnInitialized ();
		}

		// After 5 s a load starts without showing, so the first show can find an ad ready.
		yield return new WaitForSeconds (5.0f);
		try {
			//In case IronSource servers are not ready, try reload
			this.RequestInterstitial (false);
		} catch {
		}

		yield break;
	}

	public override void OnApplicationPaused (bool isPaused) {
		try {
			IronSource.Agent.onApplicationPause (isPaused);
		} catch (Exception) { }
	}

	//Setting callbacks for init, interstital
	public override void OnEnabled () {
		try {
			//Interstitial events
			IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
			IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
			IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
			IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;

			//RewardedVideo Events
			IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

		} catch (Exception) {
		}
	}

	public override bool IsInterstitialReady () {
		return this.initialized;
	}

	public override bool IsRewardVideoReady () {
		return this.initialized;
	}

	public override bool IsRewardVideoAvailable () {
		return IronSource.Agent.isRewardedVideoAvailable ();
	}

	public override string Name () {
		return NAME;
	}

	/// <summary>
	/// Ignored while a load is pending or flagged to show. If nothing is loaded, it requests an ad
	/// and shows it once ready.
	/// </summary>
	public override void ShowInterstitial () {
		if (this.showingInterstitial || this.requestingInterstitial)
			return;

		if (IronSource.Agent.isInterstitialReady ()) {
			this.showingInterstitial = false;

			ShowReadyInterstitial ();
		} else {
			this.RequestInterstitial (true);
		}
	}

	/// <summary>
	/// Failure is reported synchronously when no video is available or the call throws, and
	/// AdHelper then tries its next provider.
	/// </summary>
	public override void ShowRewardVideo () {
		if (IronSource.Agent.isRewardedVideoAvailable ()) {
			try {
				IronSource.Agent.showRewardedVideo ();
			} catch (Exception) {
				this.OnRewardVideoFailed ();
			}
		} else {
			this.OnRewardVideoFailed ();
		}
	}

	/// <summary>
	/// A false CanShowInterstitial counts as a failure, so AdHelper moves to the next provider.
	/// </summary>
	private void ShowReadyInterstitial () {
		this.showingInterstitial = false;
		if (!AdHelper.CanShowInterstitial ()) {
			OnInterstitialFailed ();
			return;
		}

		try {
			IronSource.Agent.showInterstitial ();
		} catch (Exception) {
			this.OnInterstitialFailed ();
		}
	}

	/// <summary>
	/// Each request resets the attempt counter; thenShow decides whether the ready event displays
	/// the ad.
	/// </summary>
	private void RequestInterstitial (bool thenShow = false) {
		this.showingInterstitial = thenShow;
		this.nInterstitialAttempts = 0;
		this.requestingInterstitial = true;
		IronSource.Agent.loadInterstitial ();
	}

	//Implementing callbacks

	//Interstitial callback methods
	//Called after an interstitial has been loaded
	void InterstitialAdReadyEvent () {
		Development.Log ("Ads - IronSource interstitial ready");
		this.requestingInterstitial = false;
		// Shows only when the load came from a show request.
		if (this.showingInterstitial)
			this.ShowReadyInterstitial ();
	}

	//Called after an interstitial has attempted to load but failed.
	void InterstitialAdLoadFailedEvent (IronSourceError error) {
		Development.Log ("Ads - IronSource interstitial not loaded, code: " + error.getCode () + ", description : " + error.getDescription ());
		this.nInterstitialAttempts++;
		if (this.nInterstitialAttempts < MAX_INTERSTITIAL_ATTEMPTS) {
			IronSource.Agent.loadInterstitial ();
		} else {
			// Out of attempts: both flags are cleared so a later ShowInterstitial can start a
			// fresh request, and a show request is reported as failed.
			this.requestingInterstitial = false;
			bool showRequested = this.showingInterstitial;
			this.showingInterstitial = false;
			if (showRequested)
				this.OnInterstitialFailed ();
		}
	}

	//Called after an interstitial has been displayed on the screen.
	void InterstitialAdShowSucceededEvent () {
		Development.Log ("Ads - IronSource interstitial shown");
	}

	//Called after an interstitial has attempted to display but failed.
	void InterstitialAdShowFailEvent (IronSourceError error) {
		Development.Log ("Ads - IronSource interstitial not shown, code :  " + error.getCode () + ", description : " + error.getDescription ());
		this.OnInterstitialFailed ();
	}

	//Invoked when end user clicked on the interstitial ad
	void InterstitialAdClickedEvent () {
		Development.Log ("Ads - IronSource interstitial clicked");
	}

	void InterstitialAdOpenedEvent () {
		Development.Log ("Ads - IronSource interstitial opened");
	}

	/// <summary>
	/// Reports the close first, then preloads the next ad without showing it.
	/// </summary>
	void InterstitialAdClosedEvent () {
		Development.Log ("Ads - IronSource interstitial closed");
		this.OnInterstitialClosed ();
		this.RequestInterstitial ();
	}

	//Invoked when the user completed the video and should be rewarded. 
	//on reward must be implemented in your application, there is no default action.
	void InterstitialAdRewardedEvent () {
		Development.Log ("Ads - IronSource interstitial rewarded");
	}

	//Reward callback methods
	//Invoked when there is a change in the ad availability status.
	void RewardedVideoAvailabilityChangedEvent (bool canShowAd) {
		Development.Log ("Ads - IronSource rewarded video ready = " + canShowAd);
		// Every availability change is logged as a request success or failure for this provider.
		AdHelper.Instance.LogRewardVideoRequestStatus (NAME, canShowAd);
	}

	//Invoked when the RewardedVideo ad view has opened.
	//Your Activity will lose focus. Please here pause your game when ad is  showing.
	void RewardedVideoAdOpenedEvent () {
		Development.Log ("Ads - IronSource rewarded video opened");
	}

	/// <summary>
	/// Only this event reports a watched video; the close event alone grants nothing.
	/// </summary>
	void RewardedVideoAdRewardedEvent (IronSourcePlacement ssp) {
		Development.Log ("Ads - IronSource rewarded video rewarded: amount = " + ssp.getRewardAmount () + " name = " + ssp.getRewardName ());
		OnRewardVideoWatched ();
	}
	//Invoked when the RewardedVideo ad view is about to be closed.
	//Your activity will now regain its focus.
	void RewardedVideoAdClosedEvent () {
		Development.Log ("Ads - IronSource rewarded video closed");
		OnRewardVideoClosed ();
	}

	//Invoked when the video ad starts playing.
	void RewardedVideoAdStartedEvent () {
		Development.Log ("Ads - IronSource rewarded video started");
	}

	//Invoked when the video ad finishes plating.
	void RewardedVideoAdEndedEvent () {
		Development.Log ("Ads - IronSource rewarded video ended");
	}

	void RewardedVideoAdShowFailedEvent (IronSourceError error) {
		Development.Log ("Ads - IronSource rewarded video failed, code :  " + error.getCode () + ", description : " + error.getDescription ());

		this.OnRewardVideoFailed ();
	}


}
