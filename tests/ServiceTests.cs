using System;
using System.Globalization;
using Area730.Notifications;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The device and sign-in services: the reminders the game schedules and Google Play.
public class ServiceTests
{
	static Notification Pending(int _id) => AndroidNotifications.scheduled.Find(n => n.id == _id);

	[Fact]
	public void RemindersAreScheduledAtStartUpAndRescheduledAsTheGameChanges()
	{
		Play.Launch();
		foreach (int id in new[] { 100, 101, 102, 103, 104, 5 })
			Assert.NotNull(Pending(id));
		Assert.Equal(TimeSpan.FromDays(28), Pending(104).delay);
		Assert.Null(Pending(40));
		Assert.Null(Pending(90));
		Assert.Null(Pending(50));

		// A cat seated for the relics, a bottle in its slot and zone 0 fished out just now.
		((CatMeta)Scenes.Cats.allMetas[1]).AddUnique();
		Play.Upgrade();
		BottleSystem.instance.TapBottle();
		PlayerPrefs.SetInt("zoneFished0", 10);
		PlayerPrefs.SetString("zoneEmptied0", Belnoren.Tools.NowSeconds().ToString(CultureInfo.InvariantCulture));
		// Before the rod's first fix, a zone fished out brings the tutorial's rod and map steps, which hold the game until tapped.
		for (int tap = 0; tap < 2; tap++)
		{
			Play.Wait(0.6f);
			NewTutorial.instance.TutorialTap();
		}
		Play.Wait(2f);
		Assert.InRange(Pending(50).delay.TotalSeconds, 3590, 3600);
		Assert.InRange(Pending(90).delay.TotalSeconds, 3590, 3600);

		Assert.True(Scenes.Launch());
		foreach (int id in new[] { 100, 104, 5, 50, 90 })
			Assert.NotNull(Pending(id));
		Assert.Contains("Tom", Pending(40).body);
		Assert.Null(Pending(51));
		BottleSystem.instance.TapBottle();
		Play.Wait(1.1f);
		Assert.NotNull(Pending(51));
	}

	[Fact]
	public void TheLeaderboardSignsInFirstAndThenShows()
	{
		Play.Launch();
		PlayGamesPlatform.Instance.asked.Clear();
		Assert.False(GCenter.logged);

		GCenter.ShowLeaderboard(0);
		Host.Step(Scenes.Frame);
		Assert.True(GCenter.logged);
		Assert.True(Options.connected.content);
		Assert.Equal(new[] { "ShowLeaderboardUI" }, PlayGamesPlatform.Instance.asked);
	}

	[Fact]
	public void CalcPercentsReportsTheAchievementsProgressUntilComplete()
	{
		Play.Launch();
		GCenter.Initialize();
		Host.Step(Scenes.Frame);
		var progress = PlayGamesPlatform.Instance.progress;
		progress.Clear();
		GeneralStats.timesFished.SetValue(25);

		// The first relic unlocks zone 1: the relic and zone achievements, not the fishing ones.
		((RelicMeta)Scenes.Relics.allMetas[0]).AddOne();
		Assert.Equal(100, progress["YOUR_ACHIEVEMENT_ID_2"]);
		Assert.Equal(100, progress["YOUR_ACHIEVEMENT_ID_4"]);
		Assert.Equal(25, progress["YOUR_ACHIEVEMENT_ID_8"]);
		Assert.False(progress.ContainsKey("YOUR_ACHIEVEMENT_ID_5"));

		progress.Clear();
		GCenter.CalcPercents();
		Assert.Equal(50, progress["YOUR_ACHIEVEMENT_ID_5"]);
		Assert.Equal(25, progress["YOUR_ACHIEVEMENT_ID_8"]);
		Assert.False(progress.ContainsKey("YOUR_ACHIEVEMENT_ID_2"));
		Assert.False(progress.ContainsKey("YOUR_ACHIEVEMENT_ID_1"));
	}

	[Fact]
	public void ReportScoreKeepsTheRecordOnlyWhenTheReportSucceeds()
	{
		Play.Launch();
		GCenter.Initialize();
		Host.Step(Scenes.Frame);
		GCenter.ReportScore(40, 0);
		Assert.Equal(40, PlayerPrefs.GetInt("sub_record"));

		// Signed out from the games app: the game still thinks it is signed in, the report fails.
		PlayGamesPlatform.Instance.SignOut();
		GCenter.ReportScore(60, 0);
		Assert.Equal(40, PlayerPrefs.GetInt("sub_record"));
	}
}
