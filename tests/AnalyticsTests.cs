/*
 * Checks session analytics across a pause. A quick pause and resume sends no session event.
 * Resuming with the stored session timer backdated past five minutes sends one session event with
 * the old count, raises the total and starts a new session ID.
 */
using System.Globalization;
using System.Linq;
using Belnoren;
using DeltaDNA;
using UnityEngine;
using Xunit;

// What the game reports to analytics: sessions (trades: StoreTests).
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
		// Backdating the timer by 301 s puts it one second past five minutes.
		PlayerPrefs.SetString("analytics_timerSession", (Tools.NowSeconds() - 301).ToString(CultureInfo.InvariantCulture));
		Host.ApplicationPause(false);
		GameEvent ended = Assert.Single(EventsSince(from), e => e.name == "session");
		Assert.Equal(sessions, ended.parameters["sessionCount"]);
		Assert.Equal(sessions + 1, StaticAnalytics.totalSessions.content);
		Assert.NotEqual(session, DDNA.Instance.sessionID);
	}
}
