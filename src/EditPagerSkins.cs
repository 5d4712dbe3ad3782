using UnityEngine.UI;

/// <summary>
/// The pages of the skin editor: the boat's seated cats in the skins they wear, and the owned
/// skins, which count as seen once shown. instance is set only while that editor is open.
/// </summary>
public class EditPagerSkins : EditPager {
	public static EditPagerSkins instance;

	void Awake() {
		instance = this;
	}

	protected override Image trash {
		get { return EditorController.instance.trash; }
	}

	protected override void Fill() {
		BoatSlot[] slots = GameControl.instance.boat.slots;
		for (int i = 0; i < slots.Length && i < usedPageFillerEdit.itemTransformList.Count; i++) {
			SlotMeta seat = slots[i].meta;
			if (seat.cat != null) usedPageFillerEdit.itemTransformList[i].Setup(SailorPool.GetCat(seat.cat), seat.skin != null ? SailorPool.GetSkin(seat.skin) : null);
		}
		int n = 0;
		foreach (SkinMeta skin in GeneralStats.idSkins.Values) {
			if (!skin.IsLocked() && n < unusedPageFillerEdit.itemTransformList.Count) {
				skin.CleanNew();
				unusedPageFillerEdit.itemTransformList[n++].Setup(null, SailorPool.GetSkin(skin));
			}
		}
	}

	/// <summary>
	/// A skin of the unused page goes on the cat seated in _seat, unless every owned copy is in use.
	/// </summary>
	protected override void Drop(ScrollerCell _cell, int _seat) {
		BoatSlot slot = GameControl.instance.boat.slots[_seat];
		if (Seat(_cell) >= 0 || slot.cat == null || _cell.itemSkin.meta.left <= 0) return;
		SkinMeta skin = _cell.itemSkin.meta;
		TakeOff(slot);
		skin.Equipped();
		skin.isDirty = true;
		slot.meta.skinIdPref.SetValue(skin.id);
		slot.meta.Refresh();
		slot.SetupCat(slot.cat);
	}

	protected override void Trash(ScrollerCell _cell) {
		if (Seat(_cell) >= 0) TakeOff(GameControl.instance.boat.slots[Seat(_cell)]);
	}

	void TakeOff(BoatSlot _slot) {
		if (_slot.meta.skin == null) return;
		_slot.meta.skin.Removed();
		_slot.meta.skin.isDirty = true;
		_slot.meta.skinIdPref.SetValue(-1);
		_slot.meta.Refresh();
		SailorPool.ReturnSkin(_slot.cat.TakeSkin());
	}
}
