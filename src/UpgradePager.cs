using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what the current boat's next level costs, in white when the player can pay it and in
/// red when not.
/// </summary>
public class UpgradePager : MonoBehaviour {
	public static UpgradePager instance;

	public Text coinCost;
	public Text woodCost;

	void Awake() {
		instance = this;
		UpdateUpgradePanels();
	}

	/// <summary>
	/// Called again when the store closes, as coins and wood may have changed there. A boat at
	/// level 3 has no next level and keeps its texts.
	/// </summary>
	public void UpdateUpgradePanels() {
		BoatMeta boat = GameControl.instance.boat.meta;
		if (boat.state.content < 3) {
			int coins = boat.r_coinCosts[boat.state.content].content;
			int wood = boat.r_woodCosts[boat.state.content].content;
			coinCost.text = coins.ToString();
			coinCost.color = coins <= GeneralStats.coins.content ? Color.white : Color.red;
			woodCost.text = wood.ToString();
			woodCost.color = wood <= GeneralStats.wood.content ? Color.white : Color.red;
		}
	}
}
