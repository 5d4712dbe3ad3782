using UnityEngine;

/// <summary>
/// The pages of an editor: the sailors in use and the ones left.
/// </summary>
public class EditPager : MonoBehaviour {
	public PageFiller usedPageFillerEdit;
	public PageFiller unusedPageFillerEdit;

	/// <summary>
	/// Run when the editor closes: no skin stays marked as changed.
	/// </summary>
	public void CleanDirtyMeta() {
		foreach (Meta meta in GeneralStats.skinMetaList.allMetas) {
			((SkinMeta)meta).isDirty = false;
		}
	}
}
