using UnityEngine;

/// <summary>
/// A seat on a boat: the cat sitting in it, the slot's saved meta and the seat's sprite.
/// </summary>
public class BoatSlot : MonoBehaviour {
	public SpriteRenderer rend;

	[HideInInspector]
	public Cat cat;
	[HideInInspector]
	public SlotMeta meta;

	void Update() {
		// Zone's share seat holds a cat but no meta.
		if (cat == null || meta == null) return;
		if (meta.CheckNextSick()) GameControl.instance.CheckMohinos();
	}

	/// <summary>
	/// Sits _cat on this seat, drawn just above the seat's sprite.
	/// </summary>
	public void SetupCat(Cat _cat) {
		cat = _cat;
		cat.transform.SetParent(transform);
		cat.transform.localPosition = Vector3.zero;
		cat.transform.localScale = Vector3.one;
		cat.SetupLayer(rend.sortingLayerName);
		cat.SetupOrder(rend.sortingOrder + 1);
	}
}
