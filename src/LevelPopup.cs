/*
 * Popup naming an opened zone: subscribing pushes it on the Android back stack, and Back plays a
 * click, tells UIController and hides it.
 */
using UnityEngine.UI;

/// <summary>
/// Tells that a zone has opened.
/// </summary>
public class LevelPopup : Popup {
	public Text titleText;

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

	public void Zone(int _zone) {
		titleText.text = Localization.GetText("zones", _zone);
	}
}
