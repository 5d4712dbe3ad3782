using UnityEngine;

/// <summary>
/// The bubbles that rise around the boat on the main screen; they hide while anything else is on.
/// </summary>
public class BubblePool : MonoBehaviour {
	public static BubblePool instance;

	public GameObject bubbles;

	void Awake() {
		instance = this;
	}

	public void Show() {
		bubbles.SetActive(true);
	}

	public void Hide() {
		bubbles.SetActive(false);
	}
}
