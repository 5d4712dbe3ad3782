/*
 * Plays boat scenarios in the running game. Each test launches through Play.Launch, drives the
 * game by direct calls, taps and Host frame steps, and then checks saved values, the UI state and
 * cat expressions. The upgrade tests cover payment, the store fallback when wood is short and the
 * last level; the rest cover scratching a bored cat, renaming, and a bottle's chest arriving and
 * paying out its prizes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The boat: its upgrades, caring for its cats and the chest arrival.
public class BoatTests
{
	[Fact]
	public void TheUpgradeButtonPaysLoadsTheNewBoatSeatsAFreeCatAndTheLastSeatGetsANeed()
	{
		Play.Launch();
		GameControl game = GameControl.instance;
		Boat before = game.boat;
		CatMeta tom = (CatMeta)Scenes.Cats.allMetas[1];
		// AddUnique gives the player this cat, so the upgrade has a free cat to seat; the test
		// expects it in slot 1.
		tom.AddUnique();
		// 1500 coins and 1000 wood against costs of 1000 and 800 leave 500 and 200.
		GeneralStats.AddCoins(1500);
		GeneralStats.AddWood(1000);
		UIController.instance.ShowUpgradeMenu();
		Assert.Equal("1000", UpgradePager.instance.coinCost.text);
		Assert.Equal("800", UpgradePager.instance.woodCost.text);

		UpgradeController.instance.UpgradeButton();
		Assert.Equal(500, GeneralStats.coins.content);
		Assert.Equal(200, GeneralStats.wood.content);
		Assert.NotSame(before, game.boat);
		Assert.Equal(1, game.boat.meta.state.content);
		Assert.Same(tom, game.boat.slots[1].cat.meta);
		Assert.Equal(tom.id, game.boat.meta.slots[1].catIdPref.content);
		// The last seat must need care right away, which shows as an angry face.
		Assert.NotEqual(SlotMeta.SlotState.Idle, game.boat.meta.slots[game.boat.slots.Length - 1].getState);
		Assert.Equal(Cat.CatExpressions.Angry, game.boat.slots[game.boat.slots.Length - 1].cat.prevExpression);
		Assert.Equal(UIState.AnimationStatic, UIController.uiState);
		// Back on Main, the seated cat bounces with the left arm up, mirrored.
		Cat cat = game.boat.slots[1].cat;
		// Allows up to 300 frames for the upgrade animation to end and the seated cat to reach its
		// bounce.
		for (int f = 0; f < 300 && cat.prevExpression != Cat.CatExpressions.Minihappy2; f++)
			Host.Step(Scenes.Frame);
		Assert.Equal(UIState.Main, UIController.uiState);
		// An x scale of -1 is the mirroring.
		Assert.Equal(new Vector3(-1f, 1f, 1f), cat.armLRend.transform.localScale);
	}

	[Fact]
	public void WithTooLittleWoodTheButtonOpensTheStoreWhoseCloseRefreshesTheCosts()
	{
		Play.Launch();
		GeneralStats.AddCoins(1000);
		UIController.instance.ShowUpgradeMenu();
		Text wood = UpgradePager.instance.woodCost;
		// The wood cost is red because no wood is held against the 800 needed.
		Assert.Equal(Color.red, wood.color);

		UpgradeController.instance.UpgradeButton();
		// Short on wood, the button opens the store and charges nothing.
		Assert.True(Market.instance != null);
		Assert.Equal(1000, GeneralStats.coins.content);
		Assert.Equal(0, GameControl.instance.boat.meta.state.content);
		GeneralStats.AddWood(800);
		Play.Wait(1f);
		Market.instance.Back();
		// Closing the store recomputes the costs: with 800 wood now held, the cost turns white and
		// the upgrade menu is back.
		Assert.Equal(Color.white, wood.color);
		Assert.Equal(UIState.EditingBoat, UIController.uiState);
	}

	[Fact]
	public void TheThirdUpgradeGivesTheBoatsFinalSkinEndsOnMainAndIsTheLast()
	{
		Play.Launch();
		BoatMeta boat = GameControl.instance.boat.meta;
		for (int i = 0; i < 3; i++)
			Play.Upgrade();
		Assert.Equal(3, boat.state.content);
		Assert.Equal(-1, boat.finalSkin.state.content);
		Play.Wait(0.5f);
		// The skin popup shows the final skin's name, and Escape closes it.
		Assert.Equal(boat.finalSkin.GetName(), Object.FindObjectOfType<SkinPopup>().titleText.text);
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.5f);
		Assert.Equal(UIState.Main, UIController.uiState);

		// Even with plenty of money, a fourth upgrade keeps the level at 3 and leaves the coins
		// untouched.
		GeneralStats.AddCoins(50000);
		GeneralStats.AddWood(50000);
		UIController.instance.ShowUpgradeMenu();
		UpgradeController.instance.UpgradeButton();
		Assert.Equal(3, boat.state.content);
		Assert.Equal(50000, GeneralStats.coins.content);
	}

	[Fact]
	public void ScratchingATappedBoredCatForTheScratchTimeCuresItAndPaysCoinsAndLaterItsNextNeedComes()
	{
		Play.Launch();
		BoatSlot slot = GameControl.instance.boat.slots[0];
		// Boredom is forced directly through the saved slot state.
		slot.meta.state.SetValue((int)SlotMeta.SlotState.Bored);
		int coins = GeneralStats.coins.content;
		// A tap on the cat's body focuses that cat.
		Play.Tap(slot.cat.bodyRend.transform.position);
		Assert.Equal(UIState.Focused, UIController.uiState);
		CatUIController.instance.ScratchMiniGame();
		Play.Wait(4f);

		Vector2 at = Play.ScreenOf(slot.cat.bodyRend.transform.position);
		Host.MouseDown(at.x, at.y);
		for (int f = 0; f < 240 && slot.meta.getState == SlotMeta.SlotState.Bored; f++)
		{
			// Alternating 10-pixel moves each frame make the scratch: f % 2 * 10 gives 0, 10, 0,
			// and so on.
			Host.MouseMove(at.x + f % 2 * 10, at.y);
			Host.Step(Scenes.Frame);
			// The cure must not come within the first 100 frames; the loop allows up to 240.
			Assert.True(f > 100 || slot.meta.getState == SlotMeta.SlotState.Bored);
		}
		Host.MouseUp(at.x, at.y);
		Assert.Equal(SlotMeta.SlotState.Idle, slot.meta.getState);
		// Scratching pays 1 or 2 coins.
		Assert.InRange(GeneralStats.coins.content - coins, 1, 2);
		// Its happy bounce raises both arms, each mirrored.
		Assert.Equal(Cat.CatExpressions.Minihappy, slot.cat.prevExpression);
		Assert.Equal(new Vector3(-1f, 1f, 1f), slot.cat.armLRend.transform.localScale);
		Assert.Equal(new Vector3(1f, 1f, 1f), slot.cat.armRRend.transform.localScale);

		Play.Wait(2.5f);
		long now = Belnoren.Tools.NowSeconds();
		// The next need is scheduled between 59 seconds and twelve hours ahead.
		Assert.InRange(slot.meta.nextSickPref.content, now + 59, now + 12 * 3600);
		Assert.Equal(Cat.CatExpressions.None, slot.cat.prevExpression);
		// Its time has passed.
		slot.meta.nextSickPref.SetValue(now - 1);
		Host.Step(Scenes.Frame);
		Assert.Equal(slot.meta.nextSickStatePref.content, (int)slot.meta.getState);
		Assert.NotEqual(SlotMeta.SlotState.Idle, slot.meta.getState);
		Assert.Equal(Cat.CatExpressions.Angry, slot.cat.prevExpression);
	}

	[Fact]
	public void RenamingKeepsTheNewNameAndRefusesOneOverTheLimit()
	{
		Play.Launch();
		Cat cat = GameControl.instance.leadCat;
		UIController.instance.FocusToCat(cat, GameControl.instance.boat.slots[0]);
		InputField field = CatUIController.instance.nameField;

		field.text = "Captain";
		// onEndEdit is invoked by hand, as the field itself does when an edit ends.
		field.onEndEdit.Invoke(field.text);
		Assert.Equal("Captain", cat.meta.GetName());
		// One character over the limit is refused, and the field reverts to the kept name.
		field.text = new string('x', field.characterLimit + 1);
		field.onEndEdit.Invoke(field.text);
		Assert.Equal("Captain", cat.meta.GetName());
		Assert.Equal("Captain", field.text);
	}

	[Fact]
	public void ABottleOpenedForShellsBringsTheChestInAndATapPaysItsPrizesOneAPopupTheCoinsDoubledOnceByAVideo()
	{
		Play.Launch();
		BottleSlots slots = BottleSlots.instance;
		BottleSystem.instance.TapBottle();
		slots.SlotButton(0);
		Assert.True(slots.popup.activeSelf);
		// With no hard coins, opening now leads to the market, and Escape returns to Main.
		slots.OpenNowPopup();
		Assert.Equal(UIState.Market, UIController.uiState);
		Play.Wait(0.5f);
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Assert.Equal(UIState.Main, UIController.uiState);

		// Exactly 6 hard coins pay for opening now, leaving 0.
		GeneralStats.AddHard(6);
		slots.OpenNowPopup();
		Assert.Equal(0, GeneralStats.hardCoins.content);
		Assert.False(slots.CheckSlotFull(0));
		Assert.Equal(1, GeneralStats.openedBottles.content);
		Transform boat = GameControl.instance.boat.transform;
		// The boat starts off to the right, beyond x 5.9, and sails in to x 1 within about five
		// seconds.
		Assert.True(boat.position.x > 5.9f);
		// The sea scrolls under the arriving boat.
		Transform sea = GameControl.instance.currentZone.sea[0];
		float seaX = sea.position.x;
		Play.Wait(1f);
		Assert.NotEqual(seaX, sea.position.x);
		Play.Wait(4.1f);
		Assert.Equal(1f, boat.position.x, 3);
		Assert.True(GameControl.instance.currentZone.waitingPick);

		// A video must be available for the popup to offer the coins' video.
		IronSourceHost.MakeRewardedVideoAvailable();
		// Tapping the chest at the origin pays the first prize of 50 coins; the wood comes with a
		// later popup.
		Play.Tap(Vector3.zero);
		Assert.Equal(50, GeneralStats.coins.content);
		Assert.Equal(0, GeneralStats.wood.content);
		// The coins' video pays double once: the doubled popup offers no second video.
		FishingPopup.instance.PubliButton();
		// The video adds 100 more, the 50 doubled, for 150 in all, and the popup then shows 100.
		Assert.Equal(150, GeneralStats.coins.content);
		Play.Wait(0.5f);
		Assert.Equal("100", FishingPopup.instance.numberText.text);
		Assert.False(FishingPopup.instance.getMoreButton.activeSelf);
		// Each Nice press moves to the next prize: the first adds 50 wood, and the second ends the
		// chest and returns to Main.
		FishingPopup.instance.NiceButton();
		Play.Wait(0.1f);
		Assert.Equal(50, GeneralStats.wood.content);
		FishingPopup.instance.NiceButton();
		Play.Wait(0.1f);
		Assert.False(UIController.chestPrize);
		Assert.Equal(UIState.Main, UIController.uiState);
	}
}
