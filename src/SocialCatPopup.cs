using UnityEngine;

/// <summary>
/// Offers a cat for the player's social steps; PrepareForHappyHop shows the offer tied to
/// installing the maker's other game.
/// </summary>
public class SocialCatPopup : Popup {
	public static SocialCatPopup instance;

	public GameObject happyHop;

	void Awake() {
		instance = this;
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);
		base.Suscribe();
	}

	public override void Back() {
		MelvovexAudio.WEvent("button");
		UIController.instance.ClosedMenu();
		gameObject.SetActive(false);
		active = false;
		base.Back();
	}

	public void PrepareForHappyHop() {
		happyHop.SetActive(true);
	}
}
