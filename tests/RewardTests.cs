using System.Collections.Generic;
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

		// Each coin flies off its origin before it counts, also on a phone at 30 frames a second.
		var origins = new Dictionary<Transform, Vector3>();
		var flown = new HashSet<Transform>();
		for (int f = 0; f < 90; f++)
		{
			foreach (Transform coin in CoinPool.instance.transform)
				if (coin.gameObject.activeSelf && !origins.TryAdd(coin, coin.position) && !coin.position.Equals(origins[coin]))
					flown.Add(coin);
			Host.Step(1f / 30f);
		}
		Assert.Equal(40, origins.Count);
		Assert.Equal(origins.Count, flown.Count);
		Assert.Equal("30", Counters.coinsText.text);
		Assert.Equal("40", Counters.woodText.text);
	}
}
