/*
 * Runs the market screen: daily deals, coin/wood and shell exchanges, shell and bait packs, daily
 * quests with claimable chests, and a prize wheel with one free spin and one spin unlocked by a
 * rewarded ad. Start registers the screen and calls Refresh, which makes a fresh copy of every
 * store product and paints quest and spin-button states from DailySystem. Refresh runs again after
 * a quest claim, a purchase handler, or a deferred ResetMarket. SpinWheel picks and grants the
 * prize at once and parks its popup in wheelStop, which Update fires when the wheel animation
 * ends. Back tears the screen down, closes every product copy, and is ignored while the wheel
 * spins.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Belnoren;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Market : Interface {
	public Canvas canvas;
	public static Market instance;
	public StoreButton[] dailyDeals;
	public StoreButton[] baits, resources, shells;
	public StoreProduct[] shellProducts, baitProducts;
	public StoreProduct resourcesProduct;
	public StoreProduct[] dailyProducts;
	public Text[] questDescriptions, questProgressionText;
	public GameObject[] questProgressionBar;
	public Image[] questCheck, questButtonBackground, questChestIcon, questOpenChestIcon;
	public Text[] questButtonText;
	public Image spinWheelButtonBackground;
	public Text spinWheelButtonText, videoSpinWheelButtonText;

	public GameObject videoIcon;

	/// <summary>
	/// Static so they are created once per process by InitVars and shared by every market instance;
	/// the second constructor argument is the value used by default, e.g. 150 for the first wood
	/// prize.
	/// </summary>
	private static ServerInt r_coins1, r_coins2, r_coins3;
	private static ServerInt r_wood1, r_wood2, r_wood3;
	private static ServerInt r_bait1, r_bait2, r_bait3;
	private static ServerInt r_shells;
	public Image[] questIcons;
	public Sprite[] questIconsSprites;
	public Color questButtonBackgroundNormal, questButtonBackgroundBlocked, questButtonTextNormal, questButtonTextBlocked, spinButtonBackgroundNormal;
	/// <summary>
	/// Counts down in Update; CloseOutside does nothing until it reaches zero. Suscribe resets it
	/// from UIController.outsideCooldownTime.
	/// </summary>
	private float closeCooldown = 1;
	public Transform spinButton;
	/// <summary>
	/// Every event in this list is invoked once when the market closes through Back, then the list
	/// is cleared.
	/// </summary>
	[HideInInspector]
	public List<UnityEvent> callbackList = new List<UnityEvent>();
	public Cat topCat;
	public Transform content;
	public ScrollRect scrollRect;
	public GameObject[] wheelTitles;
	public GameObject popup;
	public Image popupFromCurrency, popupToCurrency;
	public Text popupDescription, popupFromQty, popupToQty, popupFromCurrencyText, popupToCurrencyText;
	public Sprite[] currenciesSprites;
	/// <summary>
	/// Product whose succesfullBuyAction Exchange invokes; set only by ExchangePopup, so Exchange
	/// needs ExchangePopup to have run first.
	/// </summary>
	private StoreProduct popupProduct;
	/// <summary>
	/// Snapshot of the ad ready flag, taken in Start and on each free spin; the spin-button pulse
	/// in Update reads this snapshot, not the live flag.
	/// </summary>
	private bool publiReady;
	/// <summary>
	/// Collects every product copy made by Refresh. Each Refresh adds new copies without removing
	/// old ones, so the list grows with every refresh until Back calls Close on each entry.
	/// </summary>
	private List<StoreProduct> instanciatedStoreProducts;

	/// <summary>
	/// Publishes this object as the static instance so static handlers such as SkinProductPurchased
	/// can refresh it.
	/// </summary>
	private void Awake() {
		instance = this;
		UIController.RegisterCoinsController(canvas);
	}

	private void InitVars() {
		// The null check on the first field stands for all ten, because they are always assigned
		// together.
		if (r_coins1 == null) {
			r_coins1 = new ServerInt("coins1", 150, ServerConfigs.ProviderType.Any);
			r_coins2 = new ServerInt("coins2", 250, ServerConfigs.ProviderType.Any);
			r_coins3 = new ServerInt("coins3", 400, ServerConfigs.ProviderType.Any);
			r_wood1 = new ServerInt("wood1", 150, ServerConfigs.ProviderType.Any);
			r_wood2 = new ServerInt("wood2", 250, ServerConfigs.ProviderType.Any);
			r_wood3 = new ServerInt("wood3", 400, ServerConfigs.ProviderType.Any);
			r_bait1 = new ServerInt("bait1", 3, ServerConfigs.ProviderType.Any);
			r_bait2 = new ServerInt("bait2", 3, ServerConfigs.ProviderType.Any);
			r_bait3 = new ServerInt("bait3", 3, ServerConfigs.ProviderType.Any);
			r_shells = new ServerInt("shells", 5, ServerConfigs.ProviderType.Any);
		}
	}

	/// <summary>
	/// Fills the confirmation popup for an exchange and remembers the product for Exchange. Coins
	/// map to sprite 0 and text 0, wood to sprite 1 and text 6, shells to sprite 2 and text 1; any
	/// other currency leaves the previous sprite and falls back to text 0.
	/// </summary>
	internal void ExchangePopup(StoreProduct storeProduct, StoreProduct.Currency currency, StoreProduct.Currency product, int price, int qty) {
		popup.SetActive(true);
		int currencyDescriptionIndex = 0, productDescriptionIndex = 0;
		popupProduct = storeProduct;
		popupFromQty.text = "" + price;
		popupToQty.text = "" + qty;
		switch (currency) {
		case StoreProduct.Currency.Coins:
			popupFromCurrency.sprite = currenciesSprites[0];
			popupFromCurrencyText.text = Localization.GetText("store_canvas", 0);
			currencyDescriptionIndex = 0;
			break;
		case StoreProduct.Currency.Wood:
			popupFromCurrency.sprite = currenciesSprites[1];
			popupFromCurrencyText.text = Localization.GetText("store_canvas", 6);
			currencyDescriptionIndex = 6;
			break;
		case StoreProduct.Currency.Shells:
			popupFromCurrency.sprite = currenciesSprites[2];
			popupFromCurrencyText.text = Localization.GetText("store_canvas", 1);
			currencyDescriptionIndex = 1;
			break;
		}
		switch (product) {
		case StoreProduct.Currency.Coins:
			popupToCurrency.sprite = currenciesSprites[0];
			popupToCurrencyText.text = Localization.GetText("store_canvas", 0);
			productDescriptionIndex = 0;
			break;
		case StoreProduct.Currency.Wood:
			popupToCurrency.sprite = currenciesSprites[1];
			popupToCurrencyText.text = Localization.GetText("store_canvas", 6);
			productDescriptionIndex = 6;
			break;
		case StoreProduct.Currency.Shells:
			popupToCurrency.sprite = currenciesSprites[2];
			popupToCurrencyText.text = Localization.GetText("store_canvas", 1);
			productDescriptionIndex = 1;
			break;
		}
		// The template's {0} becomes the price with the paid currency name and {1} the quantity
		// with the received one, e.g. price 200 wood and quantity 100 coins give "200 <wood>" and
		// "100 <coins>".
		popupDescription.text = Localization.GetText("market", 12).Replace("{0}", price + " " + Localization.GetText("store_canvas", currencyDescriptionIndex)).Replace("{1}", qty + " " + Localization.GetText("store_canvas", productDescriptionIndex));
	}


	/// <summary>
	/// Runs the product's purchase action with the values prepared by ExchangePopup, then hides the
	/// popup.
	/// </summary>
	public void Exchange() {
		popupProduct.succesfullBuyAction.Invoke();
		popup.SetActive(false);
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);
		base.Suscribe();
		// Sets the close cooldown so a tap that opens the market is not read as a tap outside that
		// closes it at once.
		closeCooldown = UIController.outsideCooldownTime;
	}

	/// <summary>
	/// InitVars must run before InitQty, which reads the prize values; Refresh uses none of them,
	/// so it may run first.
	/// </summary>
	private void Start() {
		Suscribe();
		canvas.worldCamera = Camera.main;
		Refresh();
		InitVars();
		InitQty();
		publiReady = Belnoren.Publi.ready;
		// Activates only the wheel title whose index equals the current language index, and hides
		// the rest.
		for (int i = 0; i < wheelTitles.Length; i++) {
			wheelTitles[i].SetActive(i == Localization.currentLang);
		}
	}

	public void QuestButton(int _index) {
		// A quest is claimable only when finished and not yet collected; other taps do nothing, so
		// a second claim is ignored.
		if (DailySystem.QuestFinished(_index) && !DailySystem.QuestCollected(_index)) {
			MelvovexAudio.WEvent("button", 0, 1, 1);
			DailySystem.instance.ApplyRewardQuest(_index);
			Refresh();
		}
	}

	/// <summary>
	/// Picks a new locked skin for the daily skin slot after a purchase and stores -1 when no
	/// locked skin is left. The refresh only runs when a market is open.
	/// </summary>
	public static void SkinProductPurchased() {
		var lockedSkin = GeneralStats.GetRandomLockedSkin(false, true);
		DailySystem.dailySkinID.SetValue(lockedSkin == null ? -1 : lockedSkin.id, false);
		DailySystem.SkinProductPlacement();
		if (instance != null)
			instance.Refresh();
	}
	/// <summary>
	/// Marks the starter pack as bought, updates product placement, and refreshes an open market.
	/// </summary>
	public static void StarterPackPurchased() {
		DailySystem.starterPackPurchased.SetValue(true, false);
		DailySystem.StarterPackProductPlacement(true);
		if (instance != null)
			instance.Refresh();
	}

	/// <summary>
	/// Rebuilds all market content from DailySystem. Each product is a new copy of its prefab,
	/// added to instanciatedStoreProducts so Back can close it.
	/// </summary>
	public void Refresh() {
		if (instanciatedStoreProducts == null)
			instanciatedStoreProducts = new List<StoreProduct>();
		for (int i = 0; i < dailyDeals.Length; i++) {
			// The stored daily ID is clamped into range, e.g. ID 7 with 5 daily products picks
			// index 4 and a negative ID picks 0.
			var dailyProduct = Instantiate(dailyProducts[Mathf.Clamp(DailySystem.dailyProductsID.prefs[i].content, 0, dailyProducts.Length - 1)]);
			instanciatedStoreProducts.Add(dailyProduct);
			dailyProduct.PrepareDaily();
			// The second flag is true only for the first slot when its product carries one
			// specific daily SKU.
			dailyDeals[i].ApplyProduct(dailyProduct, i == 0 && dailyProduct.sku == "sailorcats.daily0");
		}
		// Indexed by the stored exchange tier, so a tier outside 0 to 2 throws. Every tier now
		// prices at 10% of the boat cost and pays out half of that price.
		float[] multiplier = { .1f, .1f, .1f };
		float[] sellMultiplier = { .5f, .5f, .5f };
		var resourceProduct1 = Instantiate(resourcesProduct);
		instanciatedStoreProducts.Add(resourceProduct1);
		int exchange1 = DailySystem.normalExchange1.content;
		// A stored value of 0 selects coins; any other value selects wood. The offer pays in the
		// opposite one.
		StoreProduct.Currency product1 = DailySystem.normalExchangeProduct1.content == 0 ? StoreProduct.Currency.Coins : StoreProduct.Currency.Wood;
		// The price is 10% of the current boat's cost in the currency given up: wood costs when
		// coins are the product, coin costs otherwise. Example: a wood cost of 2000 gives a price
		// of 200 wood.
		int price1 = (int)((DailySystem.normalExchangeProduct1.content == 0 ? GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_woodCosts : GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_coinCosts)[DailySystem.lastBoat.content].content * multiplier[exchange1]);
		// Truncated to an int, e.g. price 200 gives 100 and price 3 gives 1.
		int productQty1 = (int)(price1 * sellMultiplier[exchange1]);

		resourceProduct1.PrepareResource(product1 == StoreProduct.Currency.Coins ? StoreProduct.Currency.Wood : StoreProduct.Currency.Coins, product1, price1, productQty1, exchange1);
		resources[1].ApplyProduct(resourceProduct1);

		var resourceProduct0 = Instantiate(resourcesProduct);
		instanciatedStoreProducts.Add(resourceProduct0);
		int exchange0 = DailySystem.normalExchange0.content;
		StoreProduct.Currency product0 = DailySystem.normalExchangeProduct0.content == 0 ? StoreProduct.Currency.Coins : StoreProduct.Currency.Wood;
		int price0 = (int)((DailySystem.normalExchangeProduct0.content == 0 ? GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_woodCosts : GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_coinCosts)[DailySystem.lastBoat.content].content * multiplier[exchange0]);
		int productQty0 = (int)(price0 * sellMultiplier[exchange0]);

		resourceProduct0.PrepareResource(product0 == StoreProduct.Currency.Coins ? StoreProduct.Currency.Wood : StoreProduct.Currency.Coins, product0, price0, productQty0, exchange0);
		resources[0].ApplyProduct(resourceProduct0);

		var shellsResourceProduct = Instantiate(resourcesProduct);
		instanciatedStoreProducts.Add(shellsResourceProduct);
		// The shell offer always uses tier 0, so its price is always 10 shells.
		int shellsExchange = 0;
		float[] shellsMultiplier = { .1f, .1f, .1f };
		int[] shellsPrice = { 10, 10, 10 };
		StoreProduct.Currency shellsProduct = DailySystem.shellsExchangeProduct.content == 0 ? StoreProduct.Currency.Coins : StoreProduct.Currency.Wood;
		// Unlike the coin/wood offers, the payout is taken from the cost in the received currency
		// itself: coin costs when coins are received.
		int shellsProductQty = (int)((DailySystem.shellsExchangeProduct.content == 0 ? GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_coinCosts : GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_woodCosts)[DailySystem.lastBoat.content].content * shellsMultiplier[shellsExchange]);

		// The payout has a floor of 100, e.g. a coin cost of 500 gives 50 and is raised to 100.
		shellsResourceProduct.PrepareResource(StoreProduct.Currency.Shells, shellsProduct, shellsPrice[shellsExchange], Mathf.Max(shellsProductQty, 100), shellsExchange);
		resources[2].ApplyProduct(shellsResourceProduct);

		for (int i = 0; i < questDescriptions.Length; i++) {
			// Replaces only the first space with a line break (count 1), so each description wraps
			// into two lines at its first word.
			Regex rgx = new Regex(Regex.Escape(" "));
			questDescriptions[i].text = rgx.Replace(DailySystem.CurrentQuest(i).GetDescription(), "\n", 1);
			questProgressionText[i].text = DailySystem.questAmount[i].content + "/" + DailySystem.CurrentQuest(i).targetQuantityFinal;
			// The bar's x scale is the quest progress, so it needs a value from 0 to 1 to stay
			// inside its frame.
			questProgressionBar[i].transform.localScale = new Vector3(DailySystem.QuestProgress(i), 1, 1);
			questIcons[i].sprite = questIconsSprites[(int)DailySystem.CurrentQuest(i).quest];
			// Three states: finished and collected hides the button and shows the open chest;
			// finished but not collected shows a normal, active claim button; unfinished shows a
			// blocked button with a closed chest.
			if (DailySystem.QuestFinished(i)) {
				questCheck[i].enabled = true;
				questProgressionText[i].text = Localization.GetText("market", 10);
				if (DailySystem.QuestCollected(i)) {
					questButtonBackground[i].color = questButtonBackgroundBlocked;
					questButtonText[i].color = questButtonTextBlocked;
					questButtonText[i].text = Localization.GetText("market", 1);
					questChestIcon[i].enabled = false;
					questOpenChestIcon[i].enabled = true;
					questButtonBackground[i].gameObject.SetActive(false);
				}
				else {
					questButtonBackground[i].color = questButtonBackgroundNormal;
					questButtonText[i].color = questButtonTextNormal;
					questButtonText[i].text = Localization.GetText("market", 0);
					questChestIcon[i].enabled = true;
					questOpenChestIcon[i].enabled = false;
					questButtonBackground[i].gameObject.SetActive(true);
				}
			}
			else {
				questButtonBackground[i].color = questButtonBackgroundBlocked;
				questButtonText[i].color = questButtonTextBlocked;
				questButtonText[i].text = Localization.GetText("market", 0);
				questChestIcon[i].enabled = true;
				questOpenChestIcon[i].enabled = false;
				questCheck[i].enabled = false;
				questButtonBackground[i].gameObject.SetActive(true);
			}
		}
		for (int i = 0; i < shellProducts.Length; i++) {
			var product = Instantiate(shellProducts[i]);
			shells[i].ApplyProduct(product);
			instanciatedStoreProducts.Add(product);
		}
		for (int i = 0; i < baitProducts.Length; i++) {
			var product = Instantiate(baitProducts[i]);
			baits[i].ApplyProduct(product);
			instanciatedStoreProducts.Add(product);
		}
		// Button states: free spin unused gives the normal look; free spin used, video spin unused
		// and an ad ready gives the video label and icon; any other case gives the blocked look.
		if (DailySystem.spinDone.content == false) {
			spinWheelButtonBackground.color = spinButtonBackgroundNormal;
			spinWheelButtonText.color = Color.white;
			videoSpinWheelButtonText.gameObject.SetActive(false);
			videoIcon.SetActive(false);
			spinWheelButtonText.gameObject.SetActive(true);
		}
		else if (DailySystem.spinDone.content && DailySystem.videoSpinDone.content == false && Belnoren.Publi.ready) {
			spinWheelButtonBackground.color = spinButtonBackgroundNormal;
			videoSpinWheelButtonText.color = Color.white;
			videoSpinWheelButtonText.gameObject.SetActive(true);
			videoIcon.SetActive(true);
			spinWheelButtonText.gameObject.SetActive(false);
		}
		else {
			spinWheelButtonBackground.color = questButtonBackgroundBlocked;
			spinWheelButtonText.color = questButtonTextBlocked;
			videoSpinWheelButtonText.gameObject.SetActive(false);
			videoIcon.SetActive(false);
			spinWheelButtonText.gameObject.SetActive(true);
		}
		// The cycle lasts 12 hours, 43200 seconds. Fill is elapsed time over that length, clamped,
		// e.g. 6 hours elapsed gives 0.5.
		timerFillBackgroundImage.fillAmount = Mathf.Clamp01((float)(Tools.NowSeconds() - DailySystem.startTime.content) / (12 * 60 * 60));
		// Time left is start plus 43200 minus now, rounded up to whole seconds.
		timerTimeLeftText.text = GeneralStats.TimeLeftToString((long)Mathf.Ceil(DailySystem.startTime.content + (12 * 60 * 60) - Tools.NowSeconds()));
	}

	bool lastSound;
	int targetPrize;
	public float wheelRotationDuration = 5;
	float spinButtonIdleTime;
	float updateUITimer = 0, t = 0;
	public AnimationCurve wheelSpeed;
	public Image timerFillBackgroundImage;
	public Text timerTimeLeftText;
	bool refresh = false;
	/// <summary>
	/// Runs the wheel animation and one-second UI timer, and applies deferred refreshes only once
	/// the wheel is idle.
	/// </summary>
	private void Update() {
		updateUITimer += Time.deltaTime;

		for (int i = 0; i < questButtonBackground.Length; i++) {
			// Claimable quest buttons pulse between 0.9 and 1.1 scale; with the time doubled,
			// PingPong completes one full in-and-out cycle each second. Other buttons stay at
			// scale 1.
			questButtonBackground[i].transform.localScale = Vector3.one * (DailySystem.QuestFinished(i) && !DailySystem.QuestCollected(i) ? Mathf.Lerp(.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2, 1)) : 1);
		}
		if (closeCooldown > 0) {
			closeCooldown -= Time.deltaTime;
		}
		// The countdown text and fill update once a second instead of every frame.
		if (updateUITimer > 1) {
			updateUITimer = 0;
			timerFillBackgroundImage.fillAmount = Mathf.Clamp01((float)(Tools.NowSeconds() - DailySystem.startTime.content) / (12 * 60 * 60));
			timerTimeLeftText.text = GeneralStats.TimeLeftToString((long)Mathf.Ceil(DailySystem.startTime.content + (12 * 60 * 60) - Tools.NowSeconds()));
		}
		// wheelInterpolation starts at float.MaxValue, so this branch is skipped until SpinWheel
		// sets it to 0.
		if (wheelInterpolation <= wheelRotationDuration) {
			wheelInterpolation = wheelInterpolation + Time.deltaTime;
			t = wheelSpeed.Evaluate(wheelInterpolation / wheelRotationDuration);
			// The curve maps elapsed time to progress, and z moves from the start angle to the
			// target angle; only z is animated.
			wheel.localRotation = Quaternion.Euler(new Vector3(wheel.localRotation.eulerAngles.x, wheel.localRotation.eulerAngles.y, Mathf.Lerp(wheelInitialRotation, targetAngle, t)));
			// The wheel has ten 36-degree sectors; a click sound plays each time the angle enters
			// a new one, e.g. 71 degrees is sector 1 and 73 is sector 2.
			if ((int)(wheel.localRotation.eulerAngles.z / 36) != lastClick) {
				lastClick = (int)(wheel.localRotation.eulerAngles.z / 36);
				MelvovexAudio.WEvent("collect_material", 0, 1, 1);
			}
			// Near the end, lastClick is cleared once per spin so the next sector check plays one
			// more click.
			if (t > 0.9995f) {
				if (!lastSound) {
					lastClick = -1;
					lastSound = true;
				}
			}
		}
		else {
			// wheelStop holds the prize popup set by GiveWheelPrize; it is invoked once and
			// cleared, so the popup shows once per spin.
			if (wheelStop != null) {
				wheelStop();
				wheelStop = null;
				// After the free spin this switches the button to the video state when an ad is
				// ready; after the video spin the flag is already set and the button stays
				// blocked.
				if (DailySystem.videoSpinDone.content == false && Belnoren.Publi.ready) {
					spinWheelButtonBackground.color = spinButtonBackgroundNormal;
					spinWheelButtonText.color = Color.white;
					videoSpinWheelButtonText.gameObject.SetActive(true);
					videoIcon.SetActive(true);
					spinWheelButtonText.gameObject.SetActive(false);
				}
				spinning = false;
			}
			// A refresh asked for by ResetMarket waits here, so it never runs during a spin.
			if (refresh) {
				refresh = false;
				Refresh();
			}
		}
		
		// The spin button pulses while a spin is still available and the wheel is idle, using the
		// publiReady snapshot for the video spin.
		if ((DailySystem.spinDone.content == false || (DailySystem.videoSpinDone.content == false && publiReady)) && spinning == false) {
			spinButton.localScale = Vector3.one * Mathf.Lerp(.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2, 1));
		}
		else {
			spinButton.transform.localScale = Vector3.one;
		}
		// Keeps the top cat frozen in its idle pose on every frame.
		topCat.freezeAnims = true;
		topCat.Idle(topCat.transform.localScale.z);

		// The list can't scroll while the wheel spins; the setter only runs when the state
		// actually changes.
		if (scrollRect.enabled != !spinning)
			scrollRect.enabled = !spinning;
	}

	/// <summary>
	/// Only sets a flag; Update calls Refresh once the wheel is not spinning.
	/// </summary>
	internal void ResetMarket() {
		refresh = true;
	}

	/// <summary>
	/// Closes only after the open cooldown has run out, so the opening tap does not close the
	/// market.
	/// </summary>
	public void CloseOutside() {
		if (closeCooldown <= 0)
			Back();
	}

	/// <summary>
	/// While spinning nothing happens. With the popup open, the first Back only hides the popup;
	/// the second closes the market.
	/// </summary>
	public override void Back() {
		if (!spinning) {
			if (popup.activeSelf)
				popup.SetActive(false);
			else {
				MelvovexAudio.WEvent("button", 0, 1, 1);
				// Callbacks run before the menu is closed and the object destroyed, then the list
				// is emptied so none runs twice.
				foreach (UnityEvent callback in callbackList) {
					callback.Invoke();
				}
				callbackList.Clear();
				UIController.instance.ClosedMenu();
				// Unity destroys the object at the end of the frame, so the steps after this still
				// run.
				Destroy(gameObject);
				UIController.UnRegisterCoinsController(canvas);
				GameControl.instance.currentZone.gameObject.SetActive(true);
				// Closes every product copy made by every Refresh call since the market opened.
				foreach (var item in instanciatedStoreProducts) {
					item.Close();
				}
				base.Back();
			}
		}
	}

	internal void CheckColor() {
	}

	/// <summary>
	/// Full backward turns added to each spin, on top of the prize offset.
	/// </summary>
	public int extraSpins = 10;
	/// <summary>
	/// Index of the last 36-degree sector that played a click; -1 forces a click on the next sector
	/// check.
	/// </summary>
	int lastClick = -1;
	/// <summary>
	/// Prize popup action waiting for the wheel to stop; null when no popup is pending.
	/// </summary>
	Action wheelStop;
	public Transform wheel;
	/// <summary>
	/// wheelInterpolation is elapsed spin time; float.MaxValue means no spin is running.
	/// </summary>
	float targetAngle, wheelInterpolation = float.MaxValue, wheelInitialRotation;
	[HideInInspector]
	public bool spinning;
	public TextMesh[] prizeQtys;

	/// <summary>
	/// The free spin runs at once; the video spin runs only inside the rewarded ad's success
	/// callback. Both pick and grant the prize before the wheel moves.
	/// </summary>
	public void SpinWheel() {
		if (!spinning) {
			if (DailySystem.spinDone.content == false) {
				// A random step of 0 to 9 sectors from the previous prize, replaced on the first
				// two spins ever.
				int prizeOffset = UnityEngine.Random.Range(0, 10);

				// The first spin lands on prize 0 and the second on prize 2: the offset is chosen
				// so targetPrize plus offset equals that prize, e.g. previous prize 5 on the
				// second spin gives offset -3.
				if (GeneralStats.wheelSpinCount.content == 0)
					prizeOffset = -targetPrize;
				else if (GeneralStats.wheelSpinCount.content == 1)
					prizeOffset = 2 - targetPrize;

				// Prize index moves by the offset, e.g. previous 7 plus offset 6 gives 13 % 10 =
				// 3.
				targetPrize = (targetPrize + prizeOffset) % 10;

				// Each sector is 36 degrees and turning is negative, e.g. offset 3 gives -108; the
				// integer math is exact because 360 × offset is a multiple of 10.
				targetAngle = prizeOffset * (-360) / 10;
				// Adds backward full turns and the current angle, e.g. 10 extra spins from 72
				// degrees with offset 3 gives -108 - 3600 + 72 = -3636.
				targetAngle += extraSpins * (-360) + wheel.localRotation.eulerAngles.z;
				wheelInterpolation = 0;
				wheelInitialRotation = wheel.localRotation.eulerAngles.z;
				t = 0;
				lastClick = -1;

				lastSound = false;
				spinWheelButtonBackground.color = questButtonBackgroundBlocked;
				spinWheelButtonText.color = questButtonTextBlocked;
				// The spin is stored as used before the prize is granted.
				DailySystem.spinDone.SetValue(true, false);
				// The prize is given now; only its popup waits for the animation, through
				// wheelStop.
				GiveWheelPrize(targetPrize);
				spinning = true;
				// Refreshes the ad snapshot that Update uses for the pulse after the free spin.
				publiReady = Belnoren.Publi.ready;
				GeneralStats.wheelSpinCount.SetValue(GeneralStats.wheelSpinCount.content + 1, false);
				StaticAnalytics.DailySpin();
			}
			else if (DailySystem.videoSpinDone.content == false && Belnoren.Publi.ready) {
				// The success callback repeats the free-spin steps but marks the video spin as
				// used and sends video analytics.
				Belnoren.Publi.ShowRewardedAd(() => {
					int prizeOffset = UnityEngine.Random.Range(0, 10);

					if (GeneralStats.wheelSpinCount.content == 0)
						prizeOffset = -targetPrize;
					else if (GeneralStats.wheelSpinCount.content == 1)
						prizeOffset = 2 - targetPrize;

					targetPrize = (targetPrize + prizeOffset) % 10;

					targetAngle = prizeOffset * (-360) / 10;
					targetAngle += extraSpins * (-360) + wheel.localRotation.eulerAngles.z;
					wheelInterpolation = 0;
					wheelInitialRotation = wheel.localRotation.eulerAngles.z;
					t = 0;
					lastClick = -1;

					lastSound = false;
					spinWheelButtonBackground.color = questButtonBackgroundBlocked;
					spinWheelButtonText.color = questButtonTextBlocked;
					DailySystem.videoSpinDone.SetValue(true, false);
					GiveWheelPrize(targetPrize);
					spinning = true;
					GeneralStats.wheelSpinCount.SetValue(GeneralStats.wheelSpinCount.content + 1, false);
					StaticAnalytics.DailySpinVideo();
					StaticAnalytics.SeenVideo(StaticAnalytics.VideoLocation.DailySpin, 0);
				}, () => {
					// The other two callbacks show the veil with a timer of 5 and hide it again.
					Veil.instance.ActiveVeilWithTimer(5);
				}, () => {
					Veil.instance.DisableVeil();
				});
			}
		}
	}

	/// <summary>
	/// Grants the prize for a wheel index and stores its popup in wheelStop. The case order must
	/// match the labels set by InitQty; an index outside 0 to 9 grants nothing and leaves wheelStop
	/// unchanged.
	/// </summary>
	private void GiveWheelPrize(int index) {
		switch (index) {
		case 0:
			// Coin and wood prizes are multiplied by GeneralStats.NPCsMultiplier(); shell and bait
			// prizes are not.
			GeneralStats.AddWood(r_wood1.content * GeneralStats.NPCsMultiplier());
			// Holds the counter display for this currency (2 for wood, 1 for coins, 0 for shells)
			// until the popup shows, where the matching Resume call releases it.
			UIController.instance.coinsController.BlockCoinRefresh(2);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.Wood(r_wood1.content * GeneralStats.NPCsMultiplier(), FishingPopup.RewardLocation.Spin);
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				UIController.instance.coinsController.ResumeCoinRefresh(2);
			};
			break;
		case 1:
			GeneralStats.AddHard(r_shells.content);
			UIController.instance.coinsController.BlockCoinRefresh(0);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.HardMoney(r_shells.content, false);
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				UIController.instance.coinsController.ResumeCoinRefresh(0);
			};
			break;
		case 2:
			GeneralStats.AddCoins(r_coins1.content * GeneralStats.NPCsMultiplier());
			UIController.instance.coinsController.BlockCoinRefresh(1);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Money(r_coins1.content * GeneralStats.NPCsMultiplier(), FishingPopup.RewardLocation.Spin);
				UIController.instance.coinsController.ResumeCoinRefresh(1);
			};
			break;
		case 3:
			// Bait prizes add straight to the stored bait counts and hold no counter; prizes 3, 6
			// and 9 feed bait slots 1, 0 and 2.
			Fishing.baitsQty.prefs[1].SetValue(Fishing.baitsQty.prefs[1].content + r_bait1.content, false);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Bait(r_bait1.content, 1);
			};
			break;
		case 4:
			GeneralStats.AddWood(r_wood2.content * GeneralStats.NPCsMultiplier());
			UIController.instance.coinsController.BlockCoinRefresh(2);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Wood(r_wood2.content * GeneralStats.NPCsMultiplier(), FishingPopup.RewardLocation.Spin);
				UIController.instance.coinsController.ResumeCoinRefresh(2);
			};
			break;
		case 5:
			GeneralStats.AddCoins(r_coins2.content * GeneralStats.NPCsMultiplier());
			UIController.instance.coinsController.BlockCoinRefresh(1);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Money(r_coins2.content * GeneralStats.NPCsMultiplier(), FishingPopup.RewardLocation.Spin);
				UIController.instance.coinsController.ResumeCoinRefresh(1);
			};
			break;
		case 6:
			Fishing.baitsQty.prefs[0].SetValue(Fishing.baitsQty.prefs[0].content + r_bait2.content, false);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Bait(r_bait2.content, 0);
			};
			break;
		case 7:
			GeneralStats.AddWood(r_wood3.content * GeneralStats.NPCsMultiplier());
			UIController.instance.coinsController.BlockCoinRefresh(2);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Wood(r_wood3.content * GeneralStats.NPCsMultiplier(), FishingPopup.RewardLocation.Spin);
				UIController.instance.coinsController.ResumeCoinRefresh(2);
			};
			break;
		case 8:
			GeneralStats.AddCoins(r_coins3.content * GeneralStats.NPCsMultiplier());
			UIController.instance.coinsController.BlockCoinRefresh(1);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Money(r_coins3.content * GeneralStats.NPCsMultiplier(), FishingPopup.RewardLocation.Spin);
				UIController.instance.coinsController.ResumeCoinRefresh(1);
			};
			break;
		case 9:
			Fishing.baitsQty.prefs[2].SetValue(Fishing.baitsQty.prefs[2].content + r_bait3.content, false);
			wheelStop = () => {
				MelvovexAudio.WEvent("popup", 0, 1, 1);
				var fishingPopup = PopupPool.Instance.ReusePopup<FishingPopup>();
				fishingPopup.ForceOrder(canvas.sortingOrder, canvas.sortingLayerName);
				fishingPopup.Bait(r_bait3.content, 2);
			};
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Writes the wheel's prize labels in the same index order that GiveWheelPrize grants,
	/// multiplying coins and wood the same way.
	/// </summary>
	private void InitQty() {
		prizeQtys[0].text = "" + r_wood1.content * GeneralStats.NPCsMultiplier();
		prizeQtys[1].text = "" + r_shells.content;
		prizeQtys[2].text = "" + r_coins1.content * GeneralStats.NPCsMultiplier();
		prizeQtys[3].text = "" + r_bait1.content;
		prizeQtys[4].text = "" + r_wood2.content * GeneralStats.NPCsMultiplier();
		prizeQtys[5].text = "" + r_coins2.content * GeneralStats.NPCsMultiplier();
		prizeQtys[6].text = "" + r_bait2.content;
		prizeQtys[7].text = "" + r_wood3.content * GeneralStats.NPCsMultiplier();
		prizeQtys[8].text = "" + r_coins3.content * GeneralStats.NPCsMultiplier();
		prizeQtys[9].text = "" + r_bait3.content;
	}

	/// <summary>
	/// Scrolls the content to a fixed y offset per section index; any other index leaves it where
	/// it is.
	/// </summary>
	internal void GoTo(int pos) {
		switch (pos) {
		case 0:
			content.localPosition = new Vector3(0, 0, 0);
			break;
		case 1:
			content.localPosition = new Vector3(0, 588, 0);
			break;
		case 2:
			content.localPosition = new Vector3(0, 5361.1f, 0);
			break;
		case 3:
			content.localPosition = new Vector3(0, 2217, 0);
			break;
		default:
			break;
		}
	}
}
