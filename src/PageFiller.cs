using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page of cells in an editor.
/// </summary>
public class PageFiller : MonoBehaviour {
	public List<ScrollerCell> itemTransformList;

	/// <summary>
	/// Shows the cells that hold a sailor and hides the empty ones.
	/// </summary>
	public void UpdatePage() {
		foreach (ScrollerCell c in itemTransformList) {
			c.gameObject.SetActive(c.itemCat != null || c.itemSkin != null);
		}
	}
}
