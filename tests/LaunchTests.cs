/*
 * Launches the game twice on one fresh save folder and checks that only the first launch passes
 * through the intro, ending on the main screen with the boat shown.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchPlaysTheIntroThenMainAndASecondLaunchSkipsIt()
	{
		// A new temp folder as UNITY_PERSISTENT_DATA_PATH gives a save with nothing recorded yet,
		// so the first launch is a true first launch.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		bool intro = false;
		// The callback runs on each launch frame and ORs in whether the IntroFX state and an
		// IntroFX object were seen together. The second launch's callback uses ||, so seeing
		// either one alone fails it.
		Assert.True(Scenes.Launch(() => intro |= UIController.uiState == UIState.IntroFX && UnityEngine.Object.FindObjectOfType<IntroFX>() != null));
		Assert.True(intro);
		// InitEntry.instance still points to the destroyed component: Unity's == null reports it
		// gone, while its managed tex field keeps the last loading text.
		Assert.Equal("Loading... 99%", InitEntry.instance.tex.text);
		Assert.True(InitEntry.instance == null);
		Assert.Equal(UIState.Main, UIController.uiState);
		Assert.True(GameControl.instance.boat.gameObject.activeSelf);
		Assert.True(UnityEngine.Object.FindObjectOfType<IntroFX>() == null);

		intro = false;
		Assert.True(Scenes.Launch(() => intro |= UIController.uiState == UIState.IntroFX || UnityEngine.Object.FindObjectOfType<IntroFX>() != null));
		Assert.False(intro);
		Assert.True(GameControl.instance.boat.gameObject.activeSelf);
	}
}
