using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>A tap at a world point, in screen pixels through the main camera.</summary>
	static void Tap(float _x, float _y)
	{
		Camera cam = Camera.main;
		float unit = cam.orthographicSize / (Screen.height / 2f);
		float px = (_x - cam.transform.position.x) / unit + Screen.width / 2f, py = (_y - cam.transform.position.y) / unit + Screen.height / 2f;
		Host.MouseDown(px, py);
		Host.Step(Scenes.Frame);
		Host.MouseUp(px, py);
		Host.Step(Scenes.Frame);
	}

	[Fact]
	public void TapInsideANewlyUnlockedZoneEntersItSeatsItsCatAndStartsAShoal()
	{
		Play.Launch();
		ZoneMeta zone = GeneralStats.zoneMetas[1];
		zone.state.SetValue(1);
		UIController.instance.MapButton();
		Play.Wait(0.5f);

		Tap(-1.5f, 2.5f);

		Assert.Equal(1, GeneralStats.currentZone.content);
		Assert.Equal(0, zone.state.content);
		Assert.Same(zone, GameControl.instance.loadedZone);
		Assert.Equal(zone.zoneCat.id, zone.boat.slots[0].catIdPref.content);
		Assert.Same(zone.zoneCat, GameControl.instance.leadCat.meta);
		Assert.True(ShoalSystem.UsesShoal(1) > 0);
		Assert.True(MapController.instance == null);
	}

	[Fact]
	public void TapOnTheNextLockedZoneOffersItAndUnlockNowTakesItsShellsOrOpensTheStore()
	{
		Play.Launch();
		UIController.instance.MapButton();
		Play.Wait(0.5f);
		MapController map = MapController.instance;

		Tap(-1f, 2f);
		Assert.True(map.popup.activeSelf);
		Assert.Equal("0/" + RelicMeta.relicsToZone[0], map.popupRelicsBarText.text);
		Assert.Equal(0, GeneralStats.currentZone.content);

		map.UnlockNowPopup();
		Play.Wait(0.5f);
		Assert.True(Market.instance != null);
		Assert.True(GeneralStats.zoneMetas[1].state.content < 0);
		Market.instance.Back();
		Play.Wait(1f);

		GeneralStats.AddHard(MapController.r_zonePrices[0].content + 2);
		map.UnlockNowPopup();
		Assert.Equal(2, GeneralStats.hardCoins.content);
		Assert.Equal(1, GeneralStats.currentZone.content);
		Assert.Equal(0, GeneralStats.zoneMetas[1].state.content);
		Assert.Same(GeneralStats.zoneMetas[1], GameControl.instance.loadedZone);
	}

	[Fact]
	public void SwipePastTheThresholdTowardsAnUnlockedNeighbourChangesZoneAndAShortDragDoesNot()
	{
		Play.Launch();
		GeneralStats.zoneMetas[1].state.SetValue(0);

		Swipe(0.3f);
		Assert.Equal(0, GeneralStats.currentZone.content);

		Swipe(1.5f);
		Assert.Equal(1, GeneralStats.currentZone.content);
		Assert.Same(GeneralStats.zoneMetas[1], GameControl.instance.loadedZone);
	}

	/// <summary>Press on the swipe area (its pointer-down runs StartSwipe), drag left by the given world units, release.</summary>
	static void Swipe(float _left)
	{
		float unit = Camera.main.orthographicSize / (Screen.height / 2f);
		float x = Screen.width / 2f, y = Screen.height / 2f;
		Host.MouseDown(x, y);
		UIController.instance.StartSwipe();
		Host.Step(Scenes.Frame);
		for (int i = 1; i <= 10; i++)
		{
			Host.MouseMove(x - _left / unit * i / 10f, y);
			Host.Step(Scenes.Frame);
		}
		Host.MouseUp(x - _left / unit, y);
		Host.Step(Scenes.Frame);
		Play.Wait(1f);
	}
}
