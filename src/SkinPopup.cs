using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a skin on a pooled mannequin.
/// </summary>
public class SkinPopup : Popup {
	public Canvas canvas;
	public Text titleText;
	public Transform catContainer;
	public ParticleSystem confeti;

	private Cat cat;
	private Skin skin;

	/// <summary>
	/// Taken in Awake and restored on every reuse, since ForceSortingOrder may have changed them.
	/// </summary>
	private int initialSorting;
	private string initialLayer;

	void Awake() {
		canvas.worldCamera = Camera.main;
		initialSorting = canvas.sortingOrder;
		initialLayer = canvas.sortingLayerName;
	}

	public override void OnPopupReuse() {
		ForceSortingOrder(initialSorting, initialLayer);
		base.OnPopupReuse();
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);
		base.Suscribe();
	}

	/// <summary>
	/// The mannequin and skin go back to the pool, so PrepareFor takes fresh ones.
	/// </summary>
	public override void Back() {
		MelvovexAudio.WEvent("button");
		UIController.instance.ClosedMenu();
		SailorPool.ReturnSailor(cat, skin);
		cat = null;
		skin = null;
		gameObject.SetActive(false);
		active = false;
		base.Back();
	}

	public void ForceSortingOrder(int _order, string _layer) {
		canvas.sortingOrder = _order;
		canvas.sortingLayerName = _layer;
	}

	/// <summary>
	/// Only the skin and _bought (a first copy: confetti and the prize sounds) change what shows;
	/// the other arguments keep the callers' form.
	/// </summary>
	public void PrepareFor(SkinMeta _meta, bool _bought, bool _flag3, bool _flag4, bool _flag5, bool _flag6, bool _adapt, bool _showReward, int _rewardType, int _rewardNameId) {
		titleText.text = _meta.GetName();
		skin = SailorPool.GetSkin(_meta);
		cat = SailorPool.GetManiqui();
		cat.SetupSkin(skin);
		cat.transform.SetParent(catContainer);
		// One order above the canvas, so the mannequin draws over the popup.
		cat.SetupOrder(canvas.sortingOrder + 1);
		cat.SetupLayer(canvas.sortingLayerName);
		cat.transform.localScale = Vector3.one;
		cat.transform.localPosition = Vector3.zero;
		confeti.gameObject.SetActive(_bought);
		if (_bought) {
			MelvovexAudio.WEvent("open_gacha");
			MelvovexAudio.WEvent("open_gacha_new");
		}
	}
}
