using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board of the daily quests. It wobbles when new quests arrive.
/// </summary>
public class QuestsBoard : MonoBehaviour {
	public static QuestsBoard instance;

	public Gelatina gelatina;
	public GameObject chestTimer;
	public Text coinsText;
	public int coinsCost;

	void Awake() {
		instance = this;
	}

	public void SetChestActiveTimer(bool _mode) {
		chestTimer.SetActive(_mode);
	}

	/// <summary>
	/// Called again when the store closes: the price shows white when the player can pay it and
	/// red when not.
	/// </summary>
	public void UpdateCoinsColor() {
		coinsText.color = coinsCost <= GeneralStats.coins.content ? Color.white : Color.red;
	}
}
