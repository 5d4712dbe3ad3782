using UnityEngine;

/// <summary>
/// Asks whether to leave the game; the back key on the main screen opens it.
/// </summary>
public class QuitPopUp : Popup {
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

	/// <summary>
	/// The confirm button: leaves the game.
	/// </summary>
	public void Quit() {
		Application.Quit();
	}
}
