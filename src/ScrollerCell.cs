using UnityEngine;

/// <summary>
/// One cell of an editor page, holding the pooled sailor it shows. The editors give the sailor
/// back to SailorPool before they are destroyed.
/// </summary>
public class ScrollerCell : MonoBehaviour {
	public Cat itemCat;
	public Skin itemSkin;

	/// <summary>
	/// Shows _cat, in _skin when there is one, or _skin alone.
	/// </summary>
	public void Setup(Cat _cat, Skin _skin) {
		itemCat = _cat;
		itemSkin = _skin;
		Transform item = _cat != null ? _cat.transform : _skin.transform;
		item.SetParent(transform);
		item.localPosition = Vector3.zero;
		item.localScale = Vector3.one;
		if (_cat != null && _skin != null) _cat.SetupSkin(_skin);
	}
}
