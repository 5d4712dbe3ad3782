using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BoatUpgradeTests
{
	[Fact]
	public void UpgradeLoadsTheNewBoatSeatsAFreeCatAndTheLastSeatGetsANeed()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Assert.True(Scenes.Launch());
		GameControl game = GameControl.instance;
		Boat before = game.boat;
		CatMeta tom = (CatMeta)Scenes.Cats.allMetas[1];
		tom.AddUnique();

		UIController.instance.UpgradeActive(true, false);
		UIController.instance.Open();

		Assert.NotSame(before, game.boat);
		Assert.Equal(1, game.boat.meta.state.content);
		Assert.Same(tom, game.boat.slots[1].cat.meta);
		Assert.Equal(tom.id, game.boat.meta.slots[1].catIdPref.content);
		Assert.NotEqual(SlotMeta.SlotState.Idle, game.boat.meta.slots[game.boat.slots.Length - 1].getState);
		Assert.Equal(UIState.AnimationStatic, UIController.uiState);
		for (int i = 0; i < 300 && UIController.uiState != UIState.Main; i++)
			Host.Step(Scenes.Frame);
		Assert.Equal(UIState.Main, UIController.uiState);
	}
}
