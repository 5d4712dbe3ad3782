using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pages of an editor: the sailors in use and the ones left. The used page has a cell for each
/// seat of the boat, in the seats' order. A tap on a cell picks its sailor; the next tap, on a seat
/// or on the trash, moves it there. Each move is saved at once, and the pages are filled again.
/// </summary>
public abstract class EditPager : MonoBehaviour {
	public PageFiller usedPageFillerEdit;
	public PageFiller unusedPageFillerEdit;

	/// <summary>
	/// How far from a cell, a seat or the trash a tap still lands on it, in world units.
	/// </summary>
	const float reach = 0.5f;

	ScrollerCell picked;

	/// <summary>
	/// Run when the editor closes: no skin stays marked as changed.
	/// </summary>
	public void CleanDirtyMeta() {
		foreach (Meta meta in GeneralStats.skinMetaList.allMetas) {
			((SkinMeta)meta).isDirty = false;
		}
	}

	void Start() {
		GameControl.instance.boat.SlotsVisible(true);
		Refill();
	}

	void Update() {
		if (UIController.uiState != UIState.Editing || !Input.GetMouseButtonUp(0)) return;

		Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		ScrollerCell cell = CellAt(usedPageFillerEdit, p);
		if (cell == null) cell = CellAt(unusedPageFillerEdit, p);

		if (cell == null && picked != null) {
			BoatSlot[] slots = GameControl.instance.boat.slots;
			for (int i = 0; i < slots.Length; i++) {
				if (Vector2.Distance(slots[i].transform.position, p) < reach) Drop(picked, i);
			}
			if (Vector2.Distance(trash.transform.position, p) < reach) Trash(picked);
			Refill();
		}
		picked = cell;
	}

	ScrollerCell CellAt(PageFiller _page, Vector2 _p) {
		foreach (ScrollerCell c in _page.itemTransformList) {
			if ((c.itemCat != null || c.itemSkin != null) && Vector2.Distance(c.transform.position, _p) < reach) return c;
		}
		return null;
	}

	/// <summary>
	/// Gives the cells' sailors back and fills the pages again.
	/// </summary>
	void Refill() {
		foreach (PageFiller page in new PageFiller[] { usedPageFillerEdit, unusedPageFillerEdit }) {
			foreach (ScrollerCell c in page.itemTransformList) {
				SailorPool.ReturnSailor(c.itemCat, c.itemSkin);
				c.itemCat = null;
				c.itemSkin = null;
			}
		}
		Fill();
		usedPageFillerEdit.UpdatePage();
		unusedPageFillerEdit.UpdatePage();
	}

	/// <summary>
	/// The seat a cell of the used page stands for; -1 for a cell of the unused page.
	/// </summary>
	protected int Seat(ScrollerCell _cell) {
		return usedPageFillerEdit.itemTransformList.IndexOf(_cell);
	}

	protected abstract Image trash { get; }

	/// <summary>
	/// Puts the sailors in the empty cells.
	/// </summary>
	protected abstract void Fill();

	/// <summary>
	/// Moves the sailor of _cell to the seat _seat.
	/// </summary>
	protected abstract void Drop(ScrollerCell _cell, int _seat);

	/// <summary>
	/// Takes the sailor of _cell off its seat.
	/// </summary>
	protected abstract void Trash(ScrollerCell _cell);
}
