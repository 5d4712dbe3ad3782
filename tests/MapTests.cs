/*
 * Plays zone changes from the map and the main screen. On the map, a tap enters a zone or offers
 * to unlock it. Unlock now pays shells (hard coins) or opens the store. On the main screen, a
 * horizontal swipe moves to an unlocked neighbouring zone. Zone state is 1 for newly unlocked, 0
 * once entered, and negative while locked.
 */
using UnityEngine;
using Xunit;

public class MapTests
{
	[Fact]
	public void TapInsideANewlyUnlockedZoneEntersItSeatsItsCatAndStartsAShoal()
	{
		Play.Launch();
		ZoneMeta zone = GeneralStats.zoneMetas[1];
		zone.state.SetValue(1);
		UIController.instance.MapButton();
		Play.Wait(0.5f);

		// Entering a newly unlocked zone must set its state to 0, make it current and loaded, seat
		// its zoneCat in seat 0 as lead, start a shoal, and close the map.
		Play.Tap(new Vector3(-1.5f, 2.5f));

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

		// The tap on locked zone 1 opens the offer popup showing 0 of relicsToZone[0] relics and
		// leaves the current zone unchanged.
		Play.Tap(new Vector3(-1f, 2f));
		Assert.True(map.popup.activeSelf);
		Assert.Equal("0/" + RelicMeta.relicsToZone[0], map.popupRelicsBarText.text);
		Assert.Equal(0, GeneralStats.currentZone.content);

		// With too few shells, unlock now opens the Market instead and the zone stays locked; Back
		// closes the store again.
		map.UnlockNowPopup();
		Play.Wait(0.5f);
		Assert.True(Market.instance != null);
		Assert.True(GeneralStats.zoneMetas[1].state.content < 0);
		Market.instance.Back();
		Play.Wait(1f);

		// Adding the price plus 2 must leave exactly 2 shells after paying, since price + 2 -
		// price = 2, and must load zone 1.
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

		// A drag of 0.3 world units must not change zone, while 1.5 must move to unlocked zone 1,
		// so the threshold lies between those two distances.
		Swipe(0.3f);
		Assert.Equal(0, GeneralStats.currentZone.content);

		Swipe(1.5f);
		Assert.Equal(1, GeneralStats.currentZone.content);
		Assert.Same(GeneralStats.zoneMetas[1], GameControl.instance.loadedZone);
	}

	/// <summary>Press on the swipe area (its pointer-down runs StartSwipe), drag left by the given world units, release.</summary>
	static void Swipe(float _left)
	{
		Vector3 centre = Camera.main.transform.position;
		// Both ends of the drag are screen points taken from the camera centre and the point _left
		// world units to its left; y stays fixed.
		Vector2 from = Play.ScreenOf(centre), to = Play.ScreenOf(centre - Vector3.right * _left);
		Host.MouseDown(from.x, from.y);
		UIController.instance.StartSwipe();
		Host.Step(Scenes.Frame);
		// Ten moves, each 10% further along the line, spread the drag over frames as a real drag
		// would be.
		for (int i = 1; i <= 10; i++)
		{
			Host.MouseMove(Mathf.Lerp(from.x, to.x, i / 10f), from.y);
			Host.Step(Scenes.Frame);
		}
		Host.MouseUp(to.x, to.y);
		Host.Step(Scenes.Frame);
		// The final wait lets any zone change finish before the caller asserts.
		Play.Wait(1f);
	}
}
