using UnityEngine;

/// <summary>
/// Blocks touches while an ad plays: ActiveVeilWithTimer raises it until DisableVeil, or until
/// the timer runs out so a lost callback cannot leave the game blocked.
/// </summary>
public class Veil : MonoBehaviour {
	public static Veil instance;
	public GameObject veil;
	float timer = 0;

	void Awake() {
		instance = this;
	}

	public void ActiveVeilWithTimer(float _seconds) {
		veil.SetActive(true);
		timer = _seconds;
	}

	public void DisableVeil() {
		veil.SetActive(false);
		timer = 0;
	}

	void Update() {
		if (timer > 0) {
			timer -= Time.unscaledDeltaTime;
			if (timer <= 0) {
				DisableVeil();
			}
		}
	}
}
