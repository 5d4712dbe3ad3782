using UnityEngine;

/// <summary>
/// The phase tutorial over GeneralStats.tutorialPhase. The game's guided steps run in NewTutorial;
/// the phase itself only rises through a merged save (its merge keeps the greater), and other code
/// reads it to block menus, the store and fishing in the phases TutorialStep names. The events
/// below reach the tutorial, but no phase this game enters waits for them, so they change nothing.
/// </summary>
public class Tutorial : MonoBehaviour {
	public static Tutorial instance;

	/// <summary>
	/// While the tutorial's veil is up, UIController holds back the popup queue.
	/// </summary>
	public static bool veilActive;

	/// <summary>
	/// The phase the tutorial last read; Director calls PhaseChanged when a merged save differs.
	/// </summary>
	public static int lastPhase;

	void Awake() {
		instance = this;
	}

	public void Initialize() {
		PhaseChanged();
	}

	public void PhaseChanged() {
		lastPhase = GeneralStats.tutorialPhase.content;
	}

	public void ClosedEditor() {
	}

	public void LvlUp() {
	}

	public void OpenBoat() {
	}

	public void OpenEditMenu() {
	}

	public void EnterUpgradeMenu() {
	}

	public void GetQuestReward() {
	}
}
