/*
 * Saves an object with one SecureDataManager and reads it with a new manager on the same key, so
 * the values must come back from the save folder. A key never saved gives default fields: 0 and
 * null.
 */
using System;
using System.IO;
using SecPlayerPrefs;
using Xunit;

public class SecureDataTests
{
	public class Stats
	{
		public int coins;
		public string boat;
	}

	[Fact]
	public void SavedObjectLoadsBackInANewManagerAndMissingKeyGivesDefault()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));

		new SecureDataManager<Stats>("stats").Save(new Stats { coins = 120, boat = "raft" });

		Stats loaded = new SecureDataManager<Stats>("stats").Get();
		Assert.Equal(120, loaded.coins);
		Assert.Equal("raft", loaded.boat);
		Stats missing = new SecureDataManager<Stats>("other").Get();
		Assert.Equal(0, missing.coins);
		Assert.Null(missing.boat);
	}
}
