using UnityEngine;

/// <summary>
/// A zone's boat at one level, with a slot for each cat it carries (level + 1 of them). A boat
/// with spAnim sails in by its own animation; the others are moved by Zone.
/// </summary>
public class Boat : MonoBehaviour {
	public BoatSlot[] slots;
	public BoatAnim spAnim;
	/// <summary>
	/// Speed of the parallax while the boat sails in.
	/// </summary>
	public float animSpeed = 4f;

	[HideInInspector]
	public BoatMeta meta;

	public void SlotsVisible(bool _visible) {
		foreach (BoatSlot s in slots) {
			s.rend.enabled = _visible;
		}
	}

	/// <summary>
	/// Reloads every slot's meta from what is saved, dropping what editing left in it.
	/// </summary>
	public void CleanSlotsMetas() {
		foreach (BoatSlot s in slots) {
			s.meta.Refresh();
		}
	}
}
