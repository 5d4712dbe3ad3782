using UnityEngine;
using Xunit;

// The rate popup, which follows the final skin of a boat's last upgrade; the box popup of the HUD's cats box.
public class PopupTests
{
	// With five new cats or skins, the last upgrade of the boat shows its final skin; closing that
	// (back key) brings the rate popup when it may show.
	static RatePopup UpgradeToTheLastLevel()
	{
		GeneralStats.newCatsAndSkins.SetValue(5);
		for (int i = 0; i < 3; i++)
			Play.Upgrade();
		Play.Wait(0.5f);
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.5f);
		return RatePopup.instance;
	}

	[Fact]
	public void RateWithTheNetworkReachableOpensTheRateLink()
	{
		Play.Launch();
		RatePopup popup = UpgradeToTheLastLevel();
		Assert.True(popup.gameObject.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.lastOpenedURL = null;

		popup.Rate();
		Assert.Equal(SocialManager.URL_BASE + "rate", Application.lastOpenedURL);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void DontShowAgainStopsTheRatePopupFromComingBack()
	{
		Play.Launch();
		RatePopup popup = UpgradeToTheLastLevel();
		Assert.True(popup.gameObject.activeSelf);
		popup.DontShowAgain();

		// A day later, the last upgrade of the next zone's boat (bought with shells) shows no rate popup.
		GeneralStats.lastRateShowed.SetValue(GeneralStats.lastRateShowed.content - 2 * 86400);
		UIController.instance.MapButton();
		Play.Wait(0.5f);
		GeneralStats.AddHard(MapController.r_zonePrices[0].content);
		Play.Tap(new Vector3(-1f, 2f));
		MapController.instance.UnlockNowPopup();
		Play.Wait(4.5f);
		Assert.False(UpgradeToTheLastLevel().gameObject.activeSelf);
	}

	[Fact]
	public void TheCatsBoxOpensTheBoxPopupAndTheBackKeyClosesIt()
	{
		Play.Launch();
		Object.FindObjectOfType<BoxCatsHUD>().BoxButton();
		BoxPopup box = Object.FindObjectOfType<BoxPopup>();
		Assert.True(box != null && box.active);

		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Assert.False(box.gameObject.activeSelf);
		Assert.Equal(UIState.Main, UIController.uiState);
	}
}
