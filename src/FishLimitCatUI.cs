using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tired cat shown while the zone's fishing limit is used up.
/// </summary>
public class FishLimitCatUI : MonoBehaviour {
	/// <summary>
	/// Set by NewTutorial while its step 12 explains the limit; the cat waits until that step is
	/// tapped.
	/// </summary>
	public static bool tutorialWait;

	public GameObject panel;
	/// <summary>
	/// The video fix, offered once a half day while a video is ready.
	/// </summary>
	public GameObject videoButton;
	public Text priceText;

	static ServerInt r_fixPrice = new ServerInt("fixRodPrice", 5);

	/// <summary>
	/// Until the rod's first fix, the cat showing up leads the tutorial to the rod and the map
	/// (step 24).
	/// </summary>
	void Update() {
		// Step 12 is first asked for (prepareTutorial), then shown (tutorialWait): the cat waits for both.
		bool show = !tutorialWait && !Fishing.prepareTutorial && Fishing.GetCurrentZoneProg() <= 0f;
		if (panel.activeSelf != show) {
			panel.SetActive(show);
			if (show && !GeneralStats.firstFixDone.content)
				NewTutorial.instance.PrepareFor(24);
		}
		if (show) {
			videoButton.SetActive(Belnoren.Publi.ready && !Fishing.fishLimitVideo.content);
			priceText.text = r_fixPrice.content.ToString();
		}
	}

	/// <summary>
	/// Fixes the rod for a rewarded video, once a half day.
	/// </summary>
	public void VideoButton() {
		if (Fishing.fishLimitVideo.content || !Belnoren.Publi.ready) return;
		Belnoren.Publi.ShowRewardedAd(() => {
			Fishing.fishLimitVideo.SetValue(true);
			Fishing.instance.RefillZone();
			StaticAnalytics.SeenVideo(StaticAnalytics.VideoLocation.ResetZone);
			StaticAnalytics.FixRodVideo((RelicMeta.Zone)GeneralStats.currentZone.content, Fishing.r_fishLimit.content);
		}, () => {
			Veil.instance.ActiveVeilWithTimer(5);
		}, () => {
			Veil.instance.DisableVeil();
		});
	}

	/// <summary>
	/// Fixes the rod for shells; with too few the store opens.
	/// </summary>
	public void HardButton() {
		int price = r_fixPrice.content;
		if (price <= GeneralStats.hardCoins.content) {
			GeneralStats.AddHard(-price);
			Fishing.fishLimitRefills.Add(1);
			Fishing.instance.RefillZone();
			StaticAnalytics.FixRodHard((RelicMeta.Zone)GeneralStats.currentZone.content, Fishing.r_fishLimit.content, price);
		} else {
			GameControl.instance.OpenStore(0);
		}
	}
}
