/*
 * Shows one relic in a reusable popup, either as a revealed relic with optional confetti, sounds
 * and a pulsing share button, or as a locked black silhouette. A caller reuses the popup and then
 * calls PrepareForRelic or PrepareForLockedRelic. Those methods set the meta, flags and visuals
 * that Update, Share and ClickText read later. Share moves the popup into a share layout and hides
 * its share elements until ShareCallback brings them back and pays any pending share reward. Back
 * and Collection both close the popup, but only Back runs the one-shot onExit callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RelicPopup : Popup
{
    public static RelicPopup instance;

    public SpriteRenderer relicSR;
    public Text bottomText;
    public Text titleText;
    public Canvas canvas;
    public GameObject shell;
    public Transform shareButton;
    public GameObject collectionButton;

    public GameObject relicMenu;

    public ParticleSystem confeti;

    public GameObject relicContainer;

    public GameObject[] shareElements;
    /// <summary>
    /// Holds only the share elements that Share itself turned off, so ShareCallback re-enables
    /// those and leaves elements that were already hidden as they were.
    /// </summary>
    private List<GameObject> shareElementsDisabled;

    /// <summary>
    /// Runs once when the popup closes through Back and is then cleared. Collection closes the
    /// popup without calling it.
    /// </summary>
    [HideInInspector]
    public System.Action onExit;

    private RelicMeta meta;
    private bool newRelic;
    /// <summary>
    /// Makes confetti play even for a relic that is already owned. PrepareForRelic sets it for
    /// every new relic, and Collection passes it on to the relic menu.
    /// </summary>
    private bool forceConfetti;

    private float idleTimer;
    /// <summary>
    /// While true, the relic stays at scale one instead of idling. It is set for locked relics and
    /// while sharing.
    /// </summary>
    private bool blockIdle;

    public RectTransform sharePosition;
    public RectTransform normalPosition;
    public RectTransform popupRect;


    private void Awake()
    {
        instance = this;
        canvas.worldCamera = Camera.main;
    }

    public override void Suscribe()
    {
        //Add Popup to Back Stack.
        BackStackAndroid.stack.Add(this);

        base.Suscribe();
    }

    public override void Back()
    {
        MelvovexAudio.WEvent("button");
        UIController.UnRegisterCoinsController(canvas);
        UIController.instance.ClosedMenu();
        CoinPool.instance.RestartPool();
        if (RelicsPager1.instance != null)
        {
            RelicsPager1.instance.isShowingPopup = false;
        }
        this.gameObject.SetActive(false);
        active = false;

        // The callback is cleared after it runs, so a reused popup never calls an earlier caller's
        // callback.
        if (onExit != null)
        {
            onExit();
            onExit = null;
        }

        base.Back();
    }

    public override void OnPopupReuse()
    {
        // The free-share reward shell shows only until today's share has been done. The following
        // lines undo what PrepareForLockedRelic or Share changed, such as the black tint, the
        // hidden share button and the blocked idle.
        shell.SetActive(!DailySystem.shareDone.content);
        UIController.RegisterCoinsController(canvas);
        if (confeti.gameObject.activeSelf)
        {
            confeti.gameObject.SetActive(false);
        }
        forceConfetti = false;
        shareButton.gameObject.SetActive(true);
        blockIdle = false;
        relicSR.color = Color.white;
        base.OnPopupReuse();
    }

    public override void Update()
    {
        // For a new relic the share button pulses. PingPong(t*2, 1) climbs from 0 to 1 in half a
        // second and back, so the scale swings between 0.9 and 1.1 once per second. Otherwise the
        // scale stays at 1.
        shareButton.localScale = Vector3.one * (newRelic ? Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2, 1f)) : 1f);
        if (blockIdle)
        {
            relicContainer.transform.localScale = Vector3.one;
        } else 
        {
            // Idle takes the timer and returns it, so the value is kept here between frames.
            idleTimer = GameControl.instance.Idle(relicContainer, relicContainer.transform.localScale.z, idleTimer, 0.98f, 1.05f, 2.5f);
        }

        base.Update();
    }

    public void PrepareForRelic(RelicMeta _meta, bool _newRelic, bool collectionButtonActive, bool avoidSfx = false, bool _forceConfetti = false)
    {
        meta = _meta;
        newRelic = _newRelic;
        // A new relic always forces confetti, so _forceConfetti matters only for relics that are
        // already owned.
        forceConfetti = newRelic ? true : _forceConfetti;
        bottomText.text = meta.GetDescription() + " <color=#0B3E91>+info</color>";
        titleText.text = meta.GetName();
        relicSR.sprite = meta.sprite;
        // An owned relic offers no share reward, so the shell is hidden and the canvas is
        // unregistered from the coins controller.
        if (!newRelic)
        {
            shell.SetActive(false);
            UIController.UnRegisterCoinsController(canvas);
        }
        if (collectionButton.activeSelf != collectionButtonActive)
        {
            collectionButton.SetActive(collectionButtonActive);
        }

        if (newRelic || forceConfetti)
        {
            confeti.gameObject.SetActive(true);
            if (!avoidSfx)
            {
                MelvovexAudio.WEvent("open_gacha");
                MelvovexAudio.WEvent("open_gacha_wee");
                MelvovexAudio.WEvent("open_gacha_new");
            }
            // Simulate advances the particles by ten seconds first, so the confetti already looks
            // spread out when Play starts it.
            confeti.Simulate(10f);
            confeti.Play();
        } else
        {
            if (confeti.gameObject.activeSelf)
            {
                confeti.gameObject.SetActive(false);
            }
        }
    }

    public void PrepareForLockedRelic(RelicMeta _meta)
    {
        meta = _meta;
        newRelic = false;
        bottomText.text = Localization.GetText("relic_popup", 0);
        titleText.text = "????";
        relicSR.sprite = meta.sprite;
        // A black tint over the real sprite gives a silhouette, and OnPopupReuse sets it back to
        // white. The meta is kept, but ClickText ignores it while the relic's state is zero.
        relicSR.color = Color.black;
        blockIdle = true;
        shell.SetActive(false);
        UIController.UnRegisterCoinsController(canvas);
        collectionButton.SetActive(false);
        confeti.gameObject.SetActive(false);
        shareButton.gameObject.SetActive(false);
    }

    public void Share()
    {
        MelvovexAudio.WEvent("button");
        // The share reward is armed only for a new relic and only when no share was done today.
        // Clearing newRelic also stops the button pulse in Update.
        if (newRelic && !DailySystem.shareDone.content)
        {
            GeneralStats.sharedCoin.SetValue(true);
            newRelic = false;
        }

        popupRect.anchoredPosition = sharePosition.anchoredPosition;
        if (shareElementsDisabled == null)
        {
            shareElementsDisabled = new List<GameObject>();
        }
        else
        {
            shareElementsDisabled.Clear();
        }
        foreach (GameObject go in shareElements)
        {
            if (go != null && go.activeSelf)
            {
                go.SetActive(false);
                shareElementsDisabled.Add(go);
            }
        }
        blockIdle = true;
        relicContainer.transform.localScale = Vector3.one;
        
        // The current sharedCoin value tells the analytics call whether this share carries the
        // reward.
        StaticAnalytics.Share(StaticAnalytics.ItemType.Cat, meta.id, GeneralStats.sharedCoin.content);        

        // When sharing finishes, ShareCallback runs. It relies on the list that Share has just
        // filled, so Share must run first.
        HShare.instance.PrepareRelicPopup(ShareCallback, meta.GetName());
    }

    public void ShareCallback()
    {
        foreach (GameObject go in shareElementsDisabled)
        {
            go.SetActive(true);
        }
        shareElementsDisabled.Clear();

        if (GeneralStats.sharedCoin.content)
        {
            GeneralStats.AddHard(1);
            GeneralStats.sharedCoin.SetValue(false);
            DailySystem.shareDone.SetValue(true);
            // If the popup is still open, the coin flies from the shell, which is then hidden. If
            // the popup closed meanwhile, a FishingPopup showing the one hard coin is queued
            // instead.
            if (gameObject.activeSelf)
            {
                UIController.instance.coinsController.StartAnim(0, shell.transform.position, 1, false, false);
                shell.SetActive(false);
            }
            else
            {
                UIController.instance.queue.Add(() =>
                {
                    MelvovexAudio.WEvent("popup");
                    FishingPopup popup = PopupPool.Instance.ReusePopup<FishingPopup>();
                    popup.HardMoney(1, false);
                });
            }
        }

        blockIdle = false;
        popupRect.anchoredPosition = normalPosition.anchoredPosition;
    }

    public void Collection()
    {
        MelvovexAudio.WEvent("button");
        UIController.instance.ClosedMenu();
        UIController.instance.ChangeState(UIState.MenuFullScreen);
        Instantiate(relicMenu);
        // RelicsPager1.instance is used right after Instantiate, so the menu prefab has to set it
        // while it is being created. Unlike Back, this path neither invokes onExit nor unregisters
        // the coins canvas.
        RelicsPager1.instance.OnExitPopupMeta(meta, newRelic, forceConfetti);
        CoinPool.instance.RestartPool();
        this.gameObject.SetActive(false);
        active = false;
        base.Back();
    }

    public void Close()
    {
        Back();
    }

    public void CloseOutside()
    {
        // closeCooldown comes from Popup. Clicks outside are ignored until it has run down to
        // zero.
        if (closeCooldown <= 0f)
        {
            Back();
        }
    }

    public void ClickText()
    {
        // Only relics with a state above zero open their link, which is looked up by the relic's
        // index. Locked relics shown by PrepareForLockedRelic do nothing here.
        if(meta.state.content>0)
            Application.OpenURL(Localization.GetText("relicurls", meta.index));
    }
}
