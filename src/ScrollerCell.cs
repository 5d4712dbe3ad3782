using UnityEngine;

/// <summary>
/// One cell of an editor page, holding the pooled sailor it shows. The editors give the sailor
/// back to SailorPool before they are destroyed.
/// </summary>
public class ScrollerCell : MonoBehaviour {
	public Cat itemCat;
	public Skin itemSkin;
}
