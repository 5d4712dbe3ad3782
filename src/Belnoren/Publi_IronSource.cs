/*
 * Connects the IronSource ad SDK to the game's Publi layer. Initialize hooks the SDK events and
 * starts the SDK, and the ready, show and load calls forward straight to IronSource.Agent. The
 * rewarded flag is set by the reward event and consumed by the close event.
 */
namespace Belnoren {
	/// <summary>
	/// The IronSource network. A closed interstitial loads the next one; a closed video tells
	/// Publi whether it was rewarded.
	/// </summary>
	public class Publi_IronSource : PubliNetwork {
		public static readonly Publi_IronSource instance = new Publi_IronSource();
		public const string APP_KEY = "YOUR_IRONSOURCE_APP_KEY";
		bool rewarded = false;

		public override void Initialize() {
			IronSourceEvents.onInterstitialAdClosedEvent += ReloadInterstitial;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += (IronSourcePlacement _placement) => { rewarded = true; };
			IronSourceEvents.onRewardedVideoAdClosedEvent += () => {
				// The flag is read and then cleared, so a later video that closes without a reward
				// reports false.
				bool watched = rewarded;
				rewarded = false;
				Publi.VideoEnded(watched);
			};
			IronSource.Agent.init(APP_KEY);
		}

		public override bool InterstitialReady() {
			return IronSource.Agent.isInterstitialReady();
		}

		public override void ShowInterstitial() {
			IronSource.Agent.showInterstitial();
		}

		public override void ReloadInterstitial() {
			IronSource.Agent.loadInterstitial();
		}

		public override bool VideoReady() {
			return IronSource.Agent.isRewardedVideoAvailable();
		}

		public override void ShowVideo() {
			IronSource.Agent.showRewardedVideo();
		}
	}
}
