/*
 * Contract that each ad network adapter implements for AdHelper: a lifecycle call, show calls and
 * readiness checks, plus callbacks that the adapter raises to report results.
 */
using System;
using System.Collections;

public abstract class AdsProvider {

	/// <summary>
	/// AdHelper adds its handlers to these delegates with +=, and an adapter such as AdsIronSource
	/// invokes them directly.
	/// </summary>
	public Action OnInitialized;
	public Action OnInterstitialFailed;
	public Action OnRewardVideoFailed;
	public Action OnInterstitialClosed;
	public Action OnRewardVideoWatched;
	public Action OnRewardVideoClosed;

	public abstract string Name ();

	public abstract IEnumerator Initialize ();

	public abstract void OnApplicationPaused (bool isPaused);

	public abstract void OnEnabled ();

	public abstract void ShowInterstitial ();

	public abstract void ShowRewardVideo ();

	public abstract bool IsInterstitialReady ();

	public abstract bool IsRewardVideoReady ();

	public abstract bool IsRewardVideoAvailable ();

}
