using UnityEngine;

/// <summary>
/// The closet pages of the main menu. The popup it shows clears both flags when it closes.
/// </summary>
public class ClosetPager : MonoBehaviour {
	public static ClosetPager instance;
	public static bool isOnPopup;

	[HideInInspector]
	public bool isShowingPopup;

	void Awake() {
		instance = this;
	}
}
