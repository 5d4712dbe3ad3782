using DeltaDNA;
using UnityEngine;
using Xunit;

// The tutorial's steps as a new player meets them: each starts from the game's own event.
public class TutorialTests
{
	static readonly Vector3 Water = new Vector3(0f, -3f, 0f);

	static NewTutorial Tutorial => NewTutorial.instance;

	/// <summary>Taps on the bubble or veil, each once the step's tap cooldown is over.</summary>
	static void Taps(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Play.Wait(0.6f);
			Tutorial.TutorialTap();
		}
		Play.Wait(0.1f);
	}

	/// <summary>The first catch as the tutorial leads it: begin, cast, hit; its popup; then its two bubbles.</summary>
	static void FirstCatch()
	{
		Taps(2);
		Play.Wait(2.5f);
		Taps(1);
		Play.Wait(1f);
		FishingPopup.instance.NiceButton();
		Taps(2);
	}

	/// <summary>A later catch: a tap casts, a tap once the fish bit lands it, its popup closed.</summary>
	static void Catch()
	{
		Play.Wait(2f);
		Play.Tap(Water);
		Play.Wait(2.5f);
		Play.Tap(Water);
		Play.Wait(1f);
		FishingPopup.instance.NiceButton();
	}

	[Fact]
	public void TheFirstBottleIsPointedOutAndItsChestShowsCoinsAndWoodHoldingTheGameUntilTapped()
	{
		Play.Launch();
		FirstCatch();
		Assert.Equal(Localization.GetText("tutorial", 17), Tutorial.bubbleText.text);

		Vector2 bottle = Play.ScreenOf(BottleSystem.instance.bottle.position);
		Host.MouseMove(bottle.x, bottle.y);
		Taps(1);
		Assert.True(BottleSlots.instance.CheckSlotFull(0));
		Assert.Equal(Localization.GetText("tutorial", 18), Tutorial.bubbleText.text);
		Taps(1);

		GeneralStats.AddHard(6);
		BottleSlots.instance.SlotButton(0);
		BottleSlots.instance.OpenNowPopup();
		Play.Wait(5f);
		Play.Tap(Vector3.zero);
		foreach (int text in new[] { 30, 31 })
		{
			Assert.Equal(Localization.GetText("tutorial", text), Tutorial.veilText.text);
			Assert.Equal(0f, Time.timeScale);
			Taps(1);
			Assert.False(Tutorial.tutorialVeil.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			FishingPopup.instance.NiceButton();
			Play.Wait(0.1f);
		}
	}

	[Fact]
	public void ARelaunchWithTheFirstBottleReadyPointsItOut()
	{
		Play.Launch();
		FirstCatch();
		BottleSystem.instance.TapBottle();
		Taps(1);
		PlayerPrefs.SetString("bottleSlot0", Belnoren.Tools.NowSeconds().ToString());
		Assert.True(Scenes.Launch());
		Play.Wait(0.1f);
		Assert.True(Tutorial.bottleSlotArrow.activeSelf);
		Assert.Equal(Localization.GetText("tutorial", 19), Tutorial.bubbleText.text);
	}

	[Fact]
	public void TheBaitStepsComeWithTheCatchesThatUseTheirBaits()
	{
		Play.Launch();
		FirstCatch();
		Catch();
		Assert.Equal(Localization.GetText("tutorial", 26), Tutorial.veilText.text);
		Assert.Contains(DDNA.Instance.events, e => e.name == "startBaitsTuto");
		Taps(1);
		for (int bait = 0; bait < 3; bait++)
		{
			Assert.Equal(Localization.GetText("tutorial", 27 + bait), Tutorial.veilText.text);
			Assert.Equal("3", Tutorial.baitsQty[bait].text);
			Tutorial.BaitButton();
			Assert.Equal(2, Fishing.baitsQty.prefs[bait].content);
			Assert.False(Tutorial.tutorialVeil.activeSelf);
			Catch();
		}
		Assert.Contains(DDNA.Instance.events, e => e.name == "finishBaitsTuto");
	}

	[Fact]
	public void TheUpgradeHintWaitsUntilTheStoreIsClosed()
	{
		Play.Launch();
		FirstCatch();
		BottleSystem.instance.TapBottle();
		Taps(1);

		UIController.instance.QuestButton();
		BoatMeta boat = GameControl.instance.boat.meta;
		GeneralStats.AddCoins(boat.r_coinCosts[0].content);
		GeneralStats.AddWood(boat.r_woodCosts[0].content);
		Play.Wait(0.5f);
		Assert.False(Tutorial.tutorialVeil.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Assert.Equal(Localization.GetText("tutorial", 34), Tutorial.veilText.text);
		Assert.Equal(0f, Time.timeScale);
		Taps(2);
		Assert.False(Tutorial.tutorialVeil.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// Shown once: the store opened and closed again brings no second hint.
		UIController.instance.QuestButton();
		Play.Wait(0.5f);
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Assert.False(Tutorial.tutorialVeil.activeSelf);
	}
}
