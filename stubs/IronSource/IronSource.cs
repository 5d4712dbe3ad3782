// Stands in for the ironSource ads SDK (IronSource, IronSourceEvents). No ad network is reached: no
// interstitial is ever loaded, and a rewarded video exists only once the host or a test makes one
// available (IronSourceHost); showing an available video completes it at once and reports it
// watched through IronSourceEvents.
using System;

/// <summary>Host and test side of the ads stand-in.</summary>
public static class IronSourceHost
{
	internal static int videos;

	/// <summary>Gives the network one rewarded video; after init it is available at once.</summary>
	public static void MakeRewardedVideoAvailable()
	{
		videos++;
	}
}

/// <summary>The placement a rewarded video was shown in.</summary>
public class IronSourcePlacement
{
	internal IronSourcePlacement() { }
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

	public static string pluginVersion() { return "7.0.0"; }

	public void init(string _appKey)
	{
		appKey = _appKey;
	}

	/// <summary>No network fills the request.</summary>
	public void loadInterstitial()
	{
	}

	public bool isInterstitialReady() { return false; }

	public void showInterstitial()
	{
	}

	public bool isRewardedVideoAvailable() { return appKey != null && IronSourceHost.videos > 0; }

	public void showRewardedVideo()
	{
		if (!isRewardedVideoAvailable()) return;
		IronSourceHost.videos--;
		IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
		IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
	}
}
