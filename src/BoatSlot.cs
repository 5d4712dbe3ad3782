using UnityEngine;

/// <summary>
/// A seat on a boat: the cat sitting in it, the slot's saved meta and the seat's sprite. A tap on
/// the seated cat hands over the relic waiting at the seat, or else focuses the cat.
/// </summary>
public class BoatSlot : MonoBehaviour {
	public SpriteRenderer rend;

	[HideInInspector]
	public Cat cat;
	[HideInInspector]
	public SlotMeta meta;
	/// <summary>
	/// The touch under way began on the seated cat, on the main screen and not fishing; Fishing
	/// then leaves its release alone.
	/// </summary>
	[HideInInspector]
	public bool pressed;

	/// <summary>
	/// How near the cat's body, in world units, a touch is on the cat.
	/// </summary>
	const float tapDistance = .75f;

	void Update() {
		// Zone's share seat holds a cat but no meta.
		if (cat == null || meta == null) return;
		if (meta.CheckNextSick()) GameControl.instance.CheckMohinos();

		if (Input.GetMouseButtonDown(0))
			pressed = UIController.uiState == UIState.Main && !Fishing.ingame && OnCat();
		if (!pressed || !Input.GetMouseButtonUp(0) || UIController.swipeLocked || UIController.uiState != UIState.Main || !OnCat())
			return;

		if (!meta.hasRelic) {
			UIController.instance.FocusToCat(cat, this);
			return;
		}
		RelicMeta relic = RelicSystem.GetRelicFromZone(meta.number / 4);
		RelicSystem.RemoveRelicGiven(meta.number);
		RelicSystem.RefreshNextRelicCat();
		if (relic == null) return;
		// Queued before AddOne, so the level popup of a zone the relic unlocks follows it.
		UIController.instance.queue.Add(delegate {
			MelvovexAudio.WEvent("popup");
			PopupPool.Instance.ReusePopup<RelicPopup>().PrepareForRelic(relic, true, true);
		});
		relic.AddOne();
	}

	bool OnCat() {
		return Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), cat.bodyRend.transform.position) < tapDistance;
	}

	/// <summary>
	/// Sits _cat on this seat, in the skin worn there, drawn just above the seat's sprite.
	/// </summary>
	public void SetupCat(Cat _cat) {
		cat = _cat;
		cat.transform.SetParent(transform);
		cat.transform.localPosition = Vector3.zero;
		cat.transform.localScale = Vector3.one;
		if (meta != null && meta.skin != null) cat.SetupSkin(SailorPool.GetSkin(meta.skin));
		cat.SetupLayer(rend.sortingLayerName);
		cat.SetupOrder(rend.sortingOrder + 1);
	}
}
