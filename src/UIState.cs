/// <summary>
/// What the main screen is doing; UIController.uiState holds the current one.
/// </summary>
public enum UIState {
	PreGame,
	IntroFX,
	Main,
	Playing,
	Focused,
	Editing,
	EditingBoat,
	Menu,
	MenuFullScreen,
	Market,
	PopUp,
	Animation,
	AnimationStatic,
	PostAnimation,
	Fade
}
