/// <summary>
/// A pooled popup PopupInstance.GetPopupType names for the tag "Box".
/// </summary>
public class BoxPopup : Popup {
}
