/*
 * Shows a single reward popup for one of several kinds of reward: coins, premium currency, bait,
 * wood, a cat or a relic. Each setup method rewrites the shared visuals (icon alphas, bait images,
 * texts, shadows and which of the three buttons is visible), so a reused instance keeps nothing
 * from the previous reward. The static type and prevQty fields remember what was last shown, so
 * PubliButton can credit double the amount after a rewarded ad and then queue a new popup showing
 * the doubled reward. Back unregisters the canvas from the coins controller and deactivates the
 * object, and OnPopupReuse registers it again and restores the sorting order captured in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FishingPopup : Popup
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static FishingPopup instance;
    /// <summary>
    /// Amount shown by the last Money or Wood call, kept for ad doubling; -1 means nothing is
    /// pending. It is static, so every instance shares it.
    /// </summary>
    public static int prevQty = -1;
    public SpriteRenderer relicSR;
    public Text bottomText;
    public Text topText;
    public Text titleText;
    public Text numberText;
    public Transform catContainer;
    public Image littleShadow;
    public Image bigShadow;
    public GameObject shareButton;
    public GameObject niceButton;
    public GameObject getMoreButton;
    public Text getMoreButtonText;
    public Image money;
    public Image hardMoney;
    public Image wood;
    /// <summary>
    /// Indexed by bait type; the loops below only touch entries 0 to 2.
    /// </summary>
    public Image[] baits;
    public Canvas canvas;
    public GameObject mapMenu;
    /// <summary>
    /// Written by every setup method and read by PubliButton, which credits wood when this is Wood
    /// and coins for any other value.
    /// </summary>
    public static Type type;
    bool questMenu;
    /// <summary>
    /// Sorting order the canvas had in Awake, so changes made by ForceOrder are undone each time
    /// the popup is reused.
    /// </summary>
    int intialSorting;

    CatMeta catMeta;
    RelicMeta relicMeta;

    StaticAnalytics.VideoLocation videoLocation;

    public override void OnPopupReuse()
    {
        // Restores the sorting order before the canvas is registered again, so an order forced
        // during the last showing does not carry over.
        ForceOrder(intialSorting);
        UIController.RegisterCoinsController(canvas);
        base.OnPopupReuse();
    }

    void Awake()
    {
        instance = this;
        // Binds the canvas to the main camera once, when the object first wakes.
        canvas.worldCamera = Camera.main;
        intialSorting = canvas.sortingOrder;
    }

    public override void Suscribe()
    {
        BackStackAndroid.stack.Add(this);
        base.Suscribe();
    }

    public override void Back()
    {
        MelvovexAudio.WEvent("button");
        UIController.UnRegisterCoinsController(canvas);
        UIController.instance.ClosedMenu();
        CoinPool.instance.RestartPool();

        if (Market.instance != null) Market.instance.CheckColor();
        // Deactivates the object and clears the active flag before the base class runs its own
        // closing logic.
        gameObject.SetActive(false); active = false;
        base.Back();

    }
    public void Close()
    {

        Back();
    }

    public void CloseOutside()
    {
        // Taps outside the popup are ignored while the inherited cooldown is still positive.
        if (closeCooldown <= 0) Back();
    }
    public override void Update()
    {
        // Pulses the visible get-more button: PingPong(t*2, 1) rises from 0 to 1 and falls back
        // over one second, and Lerp maps that to a scale of 0.9 to 1.1; at t = 0.25 it gives 0.5,
        // so the scale is 1.0. A hidden button is reset to scale 1.
        getMoreButton.transform.localScale = Vector3.one * (getMoreButton.activeSelf ? Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2, 1)) : 1);
        base.Update();
    }
    public void ForceOrder(int order, string layer = null)
    {
        canvas.sortingOrder = order;

        // A null layer leaves the current sorting layer as it is and changes only the order.
        if (layer != null)
            canvas.sortingLayerName = layer;
    }
    public void Relic(RelicMeta meta)
    {
        type = Type.Relic;
        relicMeta = meta;
        // Icons are hidden by setting alpha to 0 rather than by disabling them.
        money.color = new Color(1, 1, 1, 0);
        hardMoney.color = new Color(1, 1, 1, 0);
        wood.color = new Color(1, 1, 1, 0);
        for (int i = 0; i < 3; i++) baits[i].enabled = false;
        bottomText.text = "replace me plz";
        topText.text = string.Empty;
        titleText.text = meta.name.ToString();
        numberText.text = string.Empty;
        // Cat and relic popups use the big shadow; counted rewards use the little one.
        littleShadow.color = new Color(littleShadow.color.r, littleShadow.color.g, littleShadow.color.b, 0);
        bigShadow.color = new Color(bigShadow.color.r, bigShadow.color.g, bigShadow.color.b, 1);
        if (!shareButton.activeSelf) shareButton.SetActive(true);
        if (niceButton.activeSelf) niceButton.SetActive(false);
        if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
        relicSR.sprite = meta.sprite;
    }
    public void Money(int _qty, RewardLocation popedBy)
    {
        type = Type.Coins;
        // Records the amount so PubliButton can double it later.
        prevQty = _qty;
        money.color = new Color(1, 1, 1, 1);
        hardMoney.color = new Color(1, 1, 1, 0);
        wood.color = new Color(1, 1, 1, 0);
        for (int i = 0; i < 3; i++) baits[i].enabled = false;
        relicSR.sprite = null;
        bottomText.text = Localization.GetText("fished_popup", 0);
        // Fish gets localized entry 1 and every other source gets entry 2.
        topText.text = popedBy == RewardLocation.Fish ? Localization.GetText("fished_popup", 1) : Localization.GetText("fished_popup", 2);
        titleText.text = Localization.GetText("fished_popup", 3);
        numberText.text = _qty.ToString();
        littleShadow.color = new Color(littleShadow.color.r, littleShadow.color.g, littleShadow.color.b, 1);
        bigShadow.color = new Color(bigShadow.color.r, bigShadow.color.g, bigShadow.color.b, 0);
        switch (popedBy)
        {
            case RewardLocation.Fish:
            case RewardLocation.Video:
            case RewardLocation.Spin:
            case RewardLocation.Quest:
            case RewardLocation.NPC:
            case RewardLocation.Code:
            case RewardLocation.Purchase:
                if (shareButton.activeSelf) shareButton.SetActive(false);
                if (!niceButton.activeSelf) niceButton.SetActive(true);
                if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
                break;
            case RewardLocation.Bottle:
                if (shareButton.activeSelf) shareButton.SetActive(false);
                if (niceButton.activeSelf) niceButton.SetActive(false);
                // Bottle is the only source that can offer the get-more button. If an ad is ready
                // but the button is already showing, neither branch runs and the buttons stay as
                // they are.
                if (Belnoren.Publi.ready && !getMoreButton.activeSelf)
                {
                    videoLocation = StaticAnalytics.VideoLocation.CoinBottle;
                    getMoreButton.SetActive(true);
                }
                else if (!Belnoren.Publi.ready)
                {
                    if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
                    if (!niceButton.activeSelf) niceButton.SetActive(true);
                }
                break;
        }
        // The label always shows double the amount, even when the button is hidden: with _qty 50,
        // "{0}" becomes "100".
        getMoreButtonText.text = Localization.GetText("fished_popup", 7).Replace("{0}", "" + (_qty * 2));
        // The first argument differs per reward: 1 here, 0 in HardMoney and 2 in Wood.
        UIController.instance.coinsController.StartAnim(1, money.gameObject.transform.position, _qty, false, false);
    }
    public void HardMoney(int qty, bool fished = false)
    {
        // Normal type, and prevQty is left alone, so this reward is never doubled.
        type = Type.Normal;
        money.color = new Color(1, 1, 1, 0);
        hardMoney.color = new Color(1, 1, 1, 1);
        wood.color = new Color(1, 1, 1, 0);
        for (int i = 0; i < 3; i++) baits[i].enabled = false;
        relicSR.sprite = null;
        bottomText.text = Localization.GetText("fished_popup", 9);
        titleText.text = Localization.GetText("fished_popup", 4);
        numberText.text = qty.ToString();
        littleShadow.color = new Color(littleShadow.color.r, littleShadow.color.g, littleShadow.color.b, 1);
        bigShadow.color = new Color(bigShadow.color.r, bigShadow.color.g, bigShadow.color.b, 0);
        // The fished flag chooses between localized entries 1 and 2.
        topText.text = fished ? Localization.GetText("fished_popup", 1) : Localization.GetText("fished_popup", 2);
        if (shareButton.activeSelf) shareButton.SetActive(false);
        if (!niceButton.activeSelf) niceButton.SetActive(true);
        if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
        UIController.instance.coinsController.StartAnim(0, hardMoney.gameObject.transform.position, qty, false, false);
    }
    public void Bait(int qty, int baitType)
    {
        type = Type.Normal;
        money.color = new Color(1, 1, 1, 0);
        hardMoney.color = new Color(1, 1, 1, 0);
        wood.color = new Color(1, 1, 1, 0);
        // Only the image whose index equals baitType is enabled; a value outside 0 to 2 leaves all
        // three off.
        for (int i = 0; i < 3; i++) baits[i].enabled = i == baitType;
        relicSR.sprite = null;
        // Texts are offset by bait type: baitType 1 reads entries 11 and 14.
        bottomText.text = Localization.GetText("fished_popup", 10 + baitType);
        titleText.text = Localization.GetText("fished_popup", 13 + baitType);
        numberText.text = qty.ToString();
        littleShadow.color = new Color(littleShadow.color.r, littleShadow.color.g, littleShadow.color.b, 1);
        bigShadow.color = new Color(bigShadow.color.r, bigShadow.color.g, bigShadow.color.b, 0);
        topText.text = Localization.GetText("fished_popup", 2);
        if (shareButton.activeSelf) shareButton.SetActive(false);
        if (!niceButton.activeSelf) niceButton.SetActive(true);
        if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
    }

    public void Wood(int _qty, RewardLocation popedBy)
    {
        // Sets both fields so a later ad can double the wood.
        type = Type.Wood; prevQty = _qty;
        money.color = new Color(1, 1, 1, 0);
        hardMoney.color = new Color(1, 1, 1, 0);
        wood.color = new Color(1, 1, 1, 1);
        for (int i = 0; i < 3; i++) baits[i].enabled = false;
        relicSR.sprite = null;
        bottomText.text = Localization.GetText("fished_popup", 5);
        titleText.text = Localization.GetText("fished_popup", 6);
        numberText.text = _qty.ToString();
        littleShadow.color = new Color(littleShadow.color.r, littleShadow.color.g, littleShadow.color.b, 1);
        bigShadow.color = new Color(bigShadow.color.r, bigShadow.color.g, bigShadow.color.b, 0);
        switch (popedBy)
        {
            case RewardLocation.Bottle:
                topText.text = Localization.GetText("fished_popup", 2);
                if (shareButton.activeSelf) shareButton.SetActive(false);
                // Unlike Money, this branch switches both buttons unconditionally when an ad is
                // ready.
                if (Belnoren.Publi.ready)
                {
                    videoLocation = StaticAnalytics.VideoLocation.WoodBottle;
                    getMoreButton.SetActive(true);
                    niceButton.SetActive(false);
                }
                else
                {
                    if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
                    if (!niceButton.activeSelf) niceButton.SetActive(true);
                }
                break;
            case RewardLocation.Fish:
            case RewardLocation.Video:
            case RewardLocation.Quest:
            case RewardLocation.Spin:
            case RewardLocation.NPC:
            case RewardLocation.Code:
            case RewardLocation.Purchase:
                // Every non-bottle source shows entry 2 and only the Nice button.
                topText.text = Localization.GetText("fished_popup", 2);
                if (shareButton.activeSelf) shareButton.SetActive(false);
                if (!niceButton.activeSelf) niceButton.SetActive(true);
                if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
                break;
        }
        getMoreButtonText.text = Localization.GetText("fished_popup", 7).Replace("{0}", "" + (_qty * 2));
        UIController.instance.coinsController.StartAnim(2, wood.gameObject.transform.position, _qty, false, false);
    }
    public void Cat(CatMeta _cat)
    {
        type = Type.Cat;
        catMeta = _cat;
        money.color = new Color(1, 1, 1, 0);
        hardMoney.color = new Color(1, 1, 1, 0);
        wood.color = new Color(1, 1, 1, 0);
        for (int i = 0; i < 3; i++) baits[i].enabled = false;
        relicSR.sprite = null;
        bottomText.text = "he likes mindirinas :3";
        topText.text = string.Empty;
        titleText.text = _cat.name.ToString();
        numberText.text = string.Empty;
        littleShadow.color = new Color(littleShadow.color.r, littleShadow.color.g, littleShadow.color.b, 0);
        bigShadow.color = new Color(bigShadow.color.r, bigShadow.color.g, bigShadow.color.b, 1);
        if (!shareButton.activeSelf) shareButton.SetActive(true);
        if (niceButton.activeSelf) niceButton.SetActive(false);
        if (getMoreButton.activeSelf) getMoreButton.SetActive(false);
        // Takes a cat object from the pool and parents it under catContainer, with order 20 on the
        // "Popup" layer. Scale and position are reset so it sits at the container origin whatever
        // its previous parent was.
        Cat c = SailorPool.GetCat(_cat);
        c.transform.SetParent(catContainer);
        c.SetupOrder(20);
        c.SetupLayer("Popup");
        c.transform.localScale = Vector3.one;
        c.transform.localPosition = Vector3.zero;
    }
    public void NiceButton()
    {
        Close();
    }
    public void ShareButton()
    {
        switch (type)
        {
            case Type.Cat: break;
            case Type.Relic: break;
        }
    }
    public void PubliButton()
    {
        // Nothing happens when no rewarded ad is ready.
        if (Belnoren.Publi.ready)
        {
            MelvovexAudio.WEvent("button");
            // The first callback grants the reward. The other two put up a veil with a timer of 5
            // and then remove it.
            Belnoren.Publi.ShowRewardedAd(() =>
            {
                // Logged before the check, so the logged amount is -1 when nothing is pending.
                StaticAnalytics.SeenVideo(videoLocation, prevQty);
                if (prevQty > 0)
                {
                    // Doubles the shown amount: a popup showing 50 coins adds 100 more.
                    int qty = prevQty * 2;
                    if (type == Type.Wood)
                    {
                        GeneralStats.AddWood(qty);
                    }
                    else
                    {
                        GeneralStats.AddCoins(qty);
                    }
                    // Reset before queueing, so the same amount cannot be doubled twice.
                    prevQty = -1;
                    // Inserted at index 0 so it is the next thing the queue shows. It captures the
                    // local qty, but it reads the static type only when it runs.
                    UIController.instance.queue.Insert(0, () =>
                    {
                        MelvovexAudio.WEvent("popup");
                        // Video as the source gives the follow-up popup only the Nice button, so
                        // it offers no second doubling.
                        if (type == Type.Wood) PopupPool.Instance.ReusePopup<FishingPopup>().Wood(qty, RewardLocation.Video);
                        else PopupPool.Instance.ReusePopup<FishingPopup>().Money(qty, RewardLocation.Video);
                    });
                }
                // Runs whether or not a reward was granted, after the follow-up popup has been
                // queued.
                Close();
            }, () =>
            {
                Veil.instance.ActiveVeilWithTimer(5);
            }, () =>
            {
                Veil.instance.DisableVeil();
            });
        }
    }

    public void ForceQuestMenu()
    {
        questMenu = true;
    }

    #region Types
    /// <summary>
    /// Where a reward came from. Only Bottle can offer the ad-doubling button in Money and Wood.
    /// </summary>
    public enum RewardLocation
    {
        Fish,
        Video,
        Bottle,
        Spin,
        Quest,
        NPC,
        Code,
        Purchase
    }

    /// <summary>
    /// Kind of content shown. HardMoney and Bait use Normal; Coins and Wood are the kinds
    /// PubliButton treats differently.
    /// </summary>
    public enum Type
    {
        Normal,
        Cat,
        Relic,
        Wood,
        Coins,
        Zone
    }

    #endregion
}
