using UnityEngine;
using Xunit;

// Reward popups and the coin counters they fly their coins to.
public class RewardTests
{
	static CoinsController Counters => UIController.instance.coinsController;

	[Fact]
	public void ABottlesCoinsOfferTheVideoThatPaysDoubleOnce()
	{
		Play.Launch();
		IronSourceHost.MakeRewardedVideoAvailable();
		GeneralStats.AddCoins(50);
		FishingPopup popup = PopupPool.Instance.ReusePopup<FishingPopup>();
		popup.Money(50, FishingPopup.RewardLocation.Bottle);
		Assert.True(popup.getMoreButton.activeSelf);
		Assert.False(popup.niceButton.activeSelf);

		popup.PubliButton();
		Assert.Equal(150, GeneralStats.coins.content);
		Play.Wait(0.5f);
		FishingPopup doubled = FishingPopup.instance;
		Assert.True(doubled.gameObject.activeSelf);
		Assert.Equal("100", doubled.numberText.text);
		Assert.False(doubled.getMoreButton.activeSelf);
		Assert.True(doubled.niceButton.activeSelf);
	}

	[Fact]
	public void TheResourcesPopupShowsItsCoinsAndWoodAndFliesThemIn()
	{
		Play.Launch();
		GeneralStats.AddCoins(30);
		GeneralStats.AddWood(40);

		PopupPool.Instance.ReusePopup<ResourcesPopup>().PrepareFor(30, 40);
		Assert.Equal("30", ResourcesPopup.instance.coins.text);
		Assert.Equal("40", ResourcesPopup.instance.woods.text);
		Assert.Equal("0", Counters.coinsText.text);
		Assert.Equal("0", Counters.woodText.text);

		Play.Wait(3f);
		Assert.Equal("30", Counters.coinsText.text);
		Assert.Equal("40", Counters.woodText.text);
	}
}
