using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as a player's launch does, on saved state of its own.</summary>
public static class Play
{
	/// <summary>
	/// A first launch on a new device: empty saves, loading screen, intro, then Main (_onFrame after
	/// each frame), where the back key closes the month's season popup.
	/// </summary>
	public static void Launch(Action _onFrame = null)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Assert.True(Scenes.Launch(_onFrame));
		Wait(0.1f);
		Assert.True(SeasonPopup.instance.active);
		Host.KeyDown(KeyCode.Escape);
		Wait(0.1f);
	}

	/// <summary>Steps frames for the given game seconds.</summary>
	public static void Wait(float _seconds)
	{
		for (float t = 0; t < _seconds; t += Scenes.Frame)
			Host.Step(Scenes.Frame);
	}

	/// <summary>Screen pixels of a world point, through the main camera.</summary>
	public static Vector2 ScreenOf(Vector3 _world)
	{
		Camera cam = Camera.main;
		float unit = cam.orthographicSize / (Screen.height / 2f);
		return new Vector2(Screen.width / 2f + (_world.x - cam.transform.position.x) / unit, Screen.height / 2f + (_world.y - cam.transform.position.y) / unit);
	}

	/// <summary>A tap at a world point: press for a frame, release for a frame.</summary>
	public static void Tap(Vector3 _world)
	{
		Vector2 at = ScreenOf(_world);
		Host.MouseDown(at.x, at.y);
		Host.Step(Scenes.Frame);
		Host.MouseUp(at.x, at.y);
		Host.Step(Scenes.Frame);
	}

	/// <summary>
	/// Buys the boat's next level as a player does: earns its coins and wood, opens the upgrade menu,
	/// presses its button and waits until the construction has ended (the smoke has cleared, Main).
	/// </summary>
	public static void Upgrade()
	{
		BoatMeta boat = GameControl.instance.boat.meta;
		GeneralStats.AddCoins(boat.r_coinCosts[boat.state.content].content);
		GeneralStats.AddWood(boat.r_woodCosts[boat.state.content].content);
		UIController.instance.ShowUpgradeMenu();
		UpgradeController.instance.UpgradeButton();
		for (int f = 0; f < 600 && UIController.uiState == UIState.AnimationStatic; f++)
			Host.Step(Scenes.Frame);
		Assert.Equal(UIState.Main, UIController.uiState);
	}
}
