/*
 * Shows the three currency counters (index 0 hard coins, 1 coins, 2 wood) and animates pooled coin
 * sprites flying from a point to each counter. StartAnim syncs the counter from GeneralStats, then
 * lowers it by the value about to fly. Update launches the coins one at a time, moves them and
 * adds each landed coin's value back, so the number counts up to the stored total. While an
 * animation of a type runs, the UI fades, or a caller forces a block, Update stops copying that
 * type from GeneralStats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CoinsController : MonoBehaviour {
	int coins;
	int hardCoins;
	int wood;

	/// <summary>
	/// Float twins of the counters that carry fractional coin values between landings.
	/// </summary>
	float coinsf;
	float hardCoinsf;
	float woodf;

	public Text coinsText;
	public Text hardCoinsText;
	public Text woodText;

	public GameObject storeMenu;

	public UnityEvent myEvent;

	/// <summary>
	/// Target icon per currency index; each icon's parent is what pulses when a coin lands.
	/// </summary>
	public Transform[] coinsTransform;

	public GameObject upgradeWoodProgress;
	public GameObject upgradeCoinsProgress;

	List<CoinAnim> coinAnimations;
	List<CoinAnim> finishedAnims;

	/// <summary>
	/// blockCoinsRefresh pauses the GeneralStats sync while an animation of that type runs,
	/// blockCoins collects this frame's answer, and forcedBlockCoinRefresh is set from outside.
	/// </summary>
	bool[] blockCoinsRefresh = new bool[3];
	bool[] blockCoins = new bool[3];
	bool[] forcedBlockCoinRefresh = new bool[3];

	void OnEnable() {
		// Drops animations left from before the object was disabled; their pooled coins are not
		// returned here.
		if(coinAnimations != null) coinAnimations.Clear();
	}

	/// <summary>
	/// Depends on Awake having created coinAnimations; _coinType must be 0, 1 or 2.
	/// </summary>
	public void StartAnim(int _coinType, Vector3 _origin, int _qty, bool _forceCenter = false, bool keepAnim = false) {
		InitializeCoinType(_coinType);

		CoinAnim c = new CoinAnim();
		c.type = _coinType;
		c.qty = _qty;

		blockCoinsRefresh[_coinType] = true;

		c.forceCenter = _forceCenter;

		c.coinValue = 1f;

		// Caps the sprites at the pool maximum and spreads the amount over them: 500 with a
		// maximum of 20 gives 20 coins worth 25 each.
		if(c.qty > CoinPool.instance.maxCoins) {
			c.coinValue = (float)c.qty / (float)CoinPool.instance.maxCoins;
			c.qty = CoinPool.instance.maxCoins;
		}

		// A negative timer lets the first coin leave on the next Update.
		c.cadenceTimer = -1f;
		c.coinsLeft = c.qty;
		c.coinsFinished = 0;
		c.animCoins = new List<Coin>(c.qty);

		for (int i = 0; i < c.qty; i++) {
			Coin coin = CoinPool.instance.NewCoin(_coinType, UnityEngine.Random.Range(1f, -1f), _origin, _forceCenter);
			// Coins start parked; Update launches them one by one by setting flying.
			coin.flying = false;
			c.animCoins.Add(coin);
		}

		coinAnimations.Add(c);

		int remainingCoins = 0;

		// Sums value of this type still in flight across every running animation. The cast
		// truncates, so 7 coins of 2.5 count as 17.
		foreach(CoinAnim ca in coinAnimations) {
			if(ca.type == _coinType) remainingCoins += (int)(ca.coinValue * (ca.qty - ca.coinsFinished));
		}

		// Lowers the shown value by what is still to land so the landings bring it back up;
		// resetting the float twin drops any fraction left from earlier landings.
		if(blockCoinsRefresh[_coinType]) {
			switch (_coinType) {
				case 0:
					hardCoins -= remainingCoins;
					hardCoinsf = hardCoins;
					hardCoinsText.text = hardCoins.ToString();

					break;
				case 1:
					coins -= remainingCoins;
					coinsf = coins;
					coinsText.text = coins.ToString();

					// Bar width is coins over the cost for the boat's current state, with the
					// state clamped to the last entry: state 5 with three costs uses the third.
					if(upgradeCoinsProgress != null) upgradeCoinsProgress.transform.localScale = new Vector3((float)coins / (float)GameControl.instance.boat.meta.r_coinCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_coinCosts.Length - 1)].content, 1f, 1f);

					break;
				case 2:
					wood -= remainingCoins;
					woodf = wood;
					woodText.text = wood.ToString();

					if(upgradeWoodProgress != null) upgradeWoodProgress.transform.localScale = new Vector3((float)wood / (float)GameControl.instance.boat.meta.r_woodCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_woodCosts.Length - 1)].content, 1f, 1f);

					break;
			}
		}
	}

	/// <summary>
	/// The lists are created here, so StartAnim and Update rely on Awake having run; the bars start
	/// at full width until a sync rescales them.
	/// </summary>
	void Awake() {
		coinsText.text = coins.ToString();
		hardCoinsText.text = hardCoins.ToString();
		woodText.text = wood.ToString();

		if(upgradeCoinsProgress != null) upgradeCoinsProgress.transform.localScale = new Vector3(1f, 1f, 1f);
		if(upgradeWoodProgress != null) upgradeWoodProgress.transform.localScale = new Vector3(1f, 1f, 1f);

		coinAnimations = new List<CoinAnim>();
		finishedAnims = new List<CoinAnim>();
	}

	/// <summary>
	/// Refreshes one currency only, and only when the shown value differs; nothing happens while
	/// GeneralStats.coins is null.
	/// </summary>
	public void InitializeCoinType(int type) {
		if(GeneralStats.coins != null) {
			if(coins != GeneralStats.coins.content && type == 1) {
				coins = GeneralStats.coins.content;
				coinsText.text = coins.ToString();

				if(upgradeCoinsProgress != null) upgradeCoinsProgress.transform.localScale = new Vector3((float)coins / (float)GameControl.instance.boat.meta.r_coinCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_coinCosts.Length - 1)].content, 1f, 1f);
			}
			if (hardCoins != GeneralStats.hardCoins.content && type == 0) {
				hardCoins = GeneralStats.hardCoins.content;
				hardCoinsText.text = hardCoins.ToString();
			}
			if (wood != GeneralStats.wood.content && type == 2) {
				wood = GeneralStats.wood.content;
				woodText.text = wood.ToString();

				if(upgradeWoodProgress != null) upgradeWoodProgress.transform.localScale = new Vector3((float)wood / (float)GameControl.instance.boat.meta.r_woodCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_woodCosts.Length - 1)].content, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Refreshes all three currencies; the progress bars are rescaled even when the value has not
	/// changed.
	/// </summary>
	public void Initialize() {
		if(GeneralStats.coins != null) {
			if(coins != GeneralStats.coins.content) {
				coins = GeneralStats.coins.content;
				coinsText.text = coins.ToString();
			}

			if(upgradeCoinsProgress != null) upgradeCoinsProgress.transform.localScale = new Vector3((float)coins / (float)GameControl.instance.boat.meta.r_coinCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_coinCosts.Length - 1)].content, 1f, 1f);

			if (hardCoins != GeneralStats.hardCoins.content) {
				hardCoins = GeneralStats.hardCoins.content;
				hardCoinsText.text = hardCoins.ToString();
			}
			if (wood != GeneralStats.wood.content) {
				wood = GeneralStats.wood.content;
				woodText.text = wood.ToString();
			}

			if(upgradeWoodProgress != null) upgradeWoodProgress.transform.localScale = new Vector3((float)wood / (float)GameControl.instance.boat.meta.r_woodCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_woodCosts.Length - 1)].content, 1f, 1f);
		}
	}

	void Update() {

		// Rebuilt each frame from the animations still running and copied into blockCoinsRefresh
		// at the end, so a type unblocks the frame after its last animation finishes.
		blockCoins[0] = false;
		blockCoins[1] = false;
		blockCoins[2] = false;

		finishedAnims.Clear();

		for (int i = 0; coinAnimations != null && i < coinAnimations.Count; i++) {
			if(blockCoinsRefresh[coinAnimations[i].type] || UIController.uiState == UIState.Fade) {
				coinAnimations[i].cadenceTimer -= Time.deltaTime;
				// One coin leaves per cadence interval until coinsLeft reaches zero.
				if(coinAnimations[i].cadenceTimer < 0f && coinAnimations[i].coinsLeft > 0) {
					// Landed coins are out of flight too, but only a coin still to leave has no time.
					foreach(Coin c in coinAnimations[i].animCoins) {
						if(!c.flying && c.time == 0f) {
							c.flying = true;
							break;
						}
					}

					coinAnimations[i].cadenceTimer = CoinPool.instance.cadence;
					coinAnimations[i].coinsLeft--;
				}
				if(coinAnimations[i].coinsFinished < coinAnimations[i].qty) {
					bool flushCoins = false;

					foreach(Coin c in coinAnimations[i].animCoins) {
						if(c.flying) {
							// Follows the speed curve from the origin to the icon, then is pushed
							// sideways along the path's perpendicular by the deviation curve times
							// the coin's random factor in -1..1, so coins arc to either side.
							c.instance.transform.position = Vector3.Lerp(c.origin, coinsTransform[coinAnimations[i].type].position, CoinPool.instance.speedChange.Evaluate(c.time));

							c.instance.transform.position += new Vector3(c.origin.y - coinsTransform[coinAnimations[i].type].position.y, -(c.origin.x - coinsTransform[coinAnimations[i].type].position.x), 1f).normalized * CoinPool.instance.orthogonalDeviation.Evaluate(CoinPool.instance.speedChange.Evaluate(c.time)) * c.randomizer;

							// Scale tracks the camera's orthographic size, relative to a size of
							// 5.
							c.instance.transform.localScale = CoinPool.instance.coinScale * Camera.main.orthographicSize / 5f * Vector3.one;

							// time is checked before it is advanced, so a coin lands on the first
							// frame after its time passes 1.
							if(c.time > 1f) {
								c.flying = false;
								// Landed coins are parked off screen and keep a nonzero time, so
								// the launch loop skips them.
								c.instance.transform.position = new Vector3(30f, 30f, 0f);
								coinAnimations[i].coinsFinished++;
								flushCoins = true;
								switch (coinAnimations[i].type) {
									case 0:
										// Adds the coin's value to the float and truncates it for
										// display: at 2.5 per coin the shown value rises by 2,
										// then by 3.
										hardCoinsf += coinAnimations[i].coinValue;
										hardCoins = (int)hardCoinsf;
										hardCoinsText.text = hardCoins.ToString();

										MelvovexAudio.WEvent("collect_material_shells", 0f, 1f, 1f);

										break;
									case 1:
										coinsf += coinAnimations[i].coinValue;
										coins = (int)coinsf;
										coinsText.text = coins.ToString();

										if(upgradeCoinsProgress != null) upgradeCoinsProgress.transform.localScale = new Vector3((float)coins / (float)GameControl.instance.boat.meta.r_coinCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_coinCosts.Length - 1)].content, 1f, 1f);

										MelvovexAudio.WEvent("collect_material_coins", 0f, 1f, 1f);

										break;
									case 2:
										woodf += coinAnimations[i].coinValue;
										wood = (int)woodf;
										woodText.text = wood.ToString();

										if(upgradeWoodProgress != null) upgradeWoodProgress.transform.localScale = new Vector3((float)wood / (float)GameControl.instance.boat.meta.r_woodCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_woodCosts.Length - 1)].content, 1f, 1f);

										MelvovexAudio.WEvent("collect_material", 0f, 1f, 1f);

										break;
								}

								// Pulses the icon; the last loop of Update eases it back to 1.
								coinsTransform[coinAnimations[i].type].parent.localScale = Vector3.one * 1.2f;
							}
							c.time += Time.deltaTime * CoinPool.instance.speed;
						}
					}

					if(flushCoins) CoinPool.instance.CleanList(coinAnimations[i].type);
					// Keeps this type blocked for the next frame.
					blockCoins[coinAnimations[i].type] = true;
				}else {
					// Finished animations are removed after the loop, so the list is not changed
					// while it is being indexed.
					finishedAnims.Add(coinAnimations[i]);
				}
			}
		}

		for(int i = 0; i < 3; i++) {
			// Syncs only the types not held by an animation, a fade or a forced block.
			if(!blockCoinsRefresh[i] && UIController.uiState != UIState.Fade && !forcedBlockCoinRefresh[i]) {
				if(coins != GeneralStats.coins.content && i == 1) {
					coins = GeneralStats.coins.content;
					coinsText.text = coins.ToString();

					if(upgradeCoinsProgress != null) upgradeCoinsProgress.transform.localScale = new Vector3((float)coins / (float)GameControl.instance.boat.meta.r_coinCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_coinCosts.Length - 1)].content, 1f, 1f);
				}
				if (hardCoins != GeneralStats.hardCoins.content && i == 0) {
					hardCoins = GeneralStats.hardCoins.content;
					hardCoinsText.text = hardCoins.ToString();
				}
				if (wood != GeneralStats.wood.content && i == 2) {
					wood = GeneralStats.wood.content;
					woodText.text = wood.ToString();

					if(upgradeWoodProgress != null) upgradeWoodProgress.transform.localScale = new Vector3((float)wood / (float)GameControl.instance.boat.meta.r_woodCosts[Mathf.Min(GameControl.instance.boat.meta.state.content, GameControl.instance.boat.meta.r_woodCosts.Length - 1)].content, 1f, 1f);
				}
			}
		}

		foreach(CoinAnim ca in finishedAnims) {
			foreach(Coin cc in ca.animCoins) {
				CoinPool.instance.DeactivateCoin(cc);
			}
			CoinPool.instance.CleanList(ca.type);

			coinAnimations.Remove(ca);
		}

		for (int i = 0; i < blockCoinsRefresh.Length; i++) {
			blockCoinsRefresh[i] = blockCoins[i];
		}

		for(int i = 0; i < coinsTransform.Length; i++) {
			// Eases each icon toward scale 1 at ten times the frame time, undoing the landing
			// pulse.
			coinsTransform[i].parent.localScale = Vector3.Lerp(coinsTransform[i].parent.localScale, Vector3.one, Time.deltaTime * 10f);
		}

	}

	/// <summary>
	/// In the Playing state the fishing view is backed out first and only myEvent is attached;
	/// otherwise, when no chest prize is showing, the quests board and upgrade pager also refresh
	/// after the store. Both paths are skipped in the TIRE_CAT and UPGRADE tutorial steps.
	/// </summary>
	public void CoinsButton() {
		if(GeneralStats.tutorialPhase.content != TutorialStep.TIRE_CAT && GeneralStats.tutorialPhase.content != TutorialStep.UPGRADE && UIController.uiState == UIState.Playing) {
			Fishing.instance.Back();
			Market newMarket = GameControl.instance.OpenStore(0);
			MelvovexAudio.WEvent("button", 0f, 1f, 1f);

			newMarket.callbackList.Add(myEvent);
		}else if(GeneralStats.tutorialPhase.content != TutorialStep.TIRE_CAT && GeneralStats.tutorialPhase.content != TutorialStep.UPGRADE && !UIController.chestPrize) {
			Market newMarket = GameControl.instance.OpenStore(0);
			MelvovexAudio.WEvent("button", 0f, 1f, 1f);

			if(QuestsBoard.instance != null) {
				UnityEvent questsBoardCallback = new UnityEvent();
				questsBoardCallback.AddListener(QuestsBoard.instance.UpdateCoinsColor);
				newMarket.callbackList.Add(questsBoardCallback);
			}

			if(UpgradePager.instance != null) {
				UnityEvent upgradePagerCallback = new UnityEvent();
				upgradePagerCallback.AddListener(UpgradePager.instance.UpdateUpgradePanels);
				newMarket.callbackList.Add(upgradePagerCallback);
			}
			newMarket.callbackList.Add(myEvent);
		}
	}

	/// <summary>
	/// While set, Update stops copying this currency from GeneralStats until ResumeCoinRefresh
	/// clears it.
	/// </summary>
	public void BlockCoinRefresh(int currency) {
		forcedBlockCoinRefresh[currency] = true;
	}

	public void ResumeCoinRefresh(int currency) {
		forcedBlockCoinRefresh[currency] = false;
	}
}

/// <summary>
/// State of one StartAnim call: coinsLeft counts coins not yet launched, coinsFinished those that
/// have landed, qty the sprites used and coinValue what each one adds.
/// </summary>
public class CoinAnim {
	public List<Coin> animCoins;
	public int coinsLeft;
	public int coinsFinished;
	public int qty;
	public int type;
	public float cadenceTimer;
	public bool forceCenter;
	public float coinValue;
}
