using UnityEngine.UI;

/// <summary>
/// The pages of the cat editor: the boat's seated cats, and the owned cats seated on no boat.
/// </summary>
public class EditPagerCats : EditPager {
	protected override Image trash {
		get { return CatEditorController.instance.trash; }
	}

	protected override void Fill() {
		BoatSlot[] slots = GameControl.instance.boat.slots;
		for (int i = 0; i < slots.Length && i < usedPageFillerEdit.itemTransformList.Count; i++) {
			if (slots[i].meta.cat != null) usedPageFillerEdit.itemTransformList[i].Setup(SailorPool.GetCat(slots[i].meta.cat), null);
		}
		int n = 0;
		foreach (CatMeta cat in GeneralStats.idCats.Values) {
			if (cat.state.content != 0 && cat.used == 0 && n < unusedPageFillerEdit.itemTransformList.Count) {
				unusedPageFillerEdit.itemTransformList[n++].Setup(SailorPool.GetCat(cat), null);
			}
		}
	}

	/// <summary>
	/// The cat leaves its seat, if it has one, and sits in _seat; the cat seated there goes to the bench.
	/// Seat 0 is never left empty: its cat is the lead cat, who fishes.
	/// </summary>
	protected override void Drop(ScrollerCell _cell, int _seat) {
		if (Seat(_cell) == 0 && _seat != 0) return;
		CatMeta cat = _cell.itemCat.meta;
		Unseat(Seat(_cell));
		Unseat(_seat);
		GameControl.instance.SetCat(SailorPool.GetCat(cat), _seat);
		GeneralStats.RefreshSkinUsage();
	}

	protected override void Trash(ScrollerCell _cell) {
		if (Seat(_cell) == 0) return;
		Unseat(Seat(_cell));
		GeneralStats.RefreshSkinUsage();
	}

	void Unseat(int _seat) {
		if (_seat < 0) return;
		BoatSlot slot = GameControl.instance.boat.slots[_seat];
		if (slot.cat == null) return;
		SailorPool.ReturnCat(slot.cat);
		slot.cat = null;
		slot.meta.catIdPref.SetValue(-1);
		slot.meta.Refresh();
		GameControl.instance.leadCat = GameControl.instance.boat.slots[0].cat;
	}
}
