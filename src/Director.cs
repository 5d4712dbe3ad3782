/*
 * The game starts up from one scene object. Start registers a handler that rebuilds state after a
 * save merge, then initializes the subsystems in a fixed order. It also queues one-off popups,
 * plays the intro animation on the first launch and starts the game when the scene is ready. Every
 * frame it pins the frame rate and ticks relics and notifications. Pause and focus changes are
 * passed on to analytics and the social manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector lists and objects are handed to the subsystems during Start.
/// </summary>
public class Director : MonoBehaviour
{
    public MetaList relicList;
    public MetaList catList;
    public MetaList skinList;
    public MetaList world;
    public DailySystem dailySystem;
    public GameObject eventSystem;
    public MonoBehaviour[] disableAnim;
    public GameObject[] disableAnimObjects;
    private PrefBool firstInit;
    public GameObject anim;
    public static Director instance;
    /// <summary>
    /// This becomes true partway through Start, after GameControl and audio are set up but before
    /// notifications and the tutorial.
    /// </summary>
    public static bool initialized = false;

    private void Awake()
    {
        // Only single touches are reported.
        Input.multiTouchEnabled = false;
        // The analytics refresh runs only when no Curtain instance exists at Awake.
        if (Curtain.instance == null)
        {
            StaticAnalytics_DDNA.RefreshDDNA();
        }
    }

    private void Start()
    {
        // The instance is assigned in Start, not Awake, so other scripts' Awake methods cannot see
        // it yet.
        Director.instance = this;
        // Once the server's consent text is read, a player who has not answered is asked, unless
        // the text hides the consent.
        Belnoren.Legal.RefreshConsent(delegate
        {
            if (!Belnoren.Legal.Initialize() && !Belnoren.Legal.hideConsent)
            {
                Belnoren.Beacon.instance.ShowConsent();
            }
        }, gameObject);
        // This handler is registered before SaveCentral.Initialize runs. After each merge it
        // rebuilds purchases, slots, stats, the tutorial, options, the zone and the bottles from
        // the merged save.
        SaveCentral.onMerge += delegate (SaveCentral.SyncState _syncState)
        {
            if (Purchases.instance != null)
            {
                Purchases.instance.Recheck();
            }
            if (BottleSlots.instance != null)
            {
                BottleSlots.instance.Initialize();
            }
            GeneralStats.RefreshSkinUsage();
            GeneralStats.RefreshSlots();
            // The tutorial is told about a change only when the merged phase differs from the last
            // one it saw.
            if (Tutorial.lastPhase != GeneralStats.tutorialPhase.content)
            {
                if (Tutorial.instance != null)
                {
                    Tutorial.instance.PhaseChanged();
                }
            }
            Options.RefreshOptionsStatic();
            // The zone is reloaded only for incoming syncs. It reloads at once on the main screen;
            // otherwise the reload is deferred to the UI queue.
            if (_syncState == SaveCentral.SyncState.IN)
            {
                if (UIController.uiState == UIState.Main)
                {
                    GameControl.instance.RefreshZone(GeneralStats.currentZone.content, true);
                }
                else
                {
                    UIController.instance.queue.Add(delegate
                    {
                        GameControl.instance.RefreshZone(GeneralStats.currentZone.content, true);
                    });
                }
            }
            if (BottleSystem.instance != null)
            {
                BottleSystem.instance.RefreshState();
            }
            if (GameControl.instance != null)
            {
                GameControl.instance.CheckMohinos();
            }
        };
        // GeneralStats gets the inspector lists before SaveCentral and the rest start up.
        GeneralStats.Initialize(this.relicList, this.catList, this.skinList, this.world, this.dailySystem);
        SaveCentral.Initialize();
        this.firstInit = new PrefBool("firstInit", Pref.MergeType.Greater, false, true);
        SaveCentral.AddPref(this.firstInit);
        ServerConfigs.Initialize();
        // Game center setup runs only when the connected option is on.
        if (Options.connected.content)
        {
            GCenter.Initialize();
        }
        Octahedron.Initialize();

        Belnoren.PubliNetwork[] networks = new Belnoren.PubliNetwork[]
        {
            Belnoren.Publi_IronSource.instance
        };

        Belnoren.Publi.Initialize(networks);
        ShoalSystem.Initialize();
        RelicSystem.Initialize();
        Localization.Initialize();
        StaticAnalytics.Initialize();
        GameControl.instance.Initialize();
        // The music option turns the volume fully on (1) or fully off (0).
        MelvovexAudio.musicVolume = (Options.music.content ? 1f : 0f);
        MelvovexAudio.WEvent("app_start", 0f, 1f, 1f);
        Director.initialized = true;
        NotificationsManager.Initialize();
        Tutorial.instance.Initialize();
        Octahedron.CheckUnlocks(delegate
        {
            GameControl.instance.CheckUnlocks();
            // The Happy Hop popup is queued only if that app is not installed, the player has not
            // dismissed it and this is at least the second session.
            if (!GeneralStats.wasHopInstalled.content && !GeneralStats.dontShowAgainHop.content && GeneralStats.sessionCount.content >= 2)
            {
                UIController.instance.queue.Add(delegate
                {
                    PopupPool.Instance.ReusePopup<SocialCatPopup>().PrepareForHappyHop();
                });
            }
        });
        // This month's seasonal skins are shown once a month, at its first launch.
        int month = DateTime.Now.Year * 12 + DateTime.Now.Month;
        // The month is stored inside the queued delegate, so if the queue never runs, the popup
        // comes back on the next launch.
        if (GeneralStats.lastSeasonShowed.content != month)
        {
            UIController.instance.queue.Add(delegate
            {
                GeneralStats.lastSeasonShowed.SetValue(month);
                PopupPool.Instance.ReusePopup<SeasonPopup>().PrepareForSeason();
            });
        }
        // On the first launch the state becomes IntroFX, gameplay objects are hidden and the intro
        // prefab is spawned. Then the flag is saved so this happens only once.
        if (!this.firstInit.content)
        {
            UIController.uiState = UIState.IntroFX;
            this.SetupAnim(false);
            UnityEngine.Object.Instantiate(this.anim);
            this.firstInit.SetValue(true, false);
        }
        if (BottleSlots.instance != null)
        {
            BottleSlots.instance.Initialize();
        }
        BottleSlots.instance.CheckOldBottles();
        if (GameControl.instance != null)
        {
            GameControl.instance.CheckMohinos();
        }
        // The prefab reference is cleared, so a later Start on this object cannot spawn the intro
        // again.
        this.anim = null;
        // The game is started here only when no Curtain exists and the state is still PreGame.
        // After the first-launch intro sets IntroFX, it is not started here.
        if (Curtain.instance == null && UIController.uiState == UIState.PreGame)
        {
            this.StartGame();
        }
    }

    /// <summary>
    /// Turning on the event system enables UI input, then the state moves to Main and unlocks are
    /// checked.
    /// </summary>
    public void StartGame()
    {
        this.eventSystem.SetActive(true);
        UIController.uiState = UIState.Main;
        GameControl.instance.CheckUnlocks();
    }

    /// <summary>
    /// False hides the listed behaviours, objects, current zone and boat for the intro, and true
    /// shows them again.
    /// </summary>
    public void SetupAnim(bool _mode)
    {
        foreach (MonoBehaviour behaviour in this.disableAnim)
        {
            behaviour.enabled = _mode;
        }
        foreach (GameObject animObject in this.disableAnimObjects)
        {
            animObject.SetActive(_mode);
        }
        GameControl.instance.currentZone.gameObject.SetActive(_mode);
        GameControl.instance.boat.gameObject.SetActive(_mode);
    }

    private void Update()
    {
        // The target frame rate is set again every frame.
        Application.targetFrameRate = 60;
        RelicSystem.Recheck(false);
        NotificationsManager.Update(Time.deltaTime);
    }

    private void OnApplicationPause(bool _pause)
    {
        // Pausing and resuming are reported to analytics as leaving and returning.
        if (_pause) StaticAnalytics.LeftApplication(); else StaticAnalytics.ReturnedApplication();
    }

    private void OnApplicationFocus(bool status)
    {
        if (!status)
        {
            // Only losing focus is recorded; getting focus back does not clear the flag here.
            SocialManager.leftApp = true;
        }
    }
}
