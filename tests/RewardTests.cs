using UnityEngine;
using Xunit;

// Reward popups and the coin counters they fly their coins to.
public class RewardTests
{
	static CoinsController Counters => UIController.instance.coinsController;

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
