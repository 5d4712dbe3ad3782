/*
 * Opens the store the way a player does and checks trades, quest rewards, the prize wheel and
 * real-money packs. Wallets start empty. DDNA.Instance.events records analytics events,
 * IronSourceHost decides whether a rewarded video is available, and StoreHost decides whether a
 * purchase is approved.
 */
using System.Linq;
using Belnoren;
using DeltaDNA;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The store as the player opens it from the coin counter: trades, quest rewards, the prize wheel
// and real-money packs.
public class StoreTests
{
	static Market OpenStore()
	{
		// Taps the coin counter and steps one frame so that Market.instance exists when it is
		// returned.
		UIController.instance.coinsController.CoinsButton();
		Host.Step(Scenes.Frame);
		return Market.instance;
	}

	/// <summary>
	/// Coins and wood summed, because the tests accept rewards paid in either one.
	/// </summary>
	static int Wallet => GeneralStats.coins.content + GeneralStats.wood.content;

	[Fact]
	public void ATradeThePlayerCanAffordOpensTheExchangeAndPaysOnConfirm()
	{
		Play.Launch();
		GeneralStats.AddCoins(99);
		Market store = OpenStore();
		StoreButton coinsForWood = store.resources[1];

		// With 99 coins, the trade does not open the popup. At 150 coins, it shows 100 coins for
		// 50 wood and logs no event until Exchange.
		coinsForWood.BuyButton();
		Assert.False(store.popup.activeSelf);

		GeneralStats.AddCoins(51);
		int events = DDNA.Instance.events.Count;
		coinsForWood.BuyButton();
		Assert.True(store.popup.activeSelf);
		Assert.Equal("100", store.popupFromQty.text);
		Assert.Equal("50", store.popupToQty.text);
		Assert.Equal(events, DDNA.Instance.events.Count);

		store.Exchange();
		// Exchange must log exactly one tradeCoinToWood event with both amounts and leave 150 -
		// 100 = 50 coins and 50 wood. The prize popup then shows 50.
		GameEvent trade = Assert.Single(DDNA.Instance.events.Skip(events), e => e.name == "tradeCoinToWood");
		Assert.Equal(100, trade.parameters["coinAmount"]);
		Assert.Equal(50, trade.parameters["woodAmount"]);
		Assert.False(store.popup.activeSelf);
		Assert.Equal(50, GeneralStats.coins.content);
		Assert.Equal(50, GeneralStats.wood.content);
		Assert.True(FishingPopup.instance.gameObject.activeSelf);
		Assert.Equal("50", FishingPopup.instance.numberText.text);
	}

	[Fact]
	public void AFinishedQuestPaysOnceAndAnUnfinishedOneNothing()
	{
		Play.Launch();
		// Setting slot 0's progress to its target finishes that quest. Slot 1 is left unfinished
		// and pays nothing, and a second collect of slot 0 pays nothing more.
		DailySystem.questAmount[0].SetValue(DailySystem.CurrentQuest(0).targetQuantityFinal);
		Market store = OpenStore();

		store.QuestButton(1);
		Assert.Equal(0, Wallet);

		store.QuestButton(0);
		int paid = Wallet;
		Assert.True(paid > 0);
		Assert.Equal(paid.ToString(), FishingPopup.instance.numberText.text);
		Assert.True(DailySystem.QuestCollected(0));

		store.QuestButton(0);
		Assert.Equal(paid, Wallet);
	}

	[Fact]
	public void TheFreeSpinGivesWoodAndASecondSpinNeedsAnAd()
	{
		Play.Launch();
		Assert.False(Publi.ready);
		Market store = OpenStore();

		// The free spin pays 150 times NPCsMultiplier wood and sets spinDone; the popup shows the
		// amount after 5.5 s.
		store.SpinWheel();
		int wood = 150 * GeneralStats.NPCsMultiplier();
		Assert.Equal(wood, GeneralStats.wood.content);
		Assert.True(DailySystem.spinDone.content);
		Play.Wait(5.5f);
		Assert.Equal(wood.ToString(), FishingPopup.instance.numberText.text);

		// Without a rewarded video, a second spin pays nothing. Once one is available, the spin
		// sets videoSpinDone, pays the same amount in coins and brings wheelSpinCount to 2.
		store.SpinWheel();
		Assert.Equal(wood, Wallet);
		Assert.False(DailySystem.videoSpinDone.content);

		IronSourceHost.MakeRewardedVideoAvailable();
		store.SpinWheel();
		Assert.True(DailySystem.videoSpinDone.content);
		Assert.Equal(150 * GeneralStats.NPCsMultiplier(), GeneralStats.coins.content);
		Assert.Equal(2, GeneralStats.wheelSpinCount.content);
	}

	[Fact]
	public void ARealMoneyPackPaysOnlyWhenTheStoreApproves()
	{
		Play.Launch();
		Market store = OpenStore();

		// Without approval, the pack pays nothing. After ApproveNextPurchase and one frame, it
		// pays 110 shells, shows them in the popup and sets noads.
		store.shells[3].BuyButton();
		Assert.Equal(0, GeneralStats.hardCoins.content);
		Assert.False(Publi.noads);

		StoreHost.ApproveNextPurchase();
		store.shells[3].BuyButton();
		Host.Step(Scenes.Frame);
		Assert.Equal(110, GeneralStats.hardCoins.content);
		Assert.True(FishingPopup.instance.gameObject.activeSelf);
		Assert.Equal("110", FishingPopup.instance.numberText.text);
		Assert.True(Publi.noads);
	}
}
