using System.Linq;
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
		DailySystem.questAmount[0].SetValue(1);
		int[] quests = DailySystem.quests.Select(q => q.content).ToArray();
		int offer = DailySystem.dailyProductsID.prefs[1].content;

		DailySystem.startTime.SetValue(DailySystem.startTime.content - 12 * 3600);
		Play.Wait(1.5f);

		for (int i = 0; i < 3; i++)
		{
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

		DailySystem.QuestEvent(quest.quest, 1);
		Assert.Equal(1, DailySystem.questAmount[2].content);
		Assert.Equal(0, DailySystem.questAmount[0].content);
		Assert.Single(UIController.instance.notificationQueue);

		Play.Wait(0.5f);
		Assert.True(QuestNotification.instance.panel.activeSelf);
		Assert.Equal("1/" + quest.targetQuantityFinal, QuestNotification.instance.quantityText.text);
	}
}
