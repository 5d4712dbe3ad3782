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
