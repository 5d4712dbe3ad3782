using System;
using UnityEngine;
using Xunit;

// Relics: the timed grant to a seated cat, the zones that found relics unlock, and the shell paid
// for sharing a new one.
public class RelicTests
{
	[Fact]
	public void AfterTheRelicDelayARelicIsGivenToAnOccupiedSlotAndATapOnItsCatHandsItOver()
	{
		Play.Launch();
		((CatMeta)Scenes.Cats.allMetas[1]).AddUnique();
		Play.Upgrade();
		BoatSlot[] slots = GameControl.instance.boat.slots;
		Assert.False(slots[1].meta.hasRelic);

		// Two relic delays (12 h each) have passed; the first one found no seated cat to pick yet.
		RelicSystem.initialPoint.SetValue(Belnoren.Tools.NowSeconds() - 2 * 12 * 3600);
		// The grant is checked once a wall-clock second.
		for (DateTime end = DateTime.Now.AddSeconds(3); !slots[1].meta.hasRelic && DateTime.Now < end;)
			Host.Step(Scenes.Frame);
		Assert.True(slots[1].meta.hasRelic);
		Assert.False(slots[0].meta.hasRelic);

		int shells = GeneralStats.hardCoins.content;
		Play.Tap(slots[1].cat.bodyRend.transform.position);
		Play.Wait(0.1f);
		Assert.False(slots[1].meta.hasRelic);
		RelicPopup popup = UnityEngine.Object.FindObjectOfType<RelicPopup>();
		Assert.Equal(UIState.PopUp, UIController.uiState);
		Assert.Equal(1, RelicSystem.TotalRelics());
		Assert.Equal(Localization.GetText("relicnames", 0), popup.titleText.text);
		popup.Share();
		popup.Share();
		Play.Wait(0.1f);
		Assert.Equal(shells + 1, GeneralStats.hardCoins.content);
	}

	[Fact]
	public void FoundRelicsUnlockEachZoneAtItsThresholdAndShowItsLevelPopup()
	{
		Play.Launch();
		RelicMeta first = (RelicMeta)Scenes.Relics.allMetas[3];
		Assert.True(first.AddOne());
		Assert.False(first.AddOne());
		Assert.Equal(1, GeneralStats.zoneMetas[1].state.content);
		Play.Wait(0.5f);
		LevelPopup popup = UnityEngine.Object.FindObjectOfType<LevelPopup>();
		Assert.Equal(Localization.GetText("zones", 1), popup.titleText.text);

		// Zone 2 needs five relics.
		for (int i = 4; i < 7; i++)
			Assert.False(((RelicMeta)Scenes.Relics.allMetas[i]).AddOne());
		Assert.Equal(-1, GeneralStats.zoneMetas[2].state.content);
		Assert.True(((RelicMeta)Scenes.Relics.allMetas[30]).AddOne());
		Assert.Equal(1, GeneralStats.zoneMetas[2].state.content);
	}

	[Fact]
	public void SharingANewRelicPaysOneShellOnce()
	{
		Play.Launch();
		RelicMeta relic = (RelicMeta)Scenes.Relics.allMetas[0];
		int shells = GeneralStats.hardCoins.content;
		RelicPopup popup = PopupPool.Instance.ReusePopup<RelicPopup>();
		popup.PrepareForRelic(relic, true, true);
		popup.Share();
		Assert.Equal(shells, GeneralStats.hardCoins.content);
		Play.Wait(0.1f);
		Assert.Equal(shells + 1, GeneralStats.hardCoins.content);
		Assert.False(popup.shell.activeSelf);

		popup.Share();
		popup.Close();
		popup = PopupPool.Instance.ReusePopup<RelicPopup>();
		popup.PrepareForRelic((RelicMeta)Scenes.Relics.allMetas[1], true, true);
		Assert.False(popup.shell.activeSelf);
		popup.Share();
		Play.Wait(0.1f);
		Assert.Equal(shells + 1, GeneralStats.hardCoins.content);
	}
}
