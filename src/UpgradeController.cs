using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The boat upgrade menu that UIController.ShowUpgradeMenu opens.
/// </summary>
public class UpgradeController : Interface {
	public static UpgradeController instance;

	/// <summary>
	/// Pointed at the upgrade by NewTutorial while the first upgrade is affordable.
	/// </summary>
	public GameObject upgradeArrow;

	void Awake() {
		instance = this;
	}

	void Start() {
		Suscribe();
	}

	/// <summary>
	/// The menu's upgrade button. When coins and wood cover the current level's cost it takes both,
	/// closes the menu and builds the next level: the smoke appears and Open raises the level under
	/// it. If not, the store opens and the costs are refreshed when it closes. A boat at level 3
	/// has nothing left to buy.
	/// </summary>
	public void UpgradeButton() {
		BoatMeta boat = GameControl.instance.boat.meta;
		if (boat.state.content >= 3)
			return;
		int coins = boat.r_coinCosts[boat.state.content].content;
		int wood = boat.r_woodCosts[boat.state.content].content;
		if (coins <= GeneralStats.coins.content && wood <= GeneralStats.wood.content) {
			GeneralStats.AddCoins(-coins);
			GeneralStats.AddWood(-wood);
			// Closed first: HideEditMenu pops EditingBoat only while it is the state, and Open
			// leaves it for AnimationStatic until the smoke has cleared and Main is entered.
			Back();
			UIController.instance.UpgradeActive(true, false);
			UIController.instance.Open();
		} else {
			Market m = GameControl.instance.OpenStore(0);
			UnityEvent e = new UnityEvent();
			e.AddListener(UpgradePager.instance.UpdateUpgradePanels);
			m.callbackList.Add(e);
		}
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);
		base.Suscribe();
	}

	public override void Back() {
		MelvovexAudio.WEvent("button", 0f, 1f, 1f);
		MelvovexAudio.WEvent("swipe", 0f, 1f, 1f);
		UIController.instance.HideEditMenu();
		base.Back();
		Destroy(gameObject);
	}
}
