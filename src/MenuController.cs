using UnityEngine;

/// <summary>
/// The main menu that UIController.ShowMenu opens over the main screen.
/// </summary>
public class MenuController : Interface {
	public static MenuController instance;

	/// <summary>
	/// Static, so it is read while no menu exists: Shown from the moment a menu wakes until it
	/// closes.
	/// </summary>
	public static MenuState menuState = MenuState.Hidden;

	void Awake() {
		instance = this;
		menuState = MenuState.Shown;
	}

	void Start() {
		Suscribe();
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);
		base.Suscribe();
	}

	public override void Back() {
		MelvovexAudio.WEvent("button", 0f, 1f, 1f);
		menuState = MenuState.Hidden;
		UIController.instance.ClosedMenu();
		base.Back();
		Destroy(gameObject);
	}
}
