/// <summary>
/// A pooled popup PopupInstance.GetPopupType names for the tag "Box"; the cats box of the HUD
/// (BoxCatsHUD) opens it.
/// </summary>
public class BoxPopup : Popup {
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
}
