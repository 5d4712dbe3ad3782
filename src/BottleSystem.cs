using UnityEngine;

/// <summary>
/// The bottle floating on the sea. Tapping it puts it in an empty bottle slot.
/// </summary>
public class BottleSystem : MonoBehaviour {
	public static BottleSystem instance;

	public Transform bottle;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// World distance from the pointer to the bottle.
	/// </summary>
	public float Distance() {
		return Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), bottle.position);
	}

	/// <summary>
	/// Whether the bottle floats inside the camera's view.
	/// </summary>
	public bool OnScreen() {
		Vector3 cam = Camera.main.transform.position;
		float halfHeight = Camera.main.orthographicSize;
		float halfWidth = halfHeight * Screen.width / Screen.height;
		return bottle.gameObject.activeSelf && Mathf.Abs(bottle.position.x - cam.x) <= halfWidth && Mathf.Abs(bottle.position.y - cam.y) <= halfHeight;
	}

	/// <summary>
	/// The first bottle met, once the first catch is made and no other step shows: the tutorial's
	/// bubble asks for a tap on it (step 5) until it is picked up.
	/// </summary>
	void Update() {
		if (GeneralStats.timesFished.content > 0 && GeneralStats.openedBottles.content <= 0 && !BottleSlots.instance.CheckSlotFull(0) && UIController.uiState == UIState.Main && OnScreen() && !NewTutorial.instance.tutorialBubblePanel.activeSelf && !NewTutorial.instance.tutorialVeil.activeSelf)
			NewTutorial.instance.PrepareFor(5);
	}

	/// <summary>
	/// Picks up the bottle, if one floats; each counts for the half day's bottles.
	/// </summary>
	public void TapBottle() {
		if (bottle.gameObject.activeSelf && BottleSlots.instance.AddBottle()) {
			bottle.gameObject.SetActive(false);
			GeneralStats.newCycleBottlesFished.Add(1);
		}
	}

	/// <summary>
	/// After a catch the bottle floats in again, unless no slot is left empty to hold it.
	/// </summary>
	public void FloatIn() {
		bottle.gameObject.SetActive(true);
		RefreshState();
	}

	/// <summary>
	/// Takes the bottle away when no slot is left empty to hold it.
	/// </summary>
	public void RefreshState() {
		bool room = false;
		for (int i = 0; i < BottleSlots.instance.bottles.Length; i++) {
			if (!BottleSlots.instance.CheckSlotFull(i)) room = true;
		}
		if (!room) bottle.gameObject.SetActive(false);
	}
}
