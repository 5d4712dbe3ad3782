using UnityEngine;

/// <summary>
/// A zone's marks on the map: whether it is open, and whether its boat waits for the player.
/// </summary>
public class MapZoneUI : MonoBehaviour {
	public GameObject unlockedUI;
	public GameObject upgradeImage;

	/// <summary>
	/// The upgrade mark follows the map badge of UIController: a zone just made available
	/// (state 1), or an open zone whose boat's next level the player can pay.
	/// </summary>
	public void PrepareForZone(int _zone) {
		ZoneMeta zone = GeneralStats.zoneMetas[_zone];
		unlockedUI.SetActive(zone.state.content >= 0);
		upgradeImage.SetActive(zone.state.content == 1
			|| (zone.state.content >= 0 && zone.boat.state.content < 3
			&& zone.boat.r_coinCosts[zone.boat.state.content].content <= GeneralStats.coins.content
			&& zone.boat.r_woodCosts[zone.boat.state.content].content <= GeneralStats.wood.content));
	}
}
