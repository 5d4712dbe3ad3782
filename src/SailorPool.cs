using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lends out cats, mannequins and skins and takes them back, so they are built once. A cat is
/// built from cats[meta.index], a skin from skins[meta.index]; what is in the pool waits inactive
/// under the pool.
/// </summary>
public class SailorPool : MonoBehaviour {
	static SailorPool instance;

	public Cat[] cats;
	public Cat maniqui;
	public Skin[] skins;

	List<Cat> freeCats = new List<Cat>();
	List<Cat> freeManiquis = new List<Cat>();
	List<Skin> freeSkins = new List<Skin>();

	void Awake() {
		instance = this;
	}

	public static Cat GetCat(CatMeta _meta) {
		Cat cat = instance.freeCats.Find(c => c.meta == _meta);
		if (cat != null) {
			instance.freeCats.Remove(cat);
		} else {
			cat = Instantiate(instance.cats[_meta.index]);
			cat.meta = _meta;
		}
		cat.gameObject.SetActive(true);
		return cat;
	}

	public static Cat GetManiqui() {
		Cat cat;
		if (instance.freeManiquis.Count > 0) {
			cat = instance.freeManiquis[0];
			instance.freeManiquis.RemoveAt(0);
		} else {
			cat = Instantiate(instance.maniqui);
		}
		cat.gameObject.SetActive(true);
		return cat;
	}

	public static Skin GetSkin(SkinMeta _meta) {
		Skin skin = instance.freeSkins.Find(s => s.meta == _meta);
		if (skin != null) {
			instance.freeSkins.Remove(skin);
		} else {
			skin = Instantiate(instance.skins[_meta.index]);
			skin.meta = _meta;
		}
		skin.gameObject.SetActive(true);
		return skin;
	}

	/// <summary>
	/// Takes back a cat or a mannequin, and the skin it wears.
	/// </summary>
	public static void ReturnCat(Cat _cat) {
		Skin worn = _cat.TakeSkin();
		if (worn != null) ReturnSkin(worn);
		_cat.transform.SetParent(instance.transform);
		_cat.gameObject.SetActive(false);
		(_cat.meta == null ? instance.freeManiquis : instance.freeCats).Add(_cat);
	}

	/// <summary>
	/// A skin already back in the pool is left there.
	/// </summary>
	public static void ReturnSkin(Skin _skin) {
		if (!_skin.gameObject.activeSelf) return;
		_skin.transform.SetParent(instance.transform);
		_skin.gameObject.SetActive(false);
		instance.freeSkins.Add(_skin);
	}

	/// <summary>
	/// Takes back a cat with its skin; either may be missing.
	/// </summary>
	public static void ReturnSailor(Cat _cat, Skin _skin) {
		if (_cat != null) ReturnCat(_cat);
		if (_skin != null) ReturnSkin(_skin);
	}
}
