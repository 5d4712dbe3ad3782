/*
 * Drives the running game through the Play and Host helpers and checks the half-day reset and
 * quest progress through the saved values that DailySystem and GeneralStats expose. Each test
 * starts from Play.Launch and then either sets prefs directly or plays through the UI. It then
 * advances simulated time with Play.Wait so the game's own frames react before the assertions read
 * the prefs back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The half-day cycle of quests, market offers and once-a-cycle flags, and quest progress.
public class DailyTests
{
	[Fact]
	public void ANewHalfDayGivesNewQuestsAndOffersAndClearsTheFlags()
	{
		Play.Launch();
		foreach (PrefBool done in GeneralStats.firstQuestsCompleted.prefs)
			done.SetValue(true);
		DailySystem.spinDone.SetValue(true);
		DailySystem.shareDone.SetValue(true);
		// Quest 0 is given progress 1 here, so the zero checked after the reset shows the reset
		// cleared it, not that it was never set.
		DailySystem.questAmount[0].SetValue(1);
		// The three quest ids and the offer in slot 1 are captured before the clock moves, so the
		// comparisons after the reset have something to differ from.
		int[] quests = DailySystem.quests.Select(q => q.content).ToArray();
		int offer = DailySystem.dailyProductsID.prefs[1].content;

		// Pulling startTime back by 12 * 3600 = 43200 makes the current cycle look half a day old.
		// The 1.5 second wait gives the game frames to notice and roll the cycle over.
		DailySystem.startTime.SetValue(DailySystem.startTime.content - 12 * 3600);
		Play.Wait(1.5f);

		for (int i = 0; i < 3; i++)
		{
			// Every slot must get a different quest id and zero progress; a reroll that happens to
			// pick the same quest as before fails this check.
			Assert.NotEqual(quests[i], DailySystem.quests[i].content);
			Assert.Equal(0, DailySystem.questAmount[i].content);
		}
		Assert.NotEqual(offer, DailySystem.dailyProductsID.prefs[1].content);
		Assert.False(DailySystem.spinDone.content);
		Assert.False(DailySystem.shareDone.content);
	}

	[Fact]
	public void AQuestEventAdvancesTheMatchingQuestAndShowsItsNotification()
	{
		Play.Launch();
		GeneralStats.timesFished.SetValue(2);
		GeneralStats.openedBottles.SetValue(1);
		DailyMeta quest = DailySystem.CurrentQuest(2);

		// QuestEvent with slot 2's quest type and amount 1 must raise only slot 2's count, leaving
		// slot 0 at 0, and must queue exactly one notification.
		DailySystem.QuestEvent(quest.quest, 1);
		Assert.Equal(1, DailySystem.questAmount[2].content);
		Assert.Equal(0, DailySystem.questAmount[0].content);
		Assert.Single(UIController.instance.notificationQueue);

		// Half a second later the queued notification is on screen, reading progress over target,
		// here "1/" plus targetQuantityFinal.
		Play.Wait(0.5f);
		Assert.True(QuestNotification.instance.panel.activeSelf);
		Assert.Equal("1/" + quest.targetQuantityFinal, QuestNotification.instance.quantityText.text);
	}

	[Fact]
	public void TwoCatchesAndThreeOpenedBottlesFinishTheBottleQuestThatTheStorePays()
	{
		Play.Launch();
		for (int tap = 0; tap < 3; tap++)
		{
			Play.Wait(2.6f);
			NewTutorial.instance.TutorialTap();
		}
		Play.Wait(1f);
		FishingPopup.instance.NiceButton();
		Play.Wait(1f);
		NewTutorial.instance.TutorialTap();
		for (int tap = 0; tap < 2; tap++)
		{
			Play.Wait(2.1f);
			Play.Tap(Vector3.zero);
		}
		Play.Wait(1f);
		FishingPopup.instance.NiceButton();
		Assert.Equal(2, GeneralStats.timesFished.content);

		// Each round taps a bottle, adds 6 hard coins, picks slot 0 and uses open-now, then waits
		// and taps through the two prize popups. After three rounds, slot 2's bottle quest must be
		// finished.
		for (int bottle = 0; bottle < 3; bottle++)
		{
			if (bottle > 0)
			{
				// A later launch opens with the offer of the other game: closed with back.
				Assert.True(Scenes.Launch());
				Host.KeyDown(KeyCode.Escape);
				Play.Wait(0.1f);
			}
			BottleSystem.instance.TapBottle();
			GeneralStats.AddHard(6);
			BottleSlots.instance.SlotButton(0);
			BottleSlots.instance.OpenNowPopup();
			Play.Wait(5f);
			Play.Tap(Vector3.zero);
			for (int prize = 0; prize < 2; prize++)
			{
				FishingPopup.instance.NiceButton();
				Play.Wait(0.1f);
			}
		}
		Assert.Equal(QuestType.OpenBell, DailySystem.CurrentQuest(2).quest);
		Assert.True(DailySystem.QuestFinished(2));

		UIController.instance.QuestButton();
		Play.Wait(0.1f);
		int wood = GeneralStats.wood.content, coins = GeneralStats.coins.content;
		// Collecting through the store's QuestButton must mark slot 2 collected. The check sums
		// wood and coins because the test accepts the reward in either one.
		Market.instance.QuestButton(2);
		Assert.True(DailySystem.QuestCollected(2));
		Assert.True(GeneralStats.wood.content + GeneralStats.coins.content > wood + coins);
	}
}
