using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cats box of the HUD. NewTutorial switches its pointer on at step 9; the box's button
/// opens the box popup.
/// </summary>
public class BoxCatsHUD : MonoBehaviour {
	public static bool activatePatusa;

	public Image patusa;

	void Update() {
		patusa.enabled = activatePatusa;
		if (activatePatusa) {
			// The same 0 to -75 bob as the tutorial's other arrows.
			patusa.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}
	}

	/// <summary>
	/// The box's button, on the main screen: opens the box popup, and the tutorial's pointer has
	/// done its job.
	/// </summary>
	public void BoxButton() {
		if (UIController.uiState == UIState.Main) {
			activatePatusa = false;
			PopupPool.Instance.ReusePopup<BoxPopup>();
		}
	}
}
