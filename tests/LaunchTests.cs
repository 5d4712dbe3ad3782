using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void LoadingScreenLoadsMainAndTheGameStarts()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		UIController.uiState = UIState.PreGame;
		Scenes.Start();
		InitEntry loader = InitEntry.instance;
		for (int i = 0; i < 3600 && UIController.uiState != UIState.Main; i++)
			Host.Step(Scenes.Frame);
		Assert.Equal(UIState.Main, UIController.uiState);
		Assert.Equal("Loading... 99%", loader.tex.text);
		Assert.True(loader == null);
		Assert.True(Curtain.instance == null);
	}

	[Fact]
	public void FirstLaunchPlaysTheIntroThenMainAndASecondLaunchSkipsIt()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		bool intro = false;
		Assert.True(Scenes.Launch(() => intro |= UIController.uiState == UIState.IntroFX && UnityEngine.Object.FindObjectOfType<IntroFX>() != null));
		Assert.True(intro);
		Assert.Equal(UIState.Main, UIController.uiState);
		Assert.True(GameControl.instance.boat.gameObject.activeSelf);
		Assert.True(UnityEngine.Object.FindObjectOfType<IntroFX>() == null);

		intro = false;
		Assert.True(Scenes.Launch(() => intro |= UIController.uiState == UIState.IntroFX || UnityEngine.Object.FindObjectOfType<IntroFX>() != null));
		Assert.False(intro);
		Assert.True(GameControl.instance.boat.gameObject.activeSelf);
	}
}
