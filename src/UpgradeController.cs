using UnityEngine;

/// <summary>
/// The boat upgrade menu that UIController.ShowUpgradeMenu opens.
/// </summary>
public class UpgradeController : Interface {
	public static UpgradeController instance;

	/// <summary>
	/// Pointed at the upgrade by NewTutorial while the first upgrade is affordable.
	/// </summary>
	public GameObject upgradeArrow;

	void Awake() {
		instance = this;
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
		MelvovexAudio.WEvent("swipe", 0f, 1f, 1f);
		UIController.instance.HideEditMenu();
		base.Back();
		Destroy(gameObject);
	}
}
