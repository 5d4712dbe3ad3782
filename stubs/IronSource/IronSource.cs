// Stands in for the ironSource ads SDK (IronSource, IronSourceEvents). No ad network is reached: an
// interstitial or rewarded video exists only once the host or a test makes one available
// (IronSourceHost); showing an available ad completes it at once and reports it watched through
// IronSourceEvents.
using System;

/// <summary>Host and test side of the ads stand-in.</summary>
public static class IronSourceHost
{
	internal static int interstitials, videos;
	public static int interstitialsShown { get; internal set; }
	public static int videosWatched { get; internal set; }

	/// <summary>Gives the network one interstitial; it fills the pending or next loadInterstitial.</summary>
	public static void MakeInterstitialAvailable()
	{
		interstitials++;
		IronSource.Agent.FillInterstitial();
	}

	/// <summary>Gives the network one rewarded video; after init it is available at once.</summary>
	public static void MakeRewardedVideoAvailable()
	{
		videos++;
	}
}

/// <summary>The placement a rewarded video was shown in.</summary>
public class IronSourcePlacement
{
	internal readonly string placementName;
	internal IronSourcePlacement(string _placementName) { placementName = _placementName; }
}

public static class IronSourceEvents
{
	public static Action onInterstitialAdClosedEvent;
	public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static Action onRewardedVideoAdClosedEvent;
}

public class IronSource
{
	public static readonly IronSource Agent = new IronSource();

	internal string appKey;
	bool interstitialRequested, interstitialLoaded;

	public static string pluginVersion() { return "7.0.0"; }

	public void init(string _appKey)
	{
		appKey = _appKey;
	}

	public void loadInterstitial()
	{
		if (appKey == null) return;
		interstitialRequested = true;
		FillInterstitial();
	}

	internal void FillInterstitial()
	{
		if (!interstitialRequested || interstitialLoaded || IronSourceHost.interstitials == 0) return;
		IronSourceHost.interstitials--;
		interstitialRequested = false;
		interstitialLoaded = true;
	}

	public bool isInterstitialReady() { return interstitialLoaded; }

	public void showInterstitial()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		IronSourceHost.interstitialsShown++;
		IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
	}

	public bool isRewardedVideoAvailable() { return appKey != null && IronSourceHost.videos > 0; }

	public void showRewardedVideo()
	{
		if (!isRewardedVideoAvailable()) return;
		IronSourceHost.videos--;
		IronSourceHost.videosWatched++;
		IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo"));
		IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
	}
}
