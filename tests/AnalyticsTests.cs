using System.Globalization;
using System.Linq;
using Belnoren;
using DeltaDNA;
using UnityEngine;
using Xunit;

// What the game reports to analytics: sessions and trades.
public class AnalyticsTests
{
	static GameEvent[] EventsSince(int _from) => DDNA.Instance.events.Skip(_from).ToArray();

	[Fact]
	public void ReturningAfterFiveMinutesRecordsTheSessionAndOpensANewOne()
	{
		Play.Launch();
		int sessions = StaticAnalytics.totalSessions.content;
		string session = DDNA.Instance.sessionID;
		int from = DDNA.Instance.events.Count;

		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.DoesNotContain(EventsSince(from), e => e.name == "session");

		Host.ApplicationPause(true);
		PlayerPrefs.SetString("analytics_timerSession", (Tools.NowSeconds() - 301).ToString(CultureInfo.InvariantCulture));
		Host.ApplicationPause(false);
		GameEvent ended = Assert.Single(EventsSince(from), e => e.name == "session");
		Assert.Equal(sessions, ended.parameters["sessionCount"]);
		Assert.Equal(sessions + 1, StaticAnalytics.totalSessions.content);
		Assert.NotEqual(session, DDNA.Instance.sessionID);
	}

	[Fact]
	public void ATradeRecordsItsTradeEvent()
	{
		Play.Launch();
		GeneralStats.AddCoins(100);
		UIController.instance.coinsController.CoinsButton();
		Host.Step(Scenes.Frame);
		int from = DDNA.Instance.events.Count;

		Market.instance.resources[1].BuyButton();
		Assert.Empty(EventsSince(from));
		Market.instance.Exchange();
		GameEvent trade = Assert.Single(EventsSince(from), e => e.name == "tradeCoinToWood");
		Assert.Equal(100, trade.parameters["coinAmount"]);
		Assert.Equal(50, trade.parameters["woodAmount"]);
	}
}
