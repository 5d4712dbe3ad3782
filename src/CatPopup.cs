/// <summary>
/// A pooled popup PopupInstance.GetPopupType names for the tag "Cat".
/// </summary>
public class CatPopup : Popup {
}
