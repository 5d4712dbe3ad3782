/*
 * Drives a numbered tutorial through one step index: PrepareFor(n) sets the index and shows that
 * step's bubble text, veil highlight or timed message, and a later tap moves on from, closes or
 * acts on the current step. TutorialTap only raises a flag, and LateUpdate runs DoTap from it.
 * DoTap does nothing during the half-second cooldown that each PrepareFor starts. Update counts
 * that cooldown down in unscaled time and slides the message panel along curves held by
 * Fishing.instance. It also shows, bobs or hides guide arrows from saved game stats, and starts
 * steps 7 and 22 itself when their conditions first hold.
 */
using System;
using Belnoren;
using UnityEngine;
using UnityEngine.UI;

public class NewTutorial : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Update also reaches PrepareFor through it to start step 22.
	/// </summary>
	public static NewTutorial instance = null;
	public GameObject panel;
	public Text panelText;
	public GameObject bottleSlotArrow;
	public GameObject speedUpSlotArrow;
	public GameObject upgradeMenuArrow;
	public GameObject mapMenuArrow;
	public GameObject editSkinArrow;
	public GameObject tutorialBubble;
	public GameObject tutorialBubblePanel;
	public Text bubbleText;
	/// <summary>
	/// World-space height added above the boat's slot 0 renderer when PrepareFor places the bubble.
	/// </summary>
	public float bubbleOfftset;
	public GameObject tutorialVeil;
	/// <summary>
	/// Indexed 0 to 2 by bait steps 15 to 17, in step with baitsQty and Fishing.baitsQty.prefs;
	/// Update pulses the scale of every entry.
	/// </summary>
	public GameObject[] baits;
	public Text[] baitsQty;
	public Text veilText;
	public Image patusa;
	public Transform boat0Pos;
	public Transform boat1Pos;
	public GameObject upgrade;
	public GameObject cat1;
	public GameObject cat2;
	public GameObject rodPercent;
	public GameObject mapIcon;
	public GameObject coin;
	public GameObject wood;
	/// <summary>
	/// Set by tapping through step 25 and never cleared here; while it is true, Update keeps
	/// mapMenuArrow shown and bobbing.
	/// </summary>
	public static bool mapArrow;
	/// <summary>
	/// True between ShowMessage and Hide; it picks which Fishing curve places the panel and lets
	/// the timer or the timesFished check hide it.
	/// </summary>
	private bool panelActive;
	private bool blink;
	/// <summary>
	/// Starts at 10 rather than 0, so the first frames do not sample the down curve from its start
	/// the way Hide's reset does.
	/// </summary>
	private float panelAnimTimer = 10f;
	/// <summary>
	/// Remaining scaled seconds of the shown message; steps 1 and 2 pass float.MaxValue, so only a
	/// tap or Hide ends them.
	/// </summary>
	private float timer;
	/// <summary>
	/// Starts at -1, which matches no case, so DoTap does nothing until the first PrepareFor.
	/// </summary>
	private int actualTutorialIndex = -1;
	/// <summary>
	/// Set by TutorialTap and used once per frame in LateUpdate, so several taps in one frame count
	/// as one.
	/// </summary>
	private bool tap;
	public CanvasGroup veil;
	/// <summary>
	/// Tap cooldown in unscaled seconds, set to 0.5 by every PrepareFor, so a tap within half a
	/// second of a step change is ignored.
	/// </summary>
	private float cd;
	private void Awake()
	{
		instance = this;
		// The bubble starts hidden; bubble steps in PrepareFor turn it on.
		tutorialBubblePanel.SetActive(false);
	}

	private void DoTap()
	{
		// For example, tapping step 0 moves to step 1 and restarts the cooldown, so a second tap
		// 0.2 s later is dropped rather than starting fishing.
		if (cd > 0f)
		{
			return;
		}
		switch (actualTutorialIndex)
		{
		// Some bubble steps (0, 3, 8, 10, 14, 20, 22, 24) chain to the next index on a tap. The
		// others only hide the bubble and wait for other game code to call PrepareFor again.
		case 0:
			tutorialBubblePanel.SetActive(false);
			PrepareFor(1);
			break;
		case 1:
			// Step 1's tap starts fishing and hides the timed message that ShowMessage put up.
			UIController.instance.StartFishing();
			Fishing.instance.StartGame();
			Hide();
			break;
		case 2:
			Fishing.instance.HitFishing();
			Hide();
			break;
		case 3:
			PrepareFor(4);
			break;
		case 4:
			tutorialBubblePanel.SetActive(false);
			break;
		case 5:
		{
			float bottleDistance = BottleSystem.instance.Distance();
			// The bottle is tapped only when it is within distance 1 and on screen; otherwise the
			// tap has no effect and step 5 stays current.
			if (bottleDistance < 1f && BottleSystem.instance.OnScreen())
			{
				BottleSystem.instance.TapBottle();
			}
			break;
		}
		case 6:
			tutorialBubblePanel.SetActive(false);
			break;
		case 7:
			tutorialBubblePanel.SetActive(false);
			break;
		case 8:
			PrepareFor(9);
			break;
		case 9:
			BoxCatsHUD.activatePatusa = true;
			tutorialBubblePanel.SetActive(false);
			break;
		case 10:
			PrepareFor(11);
			break;
		case 11:
			tutorialBubblePanel.SetActive(false);
			break;
		case 12:
			tutorialBubblePanel.SetActive(false);
			// Releases the hold that step 12 put on FishLimitCatUI.
			FishLimitCatUI.tutorialWait = false;
			break;
		case 13:
			tutorialBubblePanel.SetActive(false);
			break;
		case 14:
			PrepareFor(15);
			break;
		// Bait steps ignore general taps; only BaitButton moves past them.
		case 15:
		case 16:
		case 17:
			break;
		case 18:
		case 19:
		case 21:
			// Restores normal time and hides the veil, ending a veil chain.
			Time.timeScale = 1f;
			tutorialVeil.SetActive(false);
			break;
		case 20:
			PrepareFor(21);
			break;
		case 22:
			PrepareFor(23);
			break;
		case 23:
			Time.timeScale = 1f;
			tutorialVeil.SetActive(false);
			break;
		case 24:
			PrepareFor(25);
			break;
		case 25:
			Time.timeScale = 1f;
			// After the last step, Update keeps the map arrow on through this flag.
			mapArrow = true;
			tutorialVeil.SetActive(false);
			break;
		}
	}

	public void TutorialTap()
	{
		tap = true;
	}

	private void LateUpdate()
	{
		if (tap)
		{
			DoTap();
			tap = false;
		}
	}

	public void BaitButton()
	{
		// Steps 15, 16 and 17 give bait indexes 0, 1 and 2 to Fishing.AddBait, and step 17 also
		// reports the bait tutorial finished. Any other step only hides the veil.
		if (actualTutorialIndex != 15)
		{
			if (actualTutorialIndex != 16)
			{
				if (actualTutorialIndex == 17)
				{
					Fishing.instance.AddBait(2);
					StaticAnalytics.FinishBaitsTuto();
				}
			}
			else
			{
				Fishing.instance.AddBait(1);
			}
		}
		else
		{
			Fishing.instance.AddBait(0);
		}
		tutorialVeil.SetActive(false);
	}

	public void PrepareFor(int _index)
	{
		actualTutorialIndex = _index;
		// Every step moves the bubble above the boat's slot 0 and makes the veil group block
		// raycasts, even steps that show only the panel or the veil.
		tutorialBubble.transform.position = GameControl.instance.boat.slots[0].rend.transform.position + Vector3.up * bubbleOfftset;
		veil.blocksRaycasts = true;
		cd = 0.5f;
		switch (actualTutorialIndex)
		{
		case 0:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 12);
			// Bubble steps have the lead cat react and pass Fishing.GrabRod as the callback.
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 1:
			// With float.MaxValue the timer never runs out, so the message stays until DoTap or
			// the timesFished check in Update hides it; true makes the text pulse.
			ShowMessage(Localization.GetText("tutorial", 13), float.MaxValue, true);
			break;
		case 2:
			ShowMessage(Localization.GetText("tutorial", 14), float.MaxValue);
			break;
		case 3:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 15);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 4:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 16);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 5:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 17);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 6:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 18);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 7:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 19);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 8:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 20);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 9:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 21);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 10:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 22);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 11:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 23);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 12:
			tutorialBubblePanel.SetActive(true);
			// Step 12 holds FishLimitCatUI until the tap and plays a sound instead of the cat
			// reaction.
			FishLimitCatUI.tutorialWait = true;
			MelvovexAudio.WEvent("cat_sad");
			bubbleText.text = Localization.GetText("tutorial", 24);
			break;
		case 13:
			tutorialBubblePanel.SetActive(true);
			bubbleText.text = Localization.GetText("tutorial", 25);
			GameControl.instance.leadCat.MiniHappy(true, delegate
			{
				Fishing.instance.GrabRod();
			});
			break;
		case 14:
			// Step 14 hides every highlight and patusa, so only the veil text shows.
			tutorialVeil.SetActive(true);
			StaticAnalytics.StartedBaitsTuto();
			{
				foreach (GameObject bait in baits)
				{
					bait.SetActive(false);
				}
				coin.SetActive(false);
				wood.SetActive(false);
				patusa.enabled = false;
				upgrade.SetActive(false);
				cat1.SetActive(false);
				cat2.SetActive(false);
				rodPercent.SetActive(false);
				mapIcon.SetActive(false);
				veilText.text = Localization.GetText("tutorial", 26);
				break;
			}
		case 15:
			tutorialVeil.SetActive(true);
			// Each bait is granted 3 only once, because the saved flag at the same index is set
			// after adding; reaching this step again adds nothing.
			if (!GeneralStats.tutorialBaitsGiven.prefs[0].content)
			{
				Fishing.baitsQty.prefs[0].Add(3);
				GeneralStats.tutorialBaitsGiven.prefs[0].SetValue(true, false);
			}
			// The label shows the saved count, which is 3 higher on the first visit.
			baitsQty[0].text = Fishing.baitsQty.prefs[0].content.ToString();
			// Shows only the first of the three bait icons, so baits needs at least 3 entries.
			for (int j = 0; j < 3; j++)
			{
				baits[j].SetActive(j == 0);
			}
			coin.SetActive(false);
			wood.SetActive(false);
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			patusa.enabled = true;
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			// Moves patusa sideways over the shown bait and keeps its y and z; Update then bobs
			// its local y.
			patusa.transform.position = new Vector3(baits[0].transform.position.x, patusa.transform.position.y, patusa.transform.position.z);
			veilText.text = Localization.GetText("tutorial", 27);
			break;
		case 16:
			tutorialVeil.SetActive(true);
			if (!GeneralStats.tutorialBaitsGiven.prefs[1].content)
			{
				Fishing.baitsQty.prefs[1].Add(3);
				GeneralStats.tutorialBaitsGiven.prefs[1].SetValue(true, false);
			}
			baitsQty[1].text = Fishing.baitsQty.prefs[1].content.ToString();
			for (int k = 0; k < 3; k++)
			{
				baits[k].SetActive(k == 1);
			}
			coin.SetActive(false);
			wood.SetActive(false);
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			patusa.enabled = true;
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			patusa.transform.position = new Vector3(baits[1].transform.position.x, patusa.transform.position.y, patusa.transform.position.z);
			veilText.text = Localization.GetText("tutorial", 28);
			break;
		case 17:
			tutorialVeil.SetActive(true);
			if (!GeneralStats.tutorialBaitsGiven.prefs[2].content)
			{
				Fishing.baitsQty.prefs[2].Add(3);
				GeneralStats.tutorialBaitsGiven.prefs[2].SetValue(true, false);
			}
			baitsQty[2].text = Fishing.baitsQty.prefs[2].content.ToString();
			for (int i = 0; i < 3; i++)
			{
				baits[i].SetActive(i == 2);
			}
			coin.SetActive(false);
			wood.SetActive(false);
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			patusa.enabled = true;
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			patusa.transform.position = new Vector3(baits[2].transform.position.x, patusa.transform.position.y, patusa.transform.position.z);
			veilText.text = Localization.GetText("tutorial", 29);
			break;
		case 18:
		{
			// Veil steps 18 to 25 each show one highlight. Steps 18, 19 and 22 to 25 also set
			// timeScale to 0, and DoTap sets it back to 1 when their chain ends.
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			coin.SetActive(true);
			wood.SetActive(false);
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			Time.timeScale = 0f;
			patusa.enabled = false;
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 30);
			break;
		}
		case 19:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			coin.SetActive(false);
			wood.SetActive(true);
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			Time.timeScale = 0f;
			patusa.enabled = false;
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 31);
			break;
		}
		case 20:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			coin.SetActive(false);
			wood.SetActive(false);
			upgrade.SetActive(false);
			cat1.SetActive(true);
			cat2.SetActive(false);
			patusa.enabled = false;
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 32);
			break;
		}
		case 21:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			coin.SetActive(false);
			wood.SetActive(false);
			patusa.enabled = false;
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(true);
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 33);
			break;
		}
		case 22:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			Time.timeScale = 0f;
			coin.SetActive(false);
			wood.SetActive(false);
			patusa.enabled = false;
			upgrade.SetActive(true);
			cat1.SetActive(false);
			cat2.SetActive(false);
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 34);
			break;
		}
		case 23:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			Time.timeScale = 0f;
			coin.SetActive(false);
			wood.SetActive(false);
			patusa.enabled = false;
			upgrade.SetActive(true);
			cat1.SetActive(false);
			cat2.SetActive(false);
			rodPercent.SetActive(false);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 35);
			break;
		}
		case 24:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			Time.timeScale = 0f;
			coin.SetActive(false);
			wood.SetActive(false);
			patusa.enabled = false;
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			rodPercent.SetActive(true);
			mapIcon.SetActive(false);
			veilText.text = Localization.GetText("tutorial", 36);
			break;
		}
		case 25:
		{
			tutorialVeil.SetActive(true);
			for (int j = 0; j < baits.Length; j++)
			{
				baits[j].SetActive(false);
			}
			Time.timeScale = 0f;
			coin.SetActive(false);
			wood.SetActive(false);
			patusa.enabled = false;
			upgrade.SetActive(false);
			cat1.SetActive(false);
			cat2.SetActive(false);
			rodPercent.SetActive(false);
			mapIcon.SetActive(true);
			veilText.text = Localization.GetText("tutorial", 37);
			break;
		}
		}
	}

	private void Update()
	{
		// Runs in unscaled time, so the cooldown still expires while timeScale is 0;
		// panelAnimTimer and timer use scaled time and stop then.
		cd -= Time.unscaledDeltaTime;
		panelAnimTimer += Time.deltaTime;
		// Curve time is panelAnimTimer * baitPanelSpeed / 1000. For example, speed 2000 after 0.25
		// s samples 0.5 on the up curve, or 1 - 0.5 = 0.5 on the down curve. The sample is scaled
		// by baitPanelAnimScale to give y, with x and z fixed at 0.
		panel.transform.position = new Vector3(0f, panelActive ? (Fishing.instance.baitPanelAnimUp.Evaluate(panelAnimTimer * Fishing.instance.baitPanelSpeed / 1000f) * Fishing.instance.baitPanelAnimScale) : (Fishing.instance.baitPanelAnimDown.Evaluate(1f - panelAnimTimer * Fishing.instance.baitPanelSpeed / 1000f) * Fishing.instance.baitPanelAnimScale));
		if (patusa.enabled)
		{
			// PingPong(t * 2, 1) goes from 0 to 1 and back each second, so the local y swings
			// between 0 and -75.
			patusa.transform.localPosition = new Vector3(patusa.transform.localPosition.x, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, patusa.transform.localPosition.z);
		}
		foreach (GameObject bait in baits)
		{
			// The same one-second cycle pulses each bait's scale between 0.9 and 1.1.
			bait.transform.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f));
		}
		timer -= Time.deltaTime;
		// The timed message hides itself once the time given to ShowMessage runs out.
		if (timer < 0f && panelActive)
		{
			Hide();
		}
		panelText.transform.localScale = Vector3.one * (blink ? Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)) : 1f);
		// The bottle arrow shows only before any bottle has been opened, and only while slot 0 is
		// full and ready.
		if (GeneralStats.openedBottles.content <= 0 && BottleSlots.instance.CheckSlotFull(0) && BottleSlots.instance.CheckSlotReady(0))
		{
			// The arrow coming on means the first bottle just got ready: step 7 says so.
			if (!bottleSlotArrow.activeSelf)
			{
				PrepareFor(7);
			}
			bottleSlotArrow.SetActive(true);
			bottleSlotArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}
		else if (bottleSlotArrow.activeSelf)
		{
			bottleSlotArrow.SetActive(false);
		}
		if (editSkinArrow.activeSelf && EditPagerSkins.instance == null)
		{
			editSkinArrow.SetActive(false);
		}
		// The speed-up arrow shows only while the bottle popup is open and exactly one bottle has
		// been opened.
		if (BottleSlots.instance.popup.activeSelf && GeneralStats.openedBottles.content == 1)
		{
			speedUpSlotArrow.SetActive(true);
			speedUpSlotArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}
		else if (speedUpSlotArrow.activeSelf)
		{
			speedUpSlotArrow.SetActive(false);
		}
		// Only in zone 0 with the boat at state 0, when coins and wood cover the next boat upgrade.
		if (GeneralStats.currentZone.content == 0 && GameControl.instance.boat.meta.state.content == 0 && GeneralStats.zoneMetas[0].boat.r_coinCosts[GeneralStats.zoneMetas[0].boat.state.content].content <= GeneralStats.coins.content && GeneralStats.zoneMetas[0].boat.r_woodCosts[GeneralStats.zoneMetas[0].boat.state.content].content <= GeneralStats.wood.content)
		{
			// Starts step 22 once; the arrow being active marks it as done, and a showing veil or
			// bubble, a menu or queued UI postpones it.
			if (!upgradeMenuArrow.activeSelf && !tutorialVeil.activeSelf && !tutorialBubblePanel.activeSelf && UIController.uiState == UIState.Main && UIController.instance.queue.Count <= 0)
			{
				instance.PrepareFor(22);
				upgradeMenuArrow.SetActive(true);
			}
			upgradeMenuArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}
		else if (upgradeMenuArrow.activeSelf)
		{
			upgradeMenuArrow.SetActive(false);
		}
		// Applies the same cost check as above to the upgrade screen's own arrow, but only while
		// that screen exists.
		if (UpgradeController.instance != null && GeneralStats.currentZone.content == 0 && GameControl.instance.boat.meta.state.content == 0 && GeneralStats.zoneMetas[0].boat.r_coinCosts[GeneralStats.zoneMetas[0].boat.state.content].content <= GeneralStats.coins.content && GeneralStats.zoneMetas[0].boat.r_woodCosts[GeneralStats.zoneMetas[0].boat.state.content].content <= GeneralStats.wood.content)
		{
			UpgradeController.instance.upgradeArrow.SetActive(true);
			UpgradeController.instance.upgradeArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}
		else if (UpgradeController.instance != null && UpgradeController.instance.upgradeArrow.activeSelf)
		{
			UpgradeController.instance.upgradeArrow.SetActive(false);
		}
		// The map arrow shows while zone 1 has state 1, or once step 25 has set mapArrow.
		if (GeneralStats.zoneMetas[1].state.content == 1 || mapArrow)
		{
			mapMenuArrow.SetActive(true);
			mapMenuArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75f, 0f);
		}
		else if (mapMenuArrow.activeSelf)
		{
			mapMenuArrow.SetActive(false);
		}
		// After more than three fishing runs, any shown message is hidden.
		if (GeneralStats.timesFished.content > 3 && panelActive)
		{
			Hide();
		}
	}

	/// <summary>
	/// Sets the text and starts the up animation from time 0; Update hides the message _time scaled
	/// seconds later.
	/// </summary>
	public void ShowMessage(string _msg, float _time, bool _blink = false)
	{
		blink = _blink;
		timer = _time;
		panelText.text = _msg;
		panelActive = true;
		panelAnimTimer = 0f;
	}

	/// <summary>
	/// panelAnimTimer is reset only on a real hide, so repeated calls do not replay the down
	/// animation.
	/// </summary>
	internal void Hide()
	{
		if (panelActive)
		{
			panelActive = false;
			panelAnimTimer = 0f;
		}
	}
}
