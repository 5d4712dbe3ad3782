using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as a player's launch does, on saved state of its own.</summary>
public static class Play
{
	/// <summary>A first launch on a new device: empty saves, loading screen, intro, then Main.</summary>
	public static void Launch()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Assert.True(Scenes.Launch());
	}

	/// <summary>Steps frames for the given game seconds.</summary>
	public static void Wait(float _seconds)
	{
		for (float t = 0; t < _seconds; t += Scenes.Frame)
			Host.Step(Scenes.Frame);
	}
}
