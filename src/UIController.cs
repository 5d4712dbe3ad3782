/*
 * Runs the game's on-screen interface from a static UI state. Each frame, Update reads that state
 * and game stats to do several things: hide or restore HUD pieces by moving them between an
 * off-screen point and their rest position, animate notification icons, ease the camera toward a
 * focused cat, and let PopupRoutine drain the popup and notification queues. Menus push states
 * through ChangeState and pop them through ClosedMenu, which returns to Main when the stack
 * empties. A drag begun by StartSwipe slides two zone avatars in Update, and LateUpdate commits
 * the zone change when the button is released. Other scripts reach this controller through the
 * static instance set in Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Belnoren;
using UnityEngine.UI;

/// <summary>
/// Also takes part in the back-button stack: Suscribe registers it and Back handles the press.
/// </summary>
public class UIController : Interface
{
    /// <summary>
    /// Assigned in Awake. The static helpers such as RegisterCoinsController dereference it, so
    /// they must not run before this object has woken.
    /// </summary>
    public static UIController instance;


    /// <summary>
    /// Stays PreGame until something assigns uiState. Start calls DoEnterMain rather than
    /// EnterMain, so startup alone does not switch the state to Main.
    /// </summary>
    private static UIState m_uiState = UIState.PreGame;
    public static UIState uiState
    {
        get
        {
            return m_uiState;
        }

        // Every assignment recomputes Octahedron.allowed, even when the value does not change.
        // Only Main allows it, and each assignment of Main also runs Octahedron.Check again.
        set
        {
            m_uiState = value;

            Octahedron.allowed = value == UIState.Main;
            if (Octahedron.allowed) Octahedron.Check();
        }
    }

    public GameObject mainMenu;
    public GameObject editCatsMenu;
    public GameObject editSkinsMenu;
    public GameObject upgradeMenu;
    public GameObject mapMenu;
    public GameObject questMenu;
    /// <summary>
    /// Holds the menu spawned by ShowMenu or re-created by ClosedMenu so that CloseMenu can destroy
    /// it.
    /// </summary>
    GameObject mainMenuInstance;

    // | Public
    public Canvas canvas;
    public Transform canvasTransform;
    public Transform moneyCanvas;
    public RectTransform lowerHUD;
    public RectTransform upperHUD_r;
    public RectTransform bottlesTransform;

    public CanvasGroup questButtonHUD;
    public FlashFX flash;

    public Image veil;
    [Header("PALETTE")]
    public Color green;
    public Color violet;
    public Color red;


    [Header("SHOALS")]
    public MarkerComponents marker_p1;
    public MarkerComponents marker_p2;
    public MarkerComponents marker_p3;
    public MarkerComponents marker_shoal_p1;
    public MarkerComponents marker_shoal_p2;
    public MarkerComponents marker_shoal_p3;
    public Sprite[] zoneSprites;
    public Sprite[] barSprites;
    public Color[] shoalColors;
    public Transform shoalLimitLeft;
    public Transform shoalLimitRight;

    [HideInInspector]
    public bool upgradeNowButtonShouldBreathe = false;

    /// <summary>
    /// While true, Update keeps the main canvas off-screen and hides the menu button, whatever the
    /// state.
    /// </summary>
    public static bool chestPrize = false;
    public Text chestCountText;
    public Transform chestCount;

    public GameObject rightLateralLayout;
    public GameObject editCatsButton;
    public GameObject editSkinButton;
    public GameObject editSkinButtonArrow;
    public Image tutorialArrow;

    /// <summary>
    /// Canvases that compete to host the coins display. This controller's own canvas is added in
    /// Awake as the first candidate, and SetupCoinsController picks the top-most one each frame.
    /// </summary>
    List<Canvas> coinsSolicitors;

    [Header("OTHERS")]
    public bool delayedNotifications = false;
    /// <summary>
    /// A request flag consumed by PopupRoutine. CheckCatNotif clears it as its first step.
    /// </summary>
    public static bool checkCatNotif;

    /// <summary>
    /// History of states pushed by ChangeState, with the newest last; ClosedMenu pops it. It is
    /// created in Initialize, which Start runs before the first Update reads it.
    /// </summary>
    List<UIState> stateStack;

    /// <summary>
    /// While true, PopupRoutine never drains notificationQueue.
    /// </summary>
    public static bool avoidQuestsNotifs = false;
    /// <summary>
    /// Consumed by PopupRoutine whether or not an ad actually shows. interstitialLocation is the
    /// tag sent to analytics when one does show.
    /// </summary>
    public static bool doInterstitial = false;
    public static string interstitialLocation = "lc1";

    /// <summary>
    /// Recomputed every Update. It is true only when the fishing recharge cooldown has elapsed and
    /// the camera is within 0.5 units of its target.
    /// </summary>
    public static bool enabledActions = true;
    public const float outsideCooldownTime = 0.5f;
    /// <summary>
    /// Notifications run one per PopupRoutine call, and only in the play-related states listed
    /// there.
    /// </summary>
    public List<Action> notificationQueue = new List<Action>();
    /// <summary>
    /// First-in, first-out popup actions. PopupRoutine invokes and removes one entry per call; this
    /// queue has the highest priority there.
    /// </summary>
    public List<Action> queue = new List<Action>();

    /// <summary>
    /// Off-screen parking spot for HUD pieces. The code treats a world y above 10 as hidden: y 20
    /// passes that test, and the resting position of zero does not.
    /// </summary>
    public static Vector3 ifcHidden = new Vector3(20f, 20f, 0f);

    public ParticleSystem boatConfetti;
    float refreshQuestsTimer;
    bool hideAll;
    /// <summary>
    /// DoEnterMain sets this to 0.1 and Update counts it down by frame time. canFish needs it at or
    /// below zero, so fishing is blocked for about a tenth of a second after entering Main.
    /// </summary>
    float fishCooldown = 0f;
    /// <summary>
    /// Every condition must hold at once: Main state, no cooldown, progress in the current zone,
    /// tutorial not at those steps, a lead cat present and not in the Minihappy expression, and the
    /// rod shown.
    /// </summary>
    public bool canFish
    {
        get
        {
            return uiState == UIState.Main && fishCooldown <= 0f && Fishing.GetCurrentZoneProg() > 0f && GeneralStats.tutorialPhase.content != 21 && GeneralStats.tutorialPhase.content != TutorialStep.TIRE_CAT && GameControl.instance.leadCat != null && GameControl.instance.leadCat.prevExpression != Cat.CatExpressions.Minihappy && !Fishing.rodHiden;
        }
    }



    /// <summary>
    /// StartSwipe sets this and LateUpdate clears it on release. While it is set, Update drags the
    /// avatars and stops easing them home.
    /// </summary>
    public static bool posibleSwipe = false;
    /// <summary>
    /// Set once a drag exceeds 0.2 world units horizontally, and cleared on release.
    /// </summary>
    public static bool swipeLocked = false;



    // Use this for initialization
    void Awake()
    {
        instance = this;
        // The camera's starting position becomes the default that Update eases back to whenever no
        // cat is focused.
        resetPosCam = mainCamera.transform.position;
        // Room for 16 entries is reserved up front. The controller's own canvas goes in first so
        // there is always a fallback host for the coins display.
        coinsSolicitors = new List<Canvas>(16);
        coinsSolicitors.Add(this.canvas);
    }

    /// <summary>
    /// The order matters. Suscribe joins the back-button stack, Initialize creates stateStack that
    /// Update needs, and DoEnterMain refreshes the HUD without changing uiState.
    /// </summary>
    public void Start()
    {
        Suscribe();
        Initialize();
        DoEnterMain();

    }

    /// <summary>
    /// The Contains check makes repeated registration of one canvas collapse into a single entry.
    /// </summary>
    public static void RegisterCoinsController(Canvas _canvas)
    {
        if (!UIController.instance.coinsSolicitors.Contains(_canvas))
        {
            UIController.instance.coinsSolicitors.Add(_canvas);
        }

    }

    /// <summary>
    /// Canvases destroyed without unregistering are pruned later by SetupCoinsController instead.
    /// </summary>
    public static void UnRegisterCoinsController(Canvas _canvas)
    {

        if (UIController.instance.coinsSolicitors.Contains(_canvas))
        {
            UIController.instance.coinsSolicitors.Remove(_canvas);
        }

    }

    public Canvas coinsControllerCanvas;
    public CoinsController coinsController;

    /// <summary>
    /// Places the coins canvas just above whichever registered canvas draws on top. For example,
    /// with candidates at (layer value 0, order 5) and (layer value 1, order 0), the second wins on
    /// layer value, so the coins canvas moves to that layer with order 1.
    /// </summary>
    void SetupCoinsController()
    {
        Canvas masterCanvas = null;
        // Iterating backwards lets RemoveAt drop entries without skipping the next one.
        for (int i = this.coinsSolicitors.Count - 1; i >= 0; i--)
        {
            var sol = this.coinsSolicitors[i];
            // Destroyed Unity objects compare equal to null, so canvases destroyed since they
            // registered are removed here.
            if (sol == null)
            {
                this.coinsSolicitors.RemoveAt(i);
            }
            else
            {
                if (masterCanvas == null)
                {
                    masterCanvas = sol;
                }
                else
                {
                    // A higher sorting layer value wins outright. Sorting order only breaks ties
                    // on the same layer, and a full tie keeps the earlier pick.
                    if (sol.cachedSortingLayerValue > masterCanvas.cachedSortingLayerValue)
                    {
                        masterCanvas = sol;
                    }
                    else if (sol.cachedSortingLayerValue == masterCanvas.cachedSortingLayerValue)
                    {
                        // CHECK ORDER
                        masterCanvas = sol.sortingOrder > masterCanvas.sortingOrder ? sol : masterCanvas;
                    }

                }
            }
        }

        if (masterCanvas != null)
        {
            // The coins canvas is set one order above the winner, on the winner's layer.
            if (this.coinsControllerCanvas.sortingOrder != masterCanvas.sortingOrder || this.coinsControllerCanvas.sortingLayerID != masterCanvas.sortingLayerID)
            {
                this.coinsControllerCanvas.sortingOrder = masterCanvas.sortingOrder + 1;
                this.coinsControllerCanvas.sortingLayerID = masterCanvas.sortingLayerID;
            }
        }
    }


    // [B] Update camera position if the cat is focused
    // If it's focused, sets the corresponding position and slowly lerps in that direction.
    // If not, restores the default position with a slower speed.
    public Camera mainCamera;
    internal Vector3 targetCamPos;
    void Update()
    {
        // This runs every frame because canvases can register or unregister at any moment.
        SetupCoinsController();
        // [M] Camera
        targetCamPos = focused && focus != null ? new Vector3(focus.transform.position.x, focus.transform.position.y + .4f, mainCamera.transform.position.z) : resetPosCam;

        // Restrictions
        enabledActions = Fishing.rechargeLimitCooldown <= 0f && Vector3.Distance(mainCamera.transform.position, targetCamPos) < .5f;

        // Lerping by deltaTime times a rate moves a fixed fraction of the remaining gap each
        // frame, which gives an easing curve. At 60 fps with rate 3, each frame covers 5% of the
        // gap. enabledActions, computed just above, uses the distance before this frame's step.
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, targetCamPos, Time.deltaTime * (focused  ? 2f : 3f));
        // Zooms to 2.5 while a cat is focused and back to 5 otherwise, at the same rates as the
        // position.
        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, focused ? 2.5f : 5f, Time.deltaTime * (focused  ? 2f : 3f));

        if (fishCooldown > 0f)
            fishCooldown -= Time.deltaTime;

        // [M] Hide interface when no fishes
        if (GeneralStats.timesFished.content <= 0 && lowerHUD.gameObject.activeSelf)
        {
            // Runs only while lowerHUD is still active, so the tutorial preparation happens once
            // per transition to "no fish caught" rather than every frame.
            lowerHUD.gameObject.SetActive(false);
            upperHUD_r.gameObject.SetActive(false);

            NewTutorial.instance.PrepareFor(0);
        }
        else
        {
            // Both HUD parts come back only once at least one fish has been caught.
            if (GeneralStats.timesFished.content > 0)
            {
                if (!lowerHUD.gameObject.activeSelf)
                    lowerHUD.gameObject.SetActive(true);
                if (!upperHUD_r.gameObject.activeSelf)
                    upperHUD_r.gameObject.SetActive(true);
            }
        }

        // [M] Coins canvas
        if (uiState == UIState.Animation
            || uiState == UIState.AnimationStatic
            || uiState == UIState.MenuFullScreen
            || GeneralStats.timesFished.content < 1)
        {
            // The y test writes the position only when it changes, so a canvas that is already
            // hidden or already shown is left alone.
            if (moneyCanvas.position.y < 10f)
                moneyCanvas.position =
                    ifcHidden;
        }
        else
        {
            if (moneyCanvas.position.y > 10f)
                moneyCanvas.position =
                    Vector3.zero;
        }


        // [M] Show and hide interface
        if (chestPrize
            || uiState == UIState.Animation
            || uiState == UIState.AnimationStatic
            || uiState == UIState.MenuFullScreen
            || stateStack.Contains(UIState.MenuFullScreen)
            || uiState == UIState.PostAnimation)
        {
            // These states hide the whole canvas together with the menu button.
            if (canvasTransform.position.y < 10f)
                canvasTransform.position =
                    ifcHidden;

            if (menuButton.activeSelf)
                menuButton.SetActive(false);
        }else if (uiState == UIState.Playing || uiState == UIState.Focused)
        {
            // In Playing and Focused states only the bottles are parked, and the main canvas is
            // left where it is.
            if (bottlesTransform.position.y < 10f)
                bottlesTransform.position =
                    ifcHidden;

            if (menuButton.activeSelf)
                menuButton.SetActive(false);
        }else
        {
            // Every remaining state brings the canvas back. The menu button is then shown except
            // in the two editing states.
            if (canvasTransform.position.y > 10f)
                canvasTransform.position =
                    Vector3.zero;

            if (uiState == UIState.EditingBoat || uiState == UIState.Editing)
            {
                if (menuButton.activeSelf)
                    menuButton.SetActive(false);
            }
            else if (!menuButton.activeSelf)
            {
                menuButton.SetActive(true);
            }

            if (uiState == UIState.Focused)
            {
                if (bottlesTransform.position.y < 10f)
                    bottlesTransform.position =
                        ifcHidden;
            }else
            {
                // Bottles stay hidden while the social or rate popup is on screen, and come back
                // once both close.
                if(SocialCatPopup.instance.gameObject.activeSelf || RatePopup.instance.gameObject.activeSelf)
                {
                    if (bottlesTransform.position.y < 10f)
                        bottlesTransform.position =
                            ifcHidden;
                }else
                {
                    // The check uses world y, but the restore writes localPosition zero, which
                    // puts the bottles back at their parent's origin.
                    if (bottlesTransform.position.y > 10f)
                        bottlesTransform.localPosition =
                            Vector3.zero;
                }

            }
        }

        // Popups

        if (uiState == UIState.Main || uiState == UIState.PostAnimation || uiState == UIState.Market)
        {
            // Popups run only in these three states, so queued items wait through animations,
            // menus and editors.
            PopupRoutine();
        }

        // LateralMenu
        if (uiState == UIState.Editing || uiState == UIState.EditingBoat || uiState == UIState.Focused || uiState == UIState.Playing)
        {
            // In editing, focused and playing states, the quest button and the lower HUD are
            // parked off-screen.
            if (questButtonHUD.transform.position.y < 10f)
                questButtonHUD.transform.position =
                    ifcHidden;

            if (lowerHUD.transform.position.y < 10f)
                lowerHUD.transform.position =
                    ifcHidden;
        }
        else
        {

            if (questButtonHUD.transform.position.y > 10f)
                questButtonHUD.transform.localPosition =
                    Vector3.zero;

            if (lowerHUD.transform.position.y > 10f)
                lowerHUD.transform.localPosition =
                    Vector3.zero;
        }

        // Right lateral Menu
        if (GeneralStats.openedBottles.content < 1)
        {
            // The right lateral menu and the skin editor button stay hidden until at least one
            // bottle has been opened.
            if (rightLateralLayout.activeSelf)
                rightLateralLayout.SetActive(false);
            if (editSkinButton.activeSelf)
                editSkinButton.SetActive(false);
        }
        else
        {
            if (!rightLateralLayout.activeSelf)
                rightLateralLayout.SetActive(true);
            if (!editSkinButton.activeSelf)
                editSkinButton.SetActive(true);
        }

        // The arrow points at the skin button until the skin editor has been opened once, and it
        // is hidden during Fade and Animation.
        if (editSkinButton.activeSelf && !GeneralStats.firstTimeEditSkins.content && uiState != UIState.Fade && uiState != UIState.Animation)
        {
            if (!editSkinButtonArrow.activeSelf)
                editSkinButtonArrow.SetActive(true);
        }
        else if (editSkinButtonArrow.activeSelf) editSkinButtonArrow.SetActive(false);

        // PingPong(t × 2, 1) sweeps 0→1→0 once per second, and scaling by 75 bobs the arrow
        // between 0 and −75 local units. For example, at t = 0.25 the value is 0.5, so y is −37.5.
        editSkinButtonArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75, 0f);



        // LateralLeftMenu
        if (GeneralStats.allBoats[0].state.content == 0)
        {
            // The edit-cats button is hidden while the first boat's state is 0.
            if (editCatsButton.activeSelf)
                editCatsButton.SetActive(false);
        }
        else
        {
            if (!editCatsButton.activeSelf)
                editCatsButton.SetActive(true);
        }

        refreshQuestsTimer += Time.deltaTime;
        // Quests are checked about once a second. Resetting the timer to zero discards any
        // overshoot.
        if (refreshQuestsTimer > 1f)
        {
            refreshQuestsTimer = 0f;
            DailySystem.SetNewStartTimeAndCheckIfMustUpdateQuests();
        }

        // [M] Notifications
        refreshNotificationsTimer += Time.deltaTime;
        // The timer keeps running outside Main, so the refresh fires on the first Main frame once
        // a second has passed.
        if (refreshNotificationsTimer > 1f
            && uiState == UIState.Main)
        {
            refreshNotificationsTimer = 0f;
            RefreshMenuNotifications();
        }

        // While upgradeBlink is set, the scale pulses between 0.9 and 1.1 with a one-second
        // period; otherwise it stays at 1.
        upgradeTransform.localScale = Vector3.one * (upgradeBlink ? Mathf.Lerp(.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)) : 1f);
        menuTransform.localScale = Vector3.one * (menuNotification.activeSelf ? Mathf.Lerp(.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)) : 1f);

        animTime += Time.deltaTime;
        // Wrapping animTime into [0, 1) gives the map, spin and quest shakes one shared phase on
        // the shakeAnim curve. The spin object shakes whenever Update runs.
        animTime = animTime % 1f;
        if (mapNotification.activeSelf)
            mapButtonTransform.localEulerAngles = new Vector3(0, 0, 1) * shakeAnim.Evaluate(animTime);

        spinObject.transform.localEulerAngles = new Vector3(0, 0, 1) * shakeAnim.Evaluate(animTime);

        if (questNotification.activeSelf)
            questsButtonTransform.localEulerAngles = new Vector3(0, 0, 1) * shakeAnim.Evaluate(animTime);

        if (catEditorNotification.activeSelf)
            catEditorTransform.localScale = Vector3.one * Mathf.Lerp(.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f));
        else
            catEditorTransform.localScale = Vector3.one;


        // The flag is consumed on the next Update, and this route always shows the shells variant.
        if (buyedPopup)
        {
            PurchasedPopUp(true, buyedPopupQty);
            buyedPopup = false;
        }


        // The arrow is switched on only before the first cat has been cared for, and only while
        // boat state is 1 and slot 1 holds a cat that is bored, dirty or hungry.
        if (!GeneralStats.firstCatCared.content
            && GameControl.instance.boat.meta.state.content == 1
            && GameControl.instance.boat.slots[1].cat != null)
        {
            if (GameControl.instance.boat.slots[1].meta.getState == SlotMeta.SlotState.Bored ||
                GameControl.instance.boat.slots[1].meta.getState == SlotMeta.SlotState.Dirty ||
                GameControl.instance.boat.slots[1].meta.getState == SlotMeta.SlotState.Hungry)
            {
                tutorialArrow.enabled = true;
            }
        }

        if (tutorialArrow.enabled)
        {

            // While the arrow is on, it follows the slot 1 cat one unit above its position. It
            // switches off as soon as the equipped state, the cat, Main state or the care need no
            // longer matches.
            if (GameControl.instance.boat.meta.equipedState.content == 1
            && GameControl.instance.boat.slots[1].cat != null
            && UIController.uiState == UIState.Main
                && (GameControl.instance.boat.slots[1].meta.getState == SlotMeta.SlotState.Bored ||
                    GameControl.instance.boat.slots[1].meta.getState == SlotMeta.SlotState.Dirty ||
                    GameControl.instance.boat.slots[1].meta.getState == SlotMeta.SlotState.Hungry))
            {
                ((RectTransform)tutorialArrow.transform.parent).transform.position = GameControl.instance.boat.slots[1].cat.transform.position + Vector3.up * 1f;
                tutorialArrow.transform.localPosition = new Vector3(0f, -Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f) * 75, 0f);
            }
            else
            {
                tutorialArrow.enabled = false;
            }
        }



        // Clears freezeAnims on every seated cat every frame.
        for (int i = 0; i < GameControl.instance.boat.slots.Length; i++)
        {
            var slot = GameControl.instance.boat.slots[i];
            if (slot.cat != null && slot.cat.freezeAnims)
            {
                slot.cat.freezeAnims = false;
            }
        }

        if (posibleSwipe && Input.GetMouseButton(0))
        {
            // Positive when the pointer has moved left of where the drag started. For example, a
            // start x of 1.0 and a current x of 0.6 give 0.4: avatar 0, target zone +1, and
            // swipeLocked because 0.4 exceeds 0.2.
            float diffX = startingPosMouse.x - Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

            int avatarId = 1;
            if (diffX > 0)
                avatarId = 0;

            if (Mathf.Abs(diffX) > .2f)
                swipeLocked = true;

            int diffZone = avatarId == 1 ? -1 : 1;

            // The neighbouring zone must lie inside zoneMetas and have a non-negative state before
            // its avatar is dragged.
            if (GeneralStats.currentZone.content + diffZone >= 0 && GeneralStats.currentZone.content + diffZone < GeneralStats.zoneMetas.Length)
            {
                if (GeneralStats.zoneMetas[GeneralStats.currentZone.content + diffZone].state.content >= 0)
                {
                    float mult = 1f;
                    // mult is the sign of diffX. It is left at 1 when diffX is exactly zero, which
                    // avoids dividing by zero.
                    if (diffX != 0f) mult = diffX / Mathf.Abs(diffX);
                    // The curve maps the drag distance to the avatar's displacement. Adding the
                    // offset recorded in StartSwipe keeps an avatar that was still easing home
                    // from jumping.
                    avatar[avatarId].transform.position = new Vector3(startingPosAvatar[avatarId].position.x - (swipeCurve.Evaluate(Mathf.Abs(diffX)) * mult) + xAvatarOffset[avatarId], startingPosAvatar[avatarId].position.y, startingPosAvatar[avatarId].position.z);
                }
            }
        }

        // When no swipe is in progress, both avatars ease back to their rest points at
        // avatarSpeed.
        if (!posibleSwipe)
        {
            avatar[0].transform.position = Vector3.Lerp(avatar[0].transform.position, startingPosAvatar[0].position, Time.deltaTime * avatarSpeed);
            avatar[1].transform.position = Vector3.Lerp(avatar[1].transform.position, startingPosAvatar[1].position, Time.deltaTime * avatarSpeed);
        }
    }

    public float avatarSpeed = 1f;
    /// <summary>
    /// The horizontal gap between each avatar and its rest point at the moment the swipe begins.
    /// </summary>
    float[] xAvatarOffset = new float[2];
    /// <summary>
    /// Runs after Update in the same frame, so the release is judged on the avatar positions Update
    /// has already produced.
    /// </summary>
    void LateUpdate()
    {
        if (posibleSwipe && Input.GetMouseButtonUp(0))
        {
            int dir = 0;

            // An avatar moved more than 0.7 units from rest commits the swipe. Avatar 0 means the
            // next zone (+1) and avatar 1 the previous one (−1); avatar 0 is checked first.
            if (Vector3.Distance(avatar[0].transform.position, startingPosAvatar[0].position) > .7f)
            {
                dir = 1;
            }
            else if (Vector3.Distance(avatar[1].transform.position, startingPosAvatar[1].position) > .7f)
            {
                dir = -1;
            }else
            {
                dir = 0;
            }

            if (dir != 0)
            {
                MelvovexAudio.WEvent("button", 0f, 1f, 1f);

                bool newBoat = false;

                var target = GeneralStats.currentZone.content + dir;
                GeneralStats.currentZone.SetValue(target);
                // Zone state 1 marks a zone being entered for the first time. Its state is set to
                // 0, its cat is added and seated in slot 0, the boat's dirt clock starts now, a
                // shoal is spawned, and the mini animation is queued.
                if (GeneralStats.zoneMetas[target].state.content == 1)
                {
                    MelvovexAudio.WEvent("open_boat", 0f, 1f, 1f);
                    GeneralStats.zoneMetas[target].state.SetValue(0);

                    // Add cat
                    GeneralStats.zoneMetas[target].zoneCat.AddUnique();
                    GeneralStats.zoneMetas[target].zoneCat.CleanNew();

                    GeneralStats.zoneMetas[target].boat.lastDirt.SetValue(Tools.NowSeconds());
                    GeneralStats.zoneMetas[target].boat.slots[0].catIdPref.SetValue(GeneralStats.zoneMetas[target].zoneCat.id);
                    GeneralStats.zoneMetas[target].boat.slots[0].Refresh();

                    GeneralStats.zoneMetas[target].zoneCat.Equipped();
                    ShoalSystem.NewShoalAtZone(target, Tools.NowSeconds());

                    newBoat = true;
                }
                // Update data and visuals
                GameControl.instance.RefreshZone(target);

                StaticAnalytics.MakeSwipe();
                // Clears Fishing.ingame after every committed zone change.
                Fishing.ingame = false;

                // Make effect
                if (newBoat) GameControl.instance.currentZone.StartMiniAnim();

                // After a committed change the avatars snap straight back instead of easing.
                avatar[0].transform.position = startingPosAvatar[0].position;
                avatar[1].transform.position = startingPosAvatar[1].position;
            }

            // Both swipe flags clear on every release, whether or not a zone changed.
            posibleSwipe = false;
            swipeLocked = false;
        }
    }

    /// <summary>
    /// Runs once, when the popup queue is empty, and is then cleared.
    /// </summary>
    public static Action endedPopupsCallback;

    // POPUP
    public void PopupRoutine()
    {
        //If there is any popup, and tutorial veil is not active
        if (queue.Count > 0
            && !Tutorial.veilActive)
        {
            // Director's event system object is switched on before each queued popup runs. The
            // queue is held back while the tutorial veil is active.
            Director.instance.eventSystem.SetActive(true);
            queue[0].Invoke();
            queue.RemoveAt(0);

        }
        else
        //If there is an end popup action
        if (endedPopupsCallback != null)
        {
            if (endedPopupsCallback != null)
                endedPopupsCallback.Invoke();

            endedPopupsCallback = null;

        }
        else
        //If a cat notification should be checked
        if (checkCatNotif)
        {
            CheckCatNotif();

        }
        else
        //If there is interstitial
        if (doInterstitial)
        {
            // Analytics is recorded only when ShowInterstitial reports true. The flag clears
            // either way, so a failed show is not retried.
            if (Belnoren.Publi.ShowInterstitial())
            {
                StaticAnalytics.SeenInterstitial(interstitialLocation);
            }

            doInterstitial = false;
        }
        else
        //If a fishes tutorial should be started
        if (Fishing.prepareTutorial)
        {
            NewTutorial.instance.PrepareFor(12);

            Fishing.prepareTutorial = false;

        }
        else
        {

            // When reached from Update, only Main is in both this state list and the caller's
            // list.
            if (!avoidQuestsNotifs &&
            (uiState == UIState.Main || uiState == UIState.Focused || uiState == UIState.Playing || uiState == UIState.EditingBoat || uiState == UIState.Editing))
            {
                if (notificationQueue.Count > 0 &&
                    !delayedNotifications)
                {
                    // Check for the cat notification
                    notificationQueue[0].Invoke();
                    notificationQueue.RemoveAt(0);

                    MelvovexAudio.WEvent("mission_notif", 0f, 1f, 1f);
                }
            }
        }
    }


    // [M] Notifications
    public GameObject mapNotification;
    public GameObject marketNotification;
    public GameObject questNotification;
    public GameObject upgradeNotification;
    public GameObject catEditorNotification;
    public GameObject menuNotification;
    public Text marketTimer;
    public Image marketTimerBar;
    public Transform mapButtonTransform;
    public Transform questsButtonTransform;
    public Transform catEditorTransform;
    public Transform menuTransform;
    public AnimationCurve shakeAnim;
    float animTime;
    public Transform upgradeTransform;
    bool upgradeBlink;

    /// <summary>
    /// The map dot lights if any available zone other than the loaded one can afford its next boat
    /// upgrade, or has state 1. Costs are indexed by the boat's current state; for example, state 1
    /// compares r_coinCosts[1] and r_woodCosts[1] against coins and wood. The loop stops at the
    /// first match.
    /// </summary>
    void RefreshMenuNotifications()
    {
        bool needUpgrade = false;
        for (int i = 0; i < GeneralStats.zoneMetas.Length && !needUpgrade; i++)
        {
            var zone = GeneralStats.zoneMetas[i];
            if (zone.state.content > -1 && GameControl.instance.loadedZone != zone)
            {
                if (zone.boat.state.content < 3
                    && zone.boat.r_coinCosts[zone.boat.state.content].content <= GeneralStats.coins.content
                    && zone.boat.r_woodCosts[zone.boat.state.content].content <= GeneralStats.wood.content)
                {
                    needUpgrade = true;
                }
                else if (zone.state.content == 1)
                {
                    needUpgrade = true;
                }
            }
        }
        if (mapNotification.activeSelf != needUpgrade)
        {
            mapNotification.SetActive(needUpgrade);
            mapButtonTransform.localEulerAngles = Vector3.one;
        }


        marketTimer.text = GeneralStats.TimeLeftToString(DailySystem.MarketTimeLeft());
        marketTimerBar.fillAmount = DailySystem.MarketTimeLeftProg();

        // The market dot is switched off on every refresh.
        if (marketNotification.activeSelf)
        {
            marketNotification.SetActive(false);
        }

        bool hasQuest = false;
        // Only the first three quests are checked. One that is finished but not collected lights
        // the dot.
        for (int i = 0; i < 3 && !hasQuest; i++)
        {
            if (DailySystem.QuestFinished(i) && !DailySystem.QuestCollected(i))
            {
                hasQuest = true;
            }
        }
        if (questNotification.activeSelf != hasQuest)
        {
            questNotification.SetActive(hasQuest);
            questsButtonTransform.localEulerAngles = Vector3.one;
        }

        //Upgrade notification
        bool canUpgrade = false;
        // Boat states stop at 3, which leaves no further upgrade to price. upgradeBlink drives the
        // pulse in Update.
        if (GameControl.instance.boat.meta.state.content < 3)
        {
            var boatMeta = GameControl.instance.boat.meta;
            if (boatMeta.r_coinCosts[boatMeta.state.content].content <= GeneralStats.coins.content
                && boatMeta.r_woodCosts[boatMeta.state.content].content <= GeneralStats.wood.content)
            {
                canUpgrade = true;
            }
        }
        if (upgradeNotification.activeSelf != canUpgrade)
        {
            upgradeNotification.SetActive(canUpgrade);
        }
        upgradeBlink = canUpgrade;
    }

    public void CheckCatNotif()
    {
        // The flag is cleared first, so PopupRoutine does not call this again until someone sets
        // it.
        checkCatNotif = false;
        bool needEditor = false;
        // The editor dot lights if any skin meta has a negative state.
        for (int i = 0; i < GeneralStats.skinMetaList.allMetas.Length && !needEditor; i++)
        {
            var skinMeta = (GeneralStats.skinMetaList.allMetas[i] as SkinMeta);
            if (skinMeta.state.content < 0)
            {
                needEditor = true;
            }
        }
        if (catEditorNotification.activeSelf != needEditor)
        {
            catEditorNotification.SetActive(needEditor);
            catEditorTransform.localEulerAngles = Vector3.one;
        }
    }

    public void CheckMenuNotif()
    {

        bool hasNewTrophy = false;
        for (int i = 0; i < GeneralStats.relicMetaList.allMetas.Length && !hasNewTrophy; i++)
        {
            RelicMeta metaRelic = (GeneralStats.relicMetaList.allMetas[i] as RelicMeta);
            // The menu dot lights if any relic has state 2.
            if (metaRelic.state.content == 2)
            {
                hasNewTrophy = true;
            }
        }

        if (menuNotification.activeSelf != hasNewTrophy)
        {
            menuNotification.SetActive(hasNewTrophy);
        }
    }

    /// <summary>
    /// Set elsewhere and consumed by Update, which shows the purchase popup for buyedPopupQty and
    /// clears the flag.
    /// </summary>
    internal bool buyedPopup = false;
    internal int buyedPopupQty = 0;


    [HideInInspector]
    public bool focused = false;
    Cat focus;
    Vector3 resetPosCam;

    /// <summary>
    /// Setting uiState runs the setter's Octahedron logic, and DoEnterMain then refreshes the HUD.
    /// Start calls only DoEnterMain.
    /// </summary>
    public void EnterMain()
    {
        uiState = UIState.Main;
        DoEnterMain();
    }

    public void DoEnterMain()
    {
        BackStackAndroid.Instance.shouldGoBack = true;
        // This cooldown is what delays canFish right after entering Main.
        fishCooldown = 0.1f;
        RefreshMenuNotifications();
        BottleSlots.instance.UpdateBuyNowSlotButtons();
        BubblePool.instance.Show();
        RefreshTopHUD();
    }

    public void StartFishing()
    {
        BubblePool.instance.Hide();
        uiState = UIState.Playing;
        BackStackAndroid.Instance.shouldGoBack = true;
    }

    public void EnterAnim()
    {
        BubblePool.instance.Hide();
        // The back button is disabled for the duration of the animation state.
        BackStackAndroid.Instance.shouldGoBack = false;
        uiState = UIState.Animation;
        MelvovexAudio.WEvent("map_animation", 0f, 1f, 1f);
    }

    public void EnterAnimStatic()
    {
        BubblePool.instance.Hide();
        uiState = UIState.AnimationStatic;
    }

    public void StopFishing()
    {
        BackStackAndroid.Instance.shouldGoBack = true;
        EnterMain();
    }

    public void ShowMenu()
    {
        // Opens only from Main, and not during the upgrade or editor tutorial steps.
        if (uiState != UIState.Main
        || GeneralStats.tutorialPhase.content == TutorialStep.UPGRADE
        || GeneralStats.tutorialPhase.content == TutorialStep.EDITOR)
            return;

        MelvovexAudio.WEvent("button", 0f, 1f, 1f);
        MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
        mainMenuInstance = Instantiate(mainMenu, gameObject.transform);
        // Pushing Menu onto the stack lets ClosedMenu restore the previous state later.
        instance.ChangeState(UIState.Menu);
    }

    public void ShowUpgradeMenu()
    {
        if (uiState != UIState.Main
        || GeneralStats.tutorialPhase.content == TutorialStep.UPGRADE)
            return;

        MelvovexAudio.WEvent("button", 0f, 1f, 1f);
        MelvovexAudio.WEvent("swipe", 0f, 1f, 1f);
        Tutorial.instance.EnterUpgradeMenu();
        BubblePool.instance.Hide();
        Fishing.instance.HideAll();
        Instantiate<GameObject>(upgradeMenu, gameObject.transform);
        // The boat upgrade screen runs in EditingBoat; HideEditMenu and ClosedMenu undo it.
        instance.ChangeState(UIState.EditingBoat);
        SetHomeButtonsVisible(false);

        if (bottlesTransform.position.y < 10f)
            bottlesTransform.position =
                ifcHidden;
    }

    public void CloseMenu()
    {
        // Destroys only the menu object. Popping its state is left to ClosedMenu.
        Destroy(mainMenuInstance);
    }

    public void ShowEditCatsMenu()
    {
        if (uiState != UIState.Main
        || GeneralStats.tutorialPhase.content == TutorialStep.EDITOR)
            return;

        MelvovexAudio.WEvent("button", 0f, 1f, 1f);
        MelvovexAudio.WEvent("swipe", 0f, 1f, 1f);
        Tutorial.instance.OpenEditMenu();
        BubblePool.instance.Hide();
        Fishing.instance.HideAll();
        Instantiate<GameObject>(editCatsMenu, gameObject.transform);
        // Both editors share the Editing state, so HideEditMenu closes either one.
        instance.ChangeState(UIState.Editing);
        SetHomeButtonsVisible(false);

        if (upperHUD_r.position.y < 10f)
            upperHUD_r.transform.position =
                ifcHidden;

        if (bottlesTransform.position.y < 10f)
            bottlesTransform.position =
                ifcHidden;
        
    }

    public void ShowEditSkinsMenu()
    {
        if (uiState != UIState.Main
        || GeneralStats.tutorialPhase.content == TutorialStep.EDITOR)
            return;

        MelvovexAudio.WEvent("button", 0f, 1f, 1f);
        MelvovexAudio.WEvent("swipe", 0f, 1f, 1f);
        Tutorial.instance.OpenEditMenu();
        BubblePool.instance.Hide();
        Fishing.instance.HideAll();
        Instantiate<GameObject>(editSkinsMenu, gameObject.transform);
        instance.ChangeState(UIState.Editing);
        SetHomeButtonsVisible(false);

        if (upperHUD_r.position.y < 10f)
            upperHUD_r.transform.position =
                ifcHidden;

        if(bottlesTransform.position.y < 10f)
            bottlesTransform.position =
                ifcHidden;
        
        // The skin editor's first opening shows the cat veils (step 20).
        if (!GeneralStats.firstTimeEditSkins.content)
            NewTutorial.instance.PrepareFor(20);
        // Marking the skin editor as seen also stops Update showing the skin button arrow.
        GeneralStats.firstTimeEditSkins.SetValue(true);
    }

    /// <summary>
    /// Showing resets local positions to the parent's origin, and hiding parks the objects at the
    /// world off-screen point.
    /// </summary>
    public void SetHomeButtonsVisible(bool _mode)
    {
        if (_mode)
        {
            lowerHUD.localPosition =
                Vector3.zero;
            bottlesTransform.localPosition =
                Vector3.zero;
            questButtonHUD.transform.localPosition =
                Vector3.zero;
        }
        else
        {
            lowerHUD.position =
                ifcHidden;
            bottlesTransform.position =
                ifcHidden;
            questButtonHUD.transform.position =
                ifcHidden;
        }
    }

    /// <summary>
    /// If no Market instance exists, the popup is deferred to the queue and appears when
    /// PopupRoutine next runs. If the market is open, the popup shows at once, ordered 100 above
    /// the market canvas so it draws over it. shells selects the hard-money variant.
    /// </summary>
    public void PurchasedPopUp(bool shells, int qty)
    {
        if (!shells)
        {
            if (Market.instance == null)
            {
                instance.queue.Add(delegate
                    {
                        MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                        PopupPool.Instance.ReusePopup<FishingPopup>().Money(qty, FishingPopup.RewardLocation.Purchase);
                    });
            }
            else
            {
                MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                var popup = PopupPool.Instance.ReusePopup<FishingPopup>();
                popup.ForceOrder(Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
                popup.Money(qty, FishingPopup.RewardLocation.Purchase);
            }
        }
        else
        {
            if (Market.instance == null)
            {
                instance.queue.Add(delegate
                    {
                        MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                        PopupPool.Instance.ReusePopup<FishingPopup>().HardMoney(qty);
                    });
            }
            else
            {
                MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                var popup = PopupPool.Instance.ReusePopup<FishingPopup>();
                popup.ForceOrder(Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
                popup.HardMoney(qty, false);
            }
        }
    }


    public void Initialize()
    {
        // Created only if missing, so a second Initialize call keeps the existing history.
        if (stateStack == null)
        {
            stateStack = new List<UIState>();
        }

        CheckCatNotif();
        CheckMenuNotif();

        RefreshTopHUD();
        instance.coinsController.Initialize();
    }
    float refreshNotificationsTimer = 0f;

    public void HideEditMenu()
    {
        // Acts only in the two editing states. ClosedMenu pops the editor's entry from the stack.
        if (uiState == UIState.Editing || uiState == UIState.EditingBoat)
        {
            Fishing.instance.ShowMain();
            instance.ClosedMenu();
            SetHomeButtonsVisible(true);

            if (upperHUD_r.position.y > 10f)
                upperHUD_r.transform.localPosition =
                    Vector3.zero;
        }

    }

    public void ForceNoMenu()
    {
        // Popup stack
        stateStack.Remove(UIState.Menu);
    }

    /// <summary>
    /// Pops the newest state. An empty stack returns to Main through EnterMain; otherwise the new
    /// top becomes uiState. For example, [Menu, MenuFullScreen] becomes [Menu] with state Menu, and
    /// the main menu is re-created if no MenuController exists. With an empty stack, only
    /// CheckParpadeo runs.
    /// </summary>
    public void ClosedMenu()
    {
        if (stateStack.Count > 0)
        {
            stateStack.RemoveAt(stateStack.Count - 1);
            if (stateStack.Count == 0)
            {
                EnterMain();
            }
            else
            {
                uiState = stateStack[stateStack.Count - 1];

                if (uiState == UIState.Menu)
                {
                    if (MenuController.instance == null)
                        mainMenuInstance = Instantiate(mainMenu, gameObject.transform);
                }
            }
        }
        BottleSlots.instance.CheckParpadeo();
    }

    /// <summary>
    /// Every call pushes a state, so each one should be matched by a ClosedMenu call.
    /// </summary>
    public void ChangeState(UIState state)
    {
        stateStack.Add(state);
        uiState = state;
    }


    public GameObject menuButton;
    bool upgradeActive;

    /// <summary>
    /// With _mode true, smoke appears, the home buttons hide and the construction sound starts
    /// once. With false, the buttons return: the nicely path sets AnimationStatic, ends the smoke
    /// with its ending effect and fades the sound, and the other path removes the smoke and stops
    /// the sound.
    /// </summary>
    public void UpgradeActive(bool _mode, bool _nicely)
    {
        upgradeActive = _mode;
        if (upgradeActive)
        {
            GameControl.instance.craftSmoke.Appear();
            SetHomeButtonsVisible(false);
            // sound
            if (!constructionSoundActive)
            {
                MelvovexAudio.WEvent("under_construction_start", 0f, 1f, 1f);
                constructionSoundActive = true;
            }
        }
        else
        {
            instance.SetHomeButtonsVisible(true);
            if (_nicely)
            {
                uiState = UIState.AnimationStatic;
                GameControl.instance.craftSmoke.MakeEnd();
                if (constructionSoundActive)
                {
                    MelvovexAudio.WEvent("under_construction_end_fade", 0f, 1f, 1f);
                    constructionSoundActive = false;
                }
            }
            else
            {
                GameControl.instance.craftSmoke.Disappear();
                if (constructionSoundActive)
                {
                    constructionSoundActive = false;
                    MelvovexAudio.WEvent("under_construction_end", 0f, 1f, 1f);
                }
            }
        }
    }
    /// <summary>
    /// Prevents the construction start and end sounds from firing twice in a row.
    /// </summary>
    public static bool constructionSoundActive = false;


    public void Open()
    {
        // Analytics receives the level the boat is about to reach, which is the current state plus
        // one.
        StaticAnalytics.BoatUpgrade((RelicMeta.Zone)GameControl.instance.loadedZone.index, GameControl.instance.boat.meta.state.content + 1, 0);

        Tutorial.instance.OpenBoat();

        MelvovexAudio.WEvent("open_boat", 0f, 1f, 1f);

        // The state is capped at 3, and equipedState follows the new state.
        if (GameControl.instance.boat.meta.state.content < 3)
        {
            GameControl.instance.boat.meta.state.SetValue(GameControl.instance.boat.meta.state.content + 1);
            GameControl.instance.boat.meta.equipedState.SetValue(GameControl.instance.boat.meta.state.content);
        }

        // Reaching state 3 unlocks the final skin popup. The rate popup is offered only if more
        // than 86400 seconds (one day) have passed since it last showed, it was not declined, at
        // least five cats or skins are new, and the NoSkin state is 0.
        if (GameControl.instance.boat.meta.state.content == 3)
        {
            GameControl.instance.boat.meta.finalSkin.AddUnique();
            instance.queue.Add(delegate
                {
                    MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                    PopupPool.Instance.ReusePopup<SkinPopup>().PrepareFor(GameControl.instance.boat.meta.finalSkin, true, true, false, false, false, false, true, 1, GeneralStats.zoneMetas[GeneralStats.currentZone.content].boat.nameLocalizationId);
                });

            instance.queue.Add(delegate
            {
                if (GeneralStats.lastRateShowed.content + 86400L < Tools.NowSeconds() && !GeneralStats.dontShowAgainRate.content &&
GeneralStats.newCatsAndSkins.content >= 5 && GeneralStats.idSkins[CatHerder.CatSkins.NoSkin].state.content == 0)
                {
                    MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                    PopupPool.Instance.ReusePopup<RatePopup>().Prepare();
                }
            }
            );
        }


        // Queued after the state-3 popups. The celebration plays when PopupRoutine reaches it, and
        // each seated cat grabs the rod again when its happy animation ends.
        instance.queue.Add(delegate
        {
            GameControl.instance.fishing.HideRod();
            MelvovexAudio.WEvent("open_gacha_wee", 0f, 1f, 1f);
            MelvovexAudio.WEvent("open_gacha_new", 0f, 1f, 1f);
            boatConfetti.Play();

            for (int i = 0; i < GameControl.instance.boat.slots.Length; i++)
            {
                var slot = GameControl.instance.boat.slots[i];
                if (slot.cat != null)
                {
                    slot.cat.MiniHappy(false, delegate { Fishing.instance.GrabRod(); });
                    if (GeneralStats.NormalCatsObtained() == 0)
                    {
                        NewTutorial.instance.PrepareFor(8);
                    }
                }
            }
        });

        DailySystem.QuestEvent(QuestType.UpgradeShip, 1);

        // This sets AnimationStatic, so everything queued above waits until the state returns to
        // Main, PostAnimation or Market.
        UpgradeActive(false, true);
        for (int i = 0; i < GameControl.instance.boat.slots.Length; i++)
        {
            var slot = GameControl.instance.boat.slots[i];
            var catFree = GeneralStats.GetFreeUnlockedCat();

            // Empty slots are filled with free unlocked cats, one lookup per slot.
            if (slot.cat == null && catFree != null)
            {
                var cat = SailorPool.GetCat(catFree);
                GameControl.instance.SetCat(cat, i);
                slot.cat.freezeAnims = false;
            }

            if (i == GameControl.instance.boat.slots.Length - 1)
            {
                // The last slot gets a random care need. Random.Range with int bounds excludes the
                // upper bound, so the index is 0, 1 or 2.
                SlotMeta.SlotState[] states = new SlotMeta.SlotState[] { SlotMeta.SlotState.Bored, SlotMeta.SlotState.Dirty, SlotMeta.SlotState.Hungry };
                int index = UnityEngine.Random.Range(0, states.Length);
                GameControl.instance.boat.meta.slots[i].state.SetValue((int)states[index]);
            }

        }
        GameControl.instance.CheckMohinos();
    }

    // Back Button
    public override void Suscribe()
    {
        // Adds this controller to the back-button stack before the base registration runs.
        BackStackAndroid.stack.Add(this);
        base.Suscribe();
    }

    /// <summary>
    /// From this controller, the back button always opens the quit popup.
    /// </summary>
    public override void Back()
    {


        MelvovexAudio.WEvent("button", 0f, 1f, 1f);
        BackStackAndroid.Instance.OpenQuitPopUp();
    }

    public void MapButton()
    {
        if (uiState == UIState.Main)
        {
            // The state is pushed before the map is created so Update hides the canvas from the
            // next frame. The map is instantiated without a parent.
            instance.ChangeState(UIState.MenuFullScreen);
            MelvovexAudio.WEvent("button", 0f, 1f, 1f);
            Instantiate<GameObject>(mapMenu);
        }
    }

    public void QuestButton()
    {
        QuestButton(1);
    }


    /// <summary>
    /// Opens the store at the given position and hides the current zone object; no state is pushed
    /// here.
    /// </summary>
    public void QuestButton(int pos)
    {
        if (uiState == UIState.Main)
        {
            MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
            GameControl.instance.OpenStore(pos);
            GameControl.instance.currentZone.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Setting focused points the camera at the cat in Update. The Focused state keeps the HUD
    /// parked.
    /// </summary>
    public void FocusToCat(Cat cat, BoatSlot slot)
    {
        focus = cat;
        focused = true;
        CatUIController.instance.PrepareForCat(cat, slot);
        uiState = UIState.Focused;
        SetHomeButtonsVisible(false);
        if (menuButton.activeSelf) menuButton.SetActive(false);
    }

    public GameObject questsObject;
    public GameObject spinObject;


    public void ResetCamera()
    {
        // Clearing focused makes Update ignore focus and ease back to resetPosCam.
        focused = false;
        EnterMain();
        SetHomeButtonsVisible(true);
        if (!menuButton.activeSelf) menuButton.SetActive(true);
    }

    public void RefreshTopHUD()
    {
        // The quests icon shows while any quest is still uncollected.
        bool hasQuests = false;
        for (int i = 0; i < DailySystem.quests.Length; i++)
        {
            if (!DailySystem.QuestCollected(i)) hasQuests = true;
        }
        if (questsObject.activeSelf != hasQuests)
        {
            questsObject.SetActive(hasQuests);
        }

        // Spin shows if the daily spin is unused, or if the video spin is unused and an ad is
        // ready. It is forced off below two opened bottles.
        bool showSpin = !DailySystem.spinDone.content || (!DailySystem.videoSpinDone.content && Publi.ready);
        if (spinObject.activeSelf != showSpin)
        {
            spinObject.SetActive(showSpin);
        }

        if(GeneralStats.openedBottles.content < 2)
        {
            spinObject.SetActive(false);
        }
    }

    private Vector3 startingPosMouse;
    /// <summary>
    /// Records the pointer in world space along with each avatar's current offset from rest. Update
    /// measures the drag against both.
    /// </summary>
    public void StartSwipe()
    {
        posibleSwipe = true;
        startingPosMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        xAvatarOffset[0] = avatar[0].transform.position.x - startingPosAvatar[0].position.x;
        xAvatarOffset[1] = avatar[1].transform.position.x - startingPosAvatar[1].position.x;
    }

    /// <summary>
    /// Two entries, indexed the way Update and LateUpdate use them: 0 for the next zone and 1 for
    /// the previous one.
    /// </summary>
    public Transform[] startingPosAvatar;
    public GameObject[] avatar;
    /// <summary>
    /// Maps the absolute drag distance to avatar displacement.
    /// </summary>
    public AnimationCurve swipeCurve;
}
