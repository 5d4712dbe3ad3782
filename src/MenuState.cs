/// <summary>
/// Whether the main menu is showing; MenuController.menuState holds it.
/// </summary>
public enum MenuState {
	Hidden,
	Shown
}
