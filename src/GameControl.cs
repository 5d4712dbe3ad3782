using UnityEngine;

/// <summary>
/// Holds the scene: the zone on show, its boat with the cats seated in it, the fishing and the
/// store. The boat of a zone is loaded from boatPrefabs at zone * 4 + the level it shows.
/// </summary>
public class GameControl : MonoBehaviour {
	public static GameControl instance;

	public Zone currentZone;
	public Fishing fishing;
	public CraftSmoke craftSmoke;
	public Boat[] boatPrefabs;
	public Market storePrefab;
	/// <summary>
	/// Two a month: January's at 0 and 1, December's at 22 and 23.
	/// </summary>
	public SkinMeta[] seasonalSkins;

	[HideInInspector]
	public Boat boat;
	[HideInInspector]
	public ZoneMeta loadedZone;
	/// <summary>
	/// The cat of slot 0, the one that fishes.
	/// </summary>
	[HideInInspector]
	public Cat leadCat;

	void Awake() {
		instance = this;
	}

	public void Initialize() {
		RefreshZone(GeneralStats.currentZone.content, true);
	}

	/// <summary>
	/// Loads the zone's boat and seats the cats its slots hold. The zone already loaded is only
	/// loaded again when forced.
	/// </summary>
	public void RefreshZone(int _zone, bool _force = false) {
		ZoneMeta zone = GeneralStats.zoneMetas[_zone];
		if (!_force && zone == loadedZone && boat != null)
			return;

		if (boat != null) {
			foreach (BoatSlot s in boat.slots) {
				if (s.cat != null) SailorPool.ReturnCat(s.cat);
				s.cat = null;
			}
			Destroy(boat.gameObject);
		}

		loadedZone = zone;
		boat = Instantiate(boatPrefabs[_zone * 4 + zone.boat.equipedState.content]);
		boat.meta = zone.boat;
		for (int i = 0; i < boat.slots.Length; i++) {
			boat.slots[i].meta = zone.boat.slots[i];
			if (boat.slots[i].meta.cat != null)
				boat.slots[i].SetupCat(SailorPool.GetCat(boat.slots[i].meta.cat));
		}
		leadCat = boat.slots[0].cat;
		CheckMohinos();
	}

	/// <summary>
	/// Seats the cat in slot _slot of the boat and saves it there.
	/// </summary>
	public void SetCat(Cat _cat, int _slot) {
		boat.slots[_slot].SetupCat(_cat);
		boat.meta.slots[_slot].catIdPref.SetValue(_cat.meta.id);
		boat.meta.slots[_slot].Refresh();
		_cat.meta.Equipped();
		if (_slot == 0) leadCat = _cat;
	}

	/// <summary>
	/// Opens the store over the scene, scrolled to the section _pos (see Market.GoTo).
	/// </summary>
	public Market OpenStore(int _pos) {
		Market store = Instantiate(storePrefab);
		UIController.instance.ChangeState(UIState.Market);
		store.GoTo(_pos);
		return store;
	}

	/// <summary>
	/// Shows what each seated cat needs: a cat whose slot is not idle sulks, and a dirty one shows
	/// its dirt. Before Initialize there is no boat yet.
	/// </summary>
	public void CheckMohinos() {
		if (boat == null) return;
		foreach (BoatSlot s in boat.slots) {
			if (s.cat == null) continue;
			s.cat.Sulk(s.meta.getState != SlotMeta.SlotState.Idle);
			if (s.cat.dirtyRend != null)
				s.cat.dirtyRend.enabled = s.meta.getState == SlotMeta.SlotState.Dirty;
		}
	}

	/// <summary>
	/// Gives the skins won by installing the other app (wasHopInstalled) once the player has it.
	/// </summary>
	public void CheckUnlocks() {
		if (!GeneralStats.wasHopInstalled.content)
			return;
		foreach (Meta m in GeneralStats.skinMetaList.allMetas) {
			SkinMeta skin = (SkinMeta)m;
			if (skin.achievementType == SkinMeta.Achievement.InstallHappyHop && skin.IsLocked())
				skin.AddUnique();
		}
	}

	/// <summary>
	/// Breathing idle: squashes and stretches _go around the uniform scale _z between _min and _max,
	/// _speed radians a second. Returns the timer to pass in next frame.
	/// </summary>
	public float Idle(GameObject _go, float _z, float _time, float _min, float _max, float _speed) {
		_time = (_time + Time.deltaTime * _speed) % (Mathf.PI * 2);
		float lp = (Mathf.Sin(_time) + 1) / 2f;
		_go.transform.localScale = new Vector3(_z * Mathf.Lerp(_min, _max, lp), _z * Mathf.Lerp(_max, _min, lp), _z);
		return _time;
	}
}
