using UnityEngine;
using Xunit;

// Fishing as the player fishes: a cast, a bite, the hit that lands the fish, its reward popup, and
// the zone's fish limit.
public class FishingTests
{
	static readonly Vector3 Water = new Vector3(0f, -3f, 0f);

	[Fact]
	public void TapsCastAndLandFishUntilTheZoneIsFishedOut()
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
}
