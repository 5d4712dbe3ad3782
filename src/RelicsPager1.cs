using UnityEngine;

/// <summary>
/// The relic collection, opened full screen from a relic popup or the menu.
/// </summary>
public class RelicsPager1 : Interface {
	public static RelicsPager1 instance;

	/// <summary>
	/// Set while a relic popup opened from here shows; the popup clears it when it closes.
	/// </summary>
	[HideInInspector]
	public bool isShowingPopup;

	/// <summary>
	/// The relic whose popup opened the collection, shown again when the collection closes.
	/// </summary>
	private RelicMeta exitMeta;
	private bool exitNewRelic;
	private bool exitForceConfetti;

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

	public void OnExitPopupMeta(RelicMeta _meta, bool _newRelic, bool _forceConfetti) {
		exitMeta = _meta;
		exitNewRelic = _newRelic;
		exitForceConfetti = _forceConfetti;
	}

	public override void Back() {
		MelvovexAudio.WEvent("button");
		UIController.instance.ClosedMenu();
		base.Back();
		Destroy(gameObject);
		if (exitMeta != null) {
			// It comes back as it was when its collection button was pressed, without the sounds
			// it played the first time.
			PopupPool.Instance.ReusePopup<RelicPopup>().PrepareForRelic(exitMeta, exitNewRelic, true, true, exitForceConfetti);
		}
	}
}
