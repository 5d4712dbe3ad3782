using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An outfit a cat or a mannequin wears, drawn from sprite parts.
/// </summary>
public class Skin : MonoBehaviour {
	public SpriteRenderer[] rends;

	[HideInInspector]
	public SkinMeta meta;

	List<int> orders;

	void Awake() {
		orders = new List<int>();
		foreach (SpriteRenderer r in rends) orders.Add(r.sortingOrder);
	}

	public void SetupLayer(string _layer) {
		foreach (SpriteRenderer r in rends) r.sortingLayerName = _layer;
	}

	/// <summary>
	/// Each part keeps its place above _order as built.
	/// </summary>
	public void SetupOrder(int _order) {
		for (int i = 0; i < rends.Length; i++) rends[i].sortingOrder = _order + orders[i];
	}
}
