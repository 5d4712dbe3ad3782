/*
 * Shows a rating prompt with a pooled cat on display. Prepare records when the prompt was shown,
 * takes a mannequin cat and skin from SailorPool, and places the cat in catContainer1 above the
 * canvas order. Rate, DontShowAgain, Close and CloseOutside all end in Back, which returns the cat
 * and skin to the pool and deactivates the popup. Rate opens the rate link only when the network
 * is reachable.
 */
using Belnoren;
using UnityEngine;
using UnityEngine.UI;

public class RatePopup : Popup
{
	public static RatePopup instance;

	public Transform catContainer1;

	public Canvas canvas;

	public CatMeta blondie;

	/// <summary>
	/// ForceSortingOrder draws these just below the canvas, with entry 0 one step lower still.
	/// </summary>
	public SpriteRenderer[] items;

	private Cat cat1;

	private Skin skin1;

	public ParticleSystem confeti;

	public GameObject rateButton;

	/// <summary>
	/// Canvas order captured in Awake and restored on each reuse.
	/// </summary>
	private int initialSorting;

	public override void OnPopupReuse()
	{
		ForceSortingOrder(initialSorting);
		base.OnPopupReuse();
	}

	public override void Suscribe()
	{
		BackStackAndroid.stack.Add(this);
		base.Suscribe();
	}

	public override void Back()
	{
		MelvovexAudio.WEvent("button");
		UIController.instance.ClosedMenu();
		CoinPool.instance.RestartPool();
		// Gives back what Prepare took, then clears both fields.
		SailorPool.ReturnSailor(cat1, skin1);
		cat1 = null;
		skin1 = null;
		ClosetPager.isOnPopup = false;
		if (ClosetPager.instance != null)
		{
			ClosetPager.instance.isShowingPopup = false;
		}
		gameObject.SetActive(false);
		active = false;
		base.Back();
	}

	public void ForceSortingOrder(int order)
	{
		canvas.sortingOrder = order;
		for (int i = 0; i < items.Length; i++)
		{
			items[i].sortingLayerName = canvas.sortingLayerName;
			// For example, canvas order 10 puts the items at 9, item 0 at 8, and Prepare puts the
			// cat at 11.
			items[i].sortingOrder = canvas.sortingOrder - 1;
			if (i == 0)
			{
				items[i].sortingOrder = canvas.sortingOrder - 2;
			}
		}
	}

	private void Awake()
	{
		instance = this;
		canvas.worldCamera = Camera.main;
		initialSorting = canvas.sortingOrder;
	}

	public override void Update()
	{
		rateButton.transform.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f));
		if (closeCooldown > 0f)
		{
			// CloseOutside ignores outside clicks until this reaches zero.
			closeCooldown -= Time.deltaTime;
		}
		base.Update();
	}

	public void Prepare()
	{
		GeneralStats.lastRateShowed.SetValue(Belnoren.Tools.NowSeconds(), false);
		skin1 = SailorPool.GetSkin(GeneralStats.idSkins[172]);
		cat1 = SailorPool.GetManiqui();
		cat1.enabled = true;
		cat1.SetupSkin(skin1, null);
		cat1.transform.SetParent(catContainer1);
		// Placed one above the canvas so the cat draws over it.
		cat1.SetupOrder(canvas.sortingOrder + 1);
		cat1.SetupLayer(canvas.sortingLayerName);
		cat1.transform.localScale = Vector3.one;
		cat1.transform.localPosition = Vector3.zero;
		cat1.freezeAnims = false;
	}

	public void DontShowAgain()
	{
		GeneralStats.dontShowAgainRate.SetValue(true, false);
		Close();
	}

	public void Rate()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SocialManager.UrlClick("rate");
		}
		Close();
	}

	public void Close()
	{
		Back();
	}

	public void CloseOutside()
	{
		if (closeCooldown <= 0f)
		{
			Back();
		}
	}
}
