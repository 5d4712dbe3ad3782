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

	/// <summary>
	/// Until the rod's first fix, the cat showing up leads the tutorial to the rod and the map
	/// (step 24).
	/// </summary>
	void Update() {
		// Step 12 is first asked for (prepareTutorial), then shown (tutorialWait): the cat waits for both.
		bool show = !tutorialWait && !Fishing.prepareTutorial && Fishing.GetCurrentZoneProg() <= 0f;
		if (panel.activeSelf != show) {
			panel.SetActive(show);
			if (show && !GeneralStats.firstFixDone.content)
				NewTutorial.instance.PrepareFor(24);
		}
	}
}
