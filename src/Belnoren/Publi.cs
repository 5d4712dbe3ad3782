using System;

namespace Belnoren {
	/// <summary>
	/// The game's ads over its networks. Interstitials are off once the player has paid
	/// (noadsPref) or the debug panel forces them off; the debug panel can also force them on.
	/// Rewarded videos are the player's choice and stay available either way.
	/// </summary>
	public static class Publi {
		static PubliNetwork[] networks = new PubliNetwork[0];
		static Action onWatched;
		static Action onEnd;

		static PrefBool m_noadsPref = null;
		public static PrefBool noadsPref {
			get {
				if (m_noadsPref == null)
					m_noadsPref = new PrefBool("noads", Pref.MergeType.Local, false);
				return m_noadsPref;
			}
		}

		public static bool noads {
			get {
				if (Testling.noAdsDebug == Testling.ForceAds.ForceOn) return false;
				if (Testling.noAdsDebug == Testling.ForceAds.ForceOff) return true;
				return noadsPref.content;
			}
		}

		/// <summary>
		/// A rewarded video can be shown now.
		/// </summary>
		public static bool ready {
			get { return VideoNetwork() != null; }
		}

		public static void Initialize(PubliNetwork[] _networks) {
			networks = _networks;
			foreach (PubliNetwork network in networks) {
				network.Initialize();
			}
			ReloadInterstitial();
		}

		public static void ReloadInterstitial() {
			foreach (PubliNetwork network in networks) {
				network.ReloadInterstitial();
			}
		}

		/// <summary>
		/// Shows the first ready interstitial; false when ads are off or none is ready.
		/// </summary>
		public static bool ShowInterstitial() {
			if (noads) return false;
			foreach (PubliNetwork network in networks) {
				if (network.InterstitialReady()) {
					network.ShowInterstitial();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// _onStart runs as the video opens, _onWatched only if it was watched to the end, and
		/// _onEnd once it has closed.
		/// </summary>
		public static void ShowRewardedAd(Action _onWatched, Action _onStart, Action _onEnd) {
			PubliNetwork network = VideoNetwork();
			if (network == null) return;
			onWatched = _onWatched;
			onEnd = _onEnd;
			_onStart();
			network.ShowVideo();
		}

		/// <summary>
		/// Reported by a network when a video closes.
		/// </summary>
		public static void VideoEnded(bool _watched) {
			Action watched = onWatched;
			Action end = onEnd;
			onWatched = null;
			onEnd = null;
			if (_watched && watched != null) watched();
			if (end != null) end();
		}

		static PubliNetwork VideoNetwork() {
			foreach (PubliNetwork network in networks) {
				if (network.VideoReady()) return network;
			}
			return null;
		}
	}
}
