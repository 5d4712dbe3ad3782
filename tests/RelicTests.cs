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
	public void GrantsGoToEachZonesFreeSeatAndAZoneWithNoRelicLeftLosesItsGrant()
	{
		Play.Launch();
		((CatMeta)Scenes.Cats.allMetas[8]).AddUnique();
		((CatMeta)Scenes.Cats.allMetas[9]).AddUnique();
		Play.Upgrade();
		GeneralStats.zoneMetas[1].state.SetValue(1);
		UIController.instance.MapButton();
		Play.Wait(0.5f);
		Play.Tap(new Vector3(-1.5f, 2.5f));
		Play.Wait(4.5f);
		Play.Upgrade();
		SlotMeta seat0 = GeneralStats.allBoats[0].slots[1], seat1 = GeneralStats.allBoats[1].slots[1];

		// Three relic delays: the first found no seat picked yet, the other two go one to each zone.
		RelicSystem.initialPoint.SetValue(Belnoren.Tools.NowSeconds() - 3 * 12 * 3600);
		for (DateTime end = DateTime.Now.AddSeconds(3); !(seat0.hasRelic && seat1.hasRelic) && DateTime.Now < end;)
			Host.Step(Scenes.Frame);
		Assert.True(seat0.hasRelic);
		Assert.True(seat1.hasRelic);

		// Every relic of zone 1 found: its grant goes, zone 0's stays.
		for (int i = 24; i < 48; i++)
			((RelicMeta)Scenes.Relics.allMetas[i]).AddOne();
		for (DateTime end = DateTime.Now.AddSeconds(2); seat1.hasRelic && DateTime.Now < end;)
			Host.Step(Scenes.Frame);
		Assert.False(seat1.hasRelic);
		Assert.True(seat0.hasRelic);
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
