namespace Belnoren {
	/// <summary>
	/// One ad network that Publi asks for interstitials and rewarded videos. A video ends by
	/// reporting to Publi.VideoEnded.
	/// </summary>
	public abstract class PubliNetwork {
		public abstract void Initialize();
		public abstract bool InterstitialReady();
		public abstract void ShowInterstitial();
		public abstract void ReloadInterstitial();
		public abstract bool VideoReady();
		public abstract void ShowVideo();
	}
}
