using DeltaDNA;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Fishing as the player fishes: a cast, a bite, the hit that lands the fish, its reward popup, the
// zone's fish limit and the tired cat's fixes for it, the shells fished for a shell quest and the
// bottle that floats in again.
public class FishingTests
{
	static readonly Vector3 Water = new Vector3(0f, -3f, 0f);

	[Fact]
	public void TapsCastAndLandFishUntilTheZoneIsFishedOutThenShellsFixTheRod()
	{
		Play.Launch();
		int qty = 10 * GeneralStats.NPCsMultiplier(), caught = 0;
		void Landed()
		{
			Play.Wait(3f);
			caught++;
			Assert.Equal(caught * qty, GeneralStats.coins.content + GeneralStats.wood.content);
			Assert.Equal(qty.ToString(), FishingPopup.instance.numberText.text);
			FishingPopup.instance.NiceButton();
			Play.Wait(0.2f);
		}

		// The first catch is led by the tutorial's bubble: a tap to begin, one to cast, one once a fish bit.
		for (int tap = 0; tap < 2; tap++)
		{
			Play.Wait(0.6f);
			NewTutorial.instance.TutorialTap();
		}
		Play.Wait(2.5f);
		Assert.Equal(UIState.Playing, UIController.uiState);
		NewTutorial.instance.TutorialTap();
		Landed();

		// Then a tap on the water casts; a hit before the bite loses the fish.
		Play.Tap(Water);
		Assert.Equal(UIState.Playing, UIController.uiState);
		Play.Tap(Water);
		Assert.Equal(UIState.Main, UIController.uiState);
		Assert.Equal(qty, GeneralStats.coins.content + GeneralStats.wood.content);

		while (caught < 10)
		{
			Play.Wait(0.2f);
			Play.Tap(Water);
			Play.Wait(2.5f);
			Play.Tap(Water);
			Landed();
		}

		// The zone is fished out: the cat says so and a tap no longer casts.
		Assert.Equal(Localization.GetText("tutorial", 24), NewTutorial.instance.bubbleText.text);
		Play.Tap(Water);
		Assert.Equal(UIState.Main, UIController.uiState);

		// The tired cat's shell fix: with too few shells the store opens; paid, the zone is full
		// again once the refill's moment has passed.
		FishLimitCatUI fix = TiredCat();
		fix.HardButton();
		Assert.Equal(UIState.Market, UIController.uiState);
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(2f);
		GeneralStats.AddHard(5);
		fix.HardButton();
		Assert.Equal(0, GeneralStats.hardCoins.content);
		Assert.Equal(1, Fishing.fishLimitRefills.content);
		Assert.True(GeneralStats.firstFixDone.content);
		Play.Tap(Water);
		Assert.False(fix.panel.activeSelf);
		Assert.Equal(UIState.Main, UIController.uiState);
		Play.Wait(1f);
		Play.Tap(Water);
		Assert.Equal(UIState.Playing, UIController.uiState);
	}

	[Fact]
	public void AVideoFixesTheRodOnceAHalfDay()
	{
		Play.Launch();
		for (int tap = 0; tap < 3; tap++)
		{
			Play.Wait(tap < 2 ? 0.6f : 2.5f);
			NewTutorial.instance.TutorialTap();
		}
		Play.Wait(3f);
		FishOut();
		FishLimitCatUI fix = TiredCat();
		Assert.False(fix.videoButton.activeSelf);
		IronSourceHost.MakeRewardedVideoAvailable();
		Play.Wait(0.1f);
		Assert.True(fix.videoButton.activeSelf);
		fix.VideoButton();
		Play.Wait(6f);
		Assert.Equal(1f, Fishing.GetCurrentZoneProg());
		Assert.True(Fishing.fishLimitVideo.content);

		// The second video fix of the half day is neither offered nor taken; the next half day's is.
		FishOut();
		IronSourceHost.MakeRewardedVideoAvailable();
		Play.Wait(0.1f);
		Assert.False(fix.videoButton.activeSelf);
		fix.VideoButton();
		Play.Wait(6f);
		Assert.Equal(0f, Fishing.GetCurrentZoneProg());
		DailySystem.startTime.SetValue(DailySystem.startTime.content - 12 * 3600);
		Play.Wait(1.5f);
		Assert.True(fix.videoButton.activeSelf);
		fix.VideoButton();
		Play.Wait(6f);
		Assert.Equal(1f, Fishing.GetCurrentZoneProg());
	}

	/// <summary>Casts and lands fish until the zone has none left.</summary>
	static void FishOut()
	{
		while (Fishing.GetCurrentZoneProg() > 0f)
		{
			FishingPopup.instance.NiceButton();
			Play.Wait(0.2f);
			Play.Tap(Water);
			Play.Wait(2.5f);
			Play.Tap(Water);
			Play.Wait(3f);
		}
		FishingPopup.instance.NiceButton();
		Play.Wait(0.2f);
	}

	/// <summary>The tired cat, the first time: the tutorial's steps 12, 24 and 25 tapped through.</summary>
	static FishLimitCatUI TiredCat()
	{
		FishLimitCatUI cat = Object.FindObjectOfType<FishLimitCatUI>();
		for (int tap = 0; tap < 4; tap++)
		{
			NewTutorial.instance.TutorialTap();
			Play.Wait(1f);
		}
		Assert.True(cat.panel.activeSelf);
		return cat;
	}

	[Fact]
	public void ATapOnAPopupOpenedDuringACastLandsNothingUntilItIsClosed()
	{
		Play.Launch();
		GeneralStats.timesFished.SetValue(1);
		Play.Wait(2f);
		Play.Tap(Water);
		Play.Wait(2.5f);
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Assert.True(Object.FindObjectOfType<QuitPopUp>().active);
		Play.Tap(Water);
		Assert.Equal(1, GeneralStats.timesFished.content);

		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Play.Tap(Water);
		Assert.Equal(2, GeneralStats.timesFished.content);
	}

	[Fact]
	public void CatchesBringShellsUntilTheShellQuestIsDoneAndTheBottleBackOnceItIsPickedUp()
	{
		// A save past the tutorial's two catches, signed in, its first quest to fish shells (each
		// tier's quest 2) and a relic shoal of one catch at zone 0.
		Play.Launch();
		GeneralStats.timesFished.SetValue(2);
		DailySystem.quests[0].SetValue(2);
		PlayerPrefs.SetInt("shoalType0", 2);
		PlayerPrefs.SetInt("shoalUses0", 1);
		GCenter.Initialize();
		Host.Step(Scenes.Frame);
		var progress = PlayGamesPlatform.Instance.progress;

		// The bottle is picked up, once, and opened for shells; the quests count from then on.
		BottleSystem.instance.TapBottle();
		BottleSystem.instance.TapBottle();
		Assert.False(BottleSlots.instance.CheckSlotFull(1));
		GeneralStats.AddHard(6);
		BottleSlots.instance.SlotButton(0);
		BottleSlots.instance.OpenNowPopup();
		Assert.Equal(100, progress["YOUR_ACHIEVEMENT_ID_1"]);
		Play.Wait(5f);
		// A tap on the chest, then its prizes, each with the tutorial's veil.
		Play.Tap(Vector3.zero);
		for (int prize = 0; prize < 2; prize++)
		{
			Play.Wait(0.6f);
			NewTutorial.instance.TutorialTap();
			Play.Wait(0.1f);
			FishingPopup.instance.NiceButton();
		}

		// Every third catch brings two shells, shown as fished, until the quest is done; the first
		// catch is the shoal's relic. Each catch moves the fishing achievements.
		for (int c = 0; c < 10 && !DailySystem.QuestFinished(0); c++)
		{
			Play.Wait(1f);
			int shells = GeneralStats.hardCoins.content;
			Play.Tap(Water);
			Play.Wait(2.5f);
			Play.Tap(Water);
			Play.Wait(1f);
			Assert.Equal(GeneralStats.timesFished.content * 2, progress["YOUR_ACHIEVEMENT_ID_5"]);
			if (GeneralStats.hardCoins.content > shells)
				Assert.Equal(Localization.GetText("fished_popup", 1), FishingPopup.instance.topText.text);
			for (int popup = 0; popup < 3 && UIController.uiState == UIState.PopUp; popup++)
			{
				Host.KeyDown(KeyCode.Escape);
				Play.Wait(0.2f);
			}
		}
		Assert.True(DailySystem.QuestFinished(0));
		Assert.Single(DDNA.Instance.events, e => e.name == "firstShellFished");
		Assert.Contains(DDNA.Instance.events, e => e.name == "fishedFirstRelic");

		// A catch brought the bottle back: picked up, it waits in the slot left empty.
		BottleSystem.instance.TapBottle();
		Assert.True(BottleSlots.instance.CheckSlotFull(0));
		Assert.Equal(2, GeneralStats.newCycleBottlesFished.content);
	}
}
