using UnityEngine;

/// <summary>
/// The tired cat shown while the zone's fishing limit is used up.
/// </summary>
public class FishLimitCatUI : MonoBehaviour {
	/// <summary>
	/// Set by NewTutorial while its step 12 explains the limit; the cat waits until that step is
	/// tapped.
	/// </summary>
	public static bool tutorialWait;

	public GameObject panel;

	void Update() {
		bool show = !tutorialWait && Fishing.GetCurrentZoneProg() <= 0f;
		if (panel.activeSelf != show) {
			panel.SetActive(show);
		}
	}
}
