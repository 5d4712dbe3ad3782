using System;
using Belnoren;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The slots where picked-up bottles wait until they can be opened. Each slot saves the second
/// its bottle is ready at, -1 when empty. Ready bottles blink; the others show a button to open
/// them at once.
/// </summary>
public class BottleSlots : MonoBehaviour {
	public static BottleSlots instance;
	/// <summary>
	/// What the bottle being opened gives; Zone runs it when the player picks the prize.
	/// </summary>
	public static Action actionBottle;
	/// <summary>
	/// Prizes still in the bottle being opened.
	/// </summary>
	public static int prizesLeft;

	/// <summary>
	/// The popup of a slot (open now for shells).
	/// </summary>
	public GameObject popup;
	/// <summary>
	/// The popup's price in shells.
	/// </summary>
	public Text popupQty;
	public GameObject[] bottles;
	public GameObject[] buyNowButtons;
	/// <summary>
	/// Seconds a bottle waits in its slot.
	/// </summary>
	public int waitSeconds = 3600;
	/// <summary>
	/// Opening now costs a shell for each of these seconds still to wait, begun ones included.
	/// </summary>
	public int secondsPerShell = 600;
	/// <summary>
	/// A bottle's prizes: coins, then wood.
	/// </summary>
	public int coinsPrize = 50;
	public int woodPrize = 50;

	PrefLong[] readyAt;
	bool[] parpadeo;
	int popupSlot;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Loads the slots' saves (made once).
	/// </summary>
	public void Initialize() {
		if (readyAt == null) {
			readyAt = new PrefLong[bottles.Length];
			parpadeo = new bool[bottles.Length];
			for (int i = 0; i < bottles.Length; i++) {
				readyAt[i] = new PrefLong("bottleSlot" + i, Pref.MergeType.Local, -1L);
				SaveCentral.AddPref(readyAt[i]);
			}
		}
	}

	/// <summary>
	/// Shows the bottles kept from before: each in its slot, ready ones blinking.
	/// </summary>
	public void CheckOldBottles() {
		for (int i = 0; i < bottles.Length; i++) bottles[i].SetActive(CheckSlotFull(i));
		CheckParpadeo();
		UpdateBuyNowSlotButtons();
	}

	/// <summary>
	/// Puts a bottle in the first empty slot; false when all are full.
	/// </summary>
	public bool AddBottle() {
		for (int i = 0; i < bottles.Length; i++) {
			if (!CheckSlotFull(i)) {
				readyAt[i].SetValue(Tools.NowSeconds() + waitSeconds);
				CheckOldBottles();
				// The first bottle kept, after the first catch: the tutorial says it waits (step 6).
				if (i == 0 && GeneralStats.openedBottles.content <= 0 && GeneralStats.timesFished.content > 0)
					NewTutorial.instance.PrepareFor(6);
				return true;
			}
		}
		return false;
	}

	public bool CheckSlotFull(int _slot) {
		return readyAt[_slot].content >= 0;
	}

	public bool CheckSlotReady(int _slot) {
		return CheckSlotFull(_slot) && readyAt[_slot].content <= Tools.NowSeconds();
	}

	/// <summary>
	/// Seconds until the slot's bottle is ready: 0 once it is, -1 for an empty slot.
	/// </summary>
	public long TimeLeftSlot(int _slot) {
		if (!CheckSlotFull(_slot)) return -1;
		return Math.Max(0L, readyAt[_slot].content - Tools.NowSeconds());
	}

	public void CheckParpadeo() {
		for (int i = 0; i < bottles.Length; i++) parpadeo[i] = CheckSlotReady(i);
	}

	public void UpdateBuyNowSlotButtons() {
		for (int i = 0; i < buyNowButtons.Length; i++) buyNowButtons[i].SetActive(CheckSlotFull(i) && !CheckSlotReady(i));
	}

	/// <summary>
	/// The slot's button: a ready bottle opens, one still waiting shows the popup to open it now.
	/// </summary>
	public void SlotButton(int _slot) {
		if (UIController.uiState != UIState.Main || !CheckSlotFull(_slot)) return;
		MelvovexAudio.WEvent("button");
		if (CheckSlotReady(_slot)) {
			OpenBottle(_slot);
		} else {
			popupSlot = _slot;
			popupQty.text = "" + ShellsToOpen(_slot);
			popup.SetActive(true);
		}
	}

	int ShellsToOpen(int _slot) {
		return Mathf.CeilToInt(TimeLeftSlot(_slot) / (float)secondsPerShell);
	}

	/// <summary>
	/// Opens the popup's bottle for shells; without enough of them the store opens.
	/// </summary>
	public void OpenNowPopup() {
		int price = ShellsToOpen(popupSlot);
		if (price <= GeneralStats.hardCoins.content) {
			GeneralStats.AddHard(-price);
			StaticAnalytics.BoughtBottle(0, (int)TimeLeftSlot(popupSlot), price);
			popup.SetActive(false);
			OpenBottle(popupSlot);
		} else {
			GameControl.instance.OpenStore(0);
		}
	}

	public void ClosePopup() {
		popup.SetActive(false);
	}

	/// <summary>
	/// Empties the slot and brings the chest in. The tap on it queues one popup a prize, each
	/// paying as it shows.
	/// </summary>
	void OpenBottle(int _slot) {
		readyAt[_slot].SetValue(-1L);
		CheckOldBottles();
		GeneralStats.openedBottles.Add(1);
		GCenter.CalcPercents(0);
		StaticAnalytics.OpenBottle(0);
		prizesLeft = 2;
		actionBottle = () => {
			UIController.instance.queue.Add(() => {
				prizesLeft--;
				GeneralStats.AddCoins(coinsPrize);
				MelvovexAudio.WEvent("popup");
				PopupPool.Instance.ReusePopup<FishingPopup>().Money(coinsPrize, FishingPopup.RewardLocation.Bottle);
				// The first bottle's prizes, after the first catch, show the coin and wood steps.
				if (GeneralStats.openedBottles.content == 1 && GeneralStats.timesFished.content > 0)
					NewTutorial.instance.PrepareFor(18);
			});
			UIController.instance.queue.Add(() => {
				prizesLeft--;
				GeneralStats.AddWood(woodPrize);
				MelvovexAudio.WEvent("popup");
				PopupPool.Instance.ReusePopup<FishingPopup>().Wood(woodPrize, FishingPopup.RewardLocation.Bottle);
				if (GeneralStats.openedBottles.content == 1 && GeneralStats.timesFished.content > 0)
					NewTutorial.instance.PrepareFor(19);
			});
		};
		UIController.instance.EnterAnim();
		// Reward type 3 is the bottle (Zone counts the bottle quest for it); chest 0.
		GameControl.instance.currentZone.StartAnim(3, 0);
	}

	void Update() {
		if (parpadeo == null) return;
		for (int i = 0; i < bottles.Length; i++) {
			bottles[i].transform.localScale = Vector3.one * (parpadeo[i] ? Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)) : 1f);
		}
	}
}
