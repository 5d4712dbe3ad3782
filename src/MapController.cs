/*
 * Runs the world map screen: zones are greyed when locked, a tap inside a zone's outline enters it
 * or offers to buy it, and a popup shows relic progress and the hard-coin price of the next zone.
 * Zone state in GeneralStats drives this: below 0 is locked, 1 is unlocked but not yet entered,
 * and 0 is entered. Entering a zone closes and destroys the map, and the first entry after
 * unlocking sets up the zone's cat, boat slot and shoal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapController : Interface {
	public static MapController instance;

	public Canvas canvas;

	public Material defaultMaterial;
	public Material greyScaleMaterial;
	public Color blockedTint;

	public MapZoneController[] zones;

	public Transform[] zone0;
	public Transform[] zone1;
	public Transform[] zone2;
	public Transform[] zone3;
	public Transform[] zone4;
	public Transform[] zone5;
	public Transform[] zone6;
	public Transform[] zone7;

	List<Transform[]> zonesBoundaries;

	public MapZoneUI[] zoneUIs;

	public GameObject popup;
	public Text popupTitle;
	public Image popupRelicsBar;
	public Text popupRelicsBarText;
	public Text popupDescriptionText;
	public Text popupUnlockNowQty;
	public GameObject popupUnlockNowButton;

	/// <summary>
	/// Default prices for zones 1 to 7, indexed by zone minus 1; zone 0 has no price.
	/// </summary>
	static int[] zonePrices = new int[] { 5, 10, 25, 50, 75, 100, 150 };
	public static ServerInt[] r_zonePrices;

	float timer;

	public Image patusa;

	bool popupButtonBlink;

	public void Awake() {
		instance = this;
		canvas.worldCamera = Camera.main;

		Initialize();

		int zonesUnlocked = GeneralStats.GetZonesUnlocked();
		for(int i = 0; i < zoneUIs.Length; i++) {
			// Zones at an index at or above the unlocked count get the grey material.
			zones[i].SetBlocked(i >= zonesUnlocked);
			zoneUIs[i].PrepareForZone(i);
		}
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);

		base.Suscribe();
	}

	public static void Initialize() {
		// Builds the server-backed prices once; later calls keep the existing array.
		if(r_zonePrices == null) {
			r_zonePrices = new ServerInt[zonePrices.Length];
			for (int i = 0; i < zonePrices.Length; i++) {
				r_zonePrices[i] = new ServerInt("zonePrices_" + i.ToString(), zonePrices[i]);
			}
		}
	}

	void Start() {
		Suscribe();

		// Boundary outlines in zone order; the tap test indexes this list by zone number.
		zonesBoundaries = new List<Transform[]>();

		zonesBoundaries.Add(zone0);
		zonesBoundaries.Add(zone1);
		zonesBoundaries.Add(zone2);
		zonesBoundaries.Add(zone3);
		zonesBoundaries.Add(zone4);
		zonesBoundaries.Add(zone5);
		zonesBoundaries.Add(zone6);
		zonesBoundaries.Add(zone7);

		NewTutorial.mapArrow = false;
	}

	private bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

	void Update() {
		timer += Time.deltaTime;
		if(timer > 1f) timer = 0f;

		// The unlock button pulses between 0.9 and 1.1 scale while the price is affordable.
		popupUnlockNowButton.transform.localScale = ( popupButtonBlink ) ? (Vector3.one * (Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)))) : (Vector3.one);

		if(GeneralStats.zoneMetas[1].state.content == 1) {
			patusa.enabled = true;
			patusa.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}else {
			patusa.enabled = false;
		}

		for(int i = 0; i < zoneUIs.Length; i++) {
			zoneUIs[i].unlockedUI.transform.localScale = Vector3.one * ( zoneUIs[i].upgradeImage.activeSelf ? Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)) : 1f);
		}

		// Only zones up to the unlocked count are tested, which includes the next locked zone so
		// that it can be offered for sale.
		if(Input.GetMouseButtonUp(0) && !IsPointerOverUIObject()) {
			int unlockedZones = GeneralStats.GetZonesUnlocked();
			Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			int tappedZone = -1;
			for (int i = 0; i < zonesBoundaries.Count && i <= unlockedZones; i++) {
				bool inside = true;
				for (int j = 0; j < zonesBoundaries[i].Length; j++) {
					// The point is inside when it lies on the non-negative side of every edge,
					// which holds for a convex outline whose points run counterclockwise; points
					// on an edge count as inside. If outlines overlap, the higher zone wins.
					if(Sign(zonesBoundaries[i][j].position, zonesBoundaries[i][(j + 1) % zonesBoundaries[i].Length].position, p) < 0) {
						inside = false;
					}
				}
				if(inside) tappedZone = i;
			}
			if(tappedZone >= 0) {
				BuyZone(tappedZone);
			}
		}
	}

	/// <summary>
	/// Two-dimensional cross product of p1-p3 and p2-p3, ignoring z; its sign tells which side of
	/// the line p1-p2 the point p3 lies on.
	/// </summary>
	float Sign(Vector3 p1, Vector3 p2, Vector3 p3) {
		return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
	}

	public void ChangeZoneButton(int zone) {
		MelvovexAudio.WEvent("button", 0f, 1f, 1f);

		bool needAnim = false;

		GeneralStats.currentZone.SetValue(zone);

		// First entry after unlocking: marks the zone entered, adds its cat to boat slot 0, stamps
		// the dirt time and starts a shoal.
		if(GeneralStats.zoneMetas[zone].state.content == 1) {
			MelvovexAudio.WEvent("open_boat", 0f, 1f, 1f);
			GeneralStats.zoneMetas[zone].state.SetValue(0);
			GeneralStats.zoneMetas[zone].zoneCat.AddUnique();
			GeneralStats.zoneMetas[zone].zoneCat.CleanNew();
			GeneralStats.zoneMetas[zone].boat.lastDirt.SetValue(Belnoren.Tools.NowSeconds());
			GeneralStats.zoneMetas[zone].boat.slots[0].catIdPref.SetValue(GeneralStats.zoneMetas[zone].zoneCat.id);
			GeneralStats.zoneMetas[zone].boat.slots[0].Refresh();
			GeneralStats.zoneMetas[zone].zoneCat.Equipped();
			ShoalSystem.NewShoalAtZone(zone, Belnoren.Tools.NowSeconds());
			needAnim = true;
		}

		UIController.instance.ForceNoMenu();

		UIController.instance.ClosedMenu();

		GameControl.instance.RefreshZone(zone, false);

		MenuController.menuState = MenuState.Hidden;
		Destroy(gameObject);

		Fishing.ingame = false;

		// The short animation runs last, after the zone refresh and the closing of the map.
		if(needAnim) GameControl.instance.currentZone.StartMiniAnim();
	}

	public override void Back() {
		// While the popup is open, Back only closes the popup; otherwise it closes the map.
		if(!popup.activeSelf) {
			MelvovexAudio.WEvent("button", 0f, 1f, 1f);
			MenuController.menuState = MenuState.Hidden;
			UIController.instance.ClosedMenu();
			base.Back();
			Destroy(gameObject);
		}else {
			MelvovexAudio.WEvent("button", 0f, 1f, 1f);
			popup.SetActive(false);
		}
	}

	public void BuyZone(int zone) {
		if(GeneralStats.zoneMetas[zone].state.content >= 0) {
			ChangeZoneButton(zone);
		}else if(GeneralStats.zoneMetas[zone].state.content < 0 && GeneralStats.GetZonesUnlocked() == zone) {
			popup.SetActive(true);
			PreparePopupForZone(zone);
		}
	}

	int popupZone;

	void PreparePopupForZone(int zone) {
		popupZone = zone;
		// Relics still needed are the zone's requirement minus the total held; the bar shows held
		// over required, so 3 of 10 gives scale 0.3.
		popupDescriptionText.text = Localization.GetText("map_canvas", 1).Replace("{0}", "" + (RelicMeta.r_relicsToZone[zone - 1].content - RelicSystem.TotalRelics()));
		popupRelicsBar.transform.localScale = new Vector3((float)RelicSystem.TotalRelics() / (float)RelicMeta.r_relicsToZone[zone - 1].content, 1f, 1f);
		popupRelicsBarText.text = RelicSystem.TotalRelics() + "/" + RelicMeta.r_relicsToZone[zone - 1].content;

		popupUnlockNowQty.text = "" + r_zonePrices[zone - 1].content;
		SetPopupTextColor();

		popupTitle.text = Localization.GetText("zones", zone);

		popupButtonBlink = r_zonePrices[zone - 1].content <= GeneralStats.hardCoins.content;
	}

	void SetPopupTextColor() {
		// Also used as a store callback, so the price colour is checked again after a purchase.
		popupUnlockNowQty.color = r_zonePrices[popupZone - 1].content <= GeneralStats.hardCoins.content ? Color.white : Color.red;

		zoneUIs[popupZone].PrepareForZone(popupZone);
	}

	public void UnlockNowPopup() {
		int price = r_zonePrices[popupZone - 1].content;
		if(price <= GeneralStats.hardCoins.content) {
			// Setting state 1 before ChangeZoneButton makes it run the first-entry setup.
			GeneralStats.zoneMetas[popupZone].state.SetValue(1);
			GeneralStats.AddHard(-r_zonePrices[popupZone - 1].content);
			ChangeZoneButton(popupZone);
			StaticAnalytics.PaidZone((RelicMeta.Zone)popupZone, price);
			StaticAnalytics.UnlockedZone((RelicMeta.Zone)popupZone);
			GCenter.CalcPercents(1);
		}else {
			// Not enough hard coins: opens the store and rechecks the price colour when it closes.
			Market m = GameControl.instance.OpenStore(0);
			UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
			e.AddListener(SetPopupTextColor);
			m.callbackList.Add(e);
		}
	}

	public void ClosePopup() {
		Back();
	}

	public void CloseButton() {
		Back();
	}
}
