using Belnoren;
using UnityEngine;

/// <summary>
/// The lead cat's fishing. StartGame casts, a fish bites biteDelay seconds later and HitFishing
/// then lands it. Each zone gives fishLimit catches; then its fish are gone for rechargeTime
/// seconds, or until the tired cat (FishLimitCatUI) fixes the rod. A catch is wood or coins (a
/// relic from a relic shoal, now and then shells for a shell quest), times the seated cats.
/// </summary>
public class Fishing : MonoBehaviour
{
    public static Fishing instance;
    /// <summary>
    /// Baits held of each kind: 0 bigger, 1 slower, 2 double.
    /// </summary>
    public static PrefIntArray baitsQty = new PrefIntArray("baitsQty", Pref.MergeType.Local, 0, 3);
    public static PrefInt fishLimitRefills = new PrefInt("fishLimitRefills", Pref.MergeType.Local, 0);
    public static PrefBool fishLimitVideo = new PrefBool("fishLimitVideo", Pref.MergeType.Local, false);
    /// <summary>
    /// A cast is under way.
    /// </summary>
    public static bool ingame;
    /// <summary>
    /// Set when a zone first runs out of fish, so the popup routine starts that tutorial step.
    /// </summary>
    public static bool prepareTutorial;
    public static float rechargeLimitCooldown;
    public static bool rodHiden;

    private static PrefIntArray zoneFished = new PrefIntArray("zoneFished", Pref.MergeType.Local, 0, 8);
    public static ServerInt r_fishLimit = new ServerInt("fishLimit", 10);
    private static ServerInt r_rechargeTime = new ServerInt("fishRechargeTime", 3600);
    private static ServerInt r_fishQty = new ServerInt("fishQty", 10);
    /// <summary>
    /// While a shell quest is active, every r_shellEvery-th catch brings r_shellQty shells instead.
    /// </summary>
    private static ServerInt r_shellEvery = new ServerInt("fishShellEvery", 3);
    private static ServerInt r_shellQty = new ServerInt("fishShellQty", 2);
    private static PrefBool shellFished = new PrefBool("shellFished", Pref.MergeType.Greater, false);
    private static PrefBool relicFished = new PrefBool("relicFished", Pref.MergeType.Greater, false);

    public AnimationCurve baitPanelAnimUp;
    public AnimationCurve baitPanelAnimDown;
    public float baitPanelSpeed;
    public float baitPanelAnimScale;
    public float biteDelay = 2f;
    /// <summary>
    /// Seconds a refill of the zone takes; taps wait meanwhile (UIController.enabledActions).
    /// </summary>
    public float refillDelay = 1f;

    private float biteTimer;
    private bool bitten;
    private int bait = -1;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (rechargeLimitCooldown > 0f)
            rechargeLimitCooldown -= Time.deltaTime;

        if (ingame && !bitten)
        {
            biteTimer -= Time.deltaTime;
            if (biteTimer <= 0f)
            {
                bitten = true;
                // The very first catch is led by the tutorial, which asks for the tap.
                if (GeneralStats.timesFished.content <= 0)
                    NewTutorial.instance.PrepareFor(2);
            }
        }

        // After the first catch, a tap that is not a swipe casts, or hits while casting. A tap on a
        // popup or menu opened over the cast is theirs; once they are closed (Main) a tap hits again.
        if (GeneralStats.timesFished.content > 0 && Input.GetMouseButtonUp(0) && !UIController.swipeLocked && UIController.enabledActions)
        {
            if (ingame)
            {
                if (UIController.uiState == UIState.Playing || UIController.uiState == UIState.Main)
                    HitFishing();
            }
            else if (UIController.instance.canFish && !CatPressed())
            {
                UIController.instance.StartFishing();
                StartGame();
            }
        }
    }

    /// <summary>
    /// Puts a bait of the kind on the hook, if one is held. The double bait doubles the next catch.
    /// </summary>
    public void AddBait(int _type)
    {
        if (baitsQty.prefs[_type].content > 0)
        {
            baitsQty.prefs[_type].Add(-1);
            bait = _type;
        }
    }

    /// <summary>
    /// A tap begun on a seated cat is the seat's (BoatSlot), not the rod's.
    /// </summary>
    private static bool CatPressed()
    {
        foreach (BoatSlot s in GameControl.instance.boat.slots)
        {
            if (s.pressed)
                return true;
        }
        return false;
    }

    public void StartGame()
    {
        ingame = true;
        bitten = false;
        biteTimer = biteDelay;
    }

    /// <summary>
    /// Lands the fish once it has bitten; a hit before the bite loses it.
    /// </summary>
    public void HitFishing()
    {
        if (!bitten)
        {
            Back();
            return;
        }
        ingame = false;
        int zone = GeneralStats.currentZone.content;
        GeneralStats.timesFished.Add(1);
        GCenter.CalcPercents(6);
        zoneFished.prefs[zone].Add(1);
        if (zoneFished.prefs[zone].content >= r_fishLimit.content)
        {
            ZoneEmptied(zone).SetValue(Tools.NowSeconds());
            StaticAnalytics.DepletedZone((RelicMeta.Zone)zone, r_fishLimit.content);
            prepareTutorial = !GeneralStats.firstFixDone.content;
        }

        GeneralStats.RewardType type = (GeneralStats.RewardType)GetProbArray(new float[] { WoodProbMultiplier(), CoinProbMultiplier() });
        int qty = r_fishQty.content * GeneralStats.NPCsMultiplier() * (bait == 2 ? 2 : 1);
        // The tutorial's baits: the first catch after its fishing steps starts them (step 14), and
        // a catch with one of its baits shows the next (steps 16 and 17).
        if (GeneralStats.timesFished.content == 2)
            NewTutorial.instance.PrepareFor(14);
        else if (bait == 0 && !GeneralStats.tutorialBaitsGiven.prefs[1].content)
            NewTutorial.instance.PrepareFor(16);
        else if (bait == 1 && !GeneralStats.tutorialBaitsGiven.prefs[2].content)
            NewTutorial.instance.PrepareFor(17);
        bait = -1;
        RelicMeta relic = null;
        if (ShoalSystem.UsesShoal(zone) > 0)
        {
            if (ShoalSystem.TypeShoal(zone) == ShoalSystem.ShoalType.Relic)
                relic = RelicSystem.GetRelicFromZone(zone);
            ShoalSystem.UseShoal(zone);
        }
        bool shells = relic == null && DailySystem.ShellQuestActive() && GeneralStats.timesFished.content % r_shellEvery.content == 0;
        if (shells)
            qty = r_shellQty.content;

        // Queued before AddOne, so the level popup of a zone the relic unlocks follows it.
        UIController.instance.queue.Add(delegate
        {
            MelvovexAudio.WEvent("popup");
            if (relic != null)
            {
                PopupPool.Instance.ReusePopup<RelicPopup>().PrepareForRelic(relic, true, true);
                return;
            }
            FishingPopup popup = PopupPool.Instance.ReusePopup<FishingPopup>();
            if (shells)
                popup.HardMoney(qty, true);
            else if (type == GeneralStats.RewardType.Wood)
                popup.Wood(qty, FishingPopup.RewardLocation.Fish);
            else
                popup.Money(qty, FishingPopup.RewardLocation.Fish);
        });
        if (relic != null)
        {
            relic.AddOne();
            DailySystem.QuestEvent(QuestType.FindReliq, 1);
            if (!relicFished.content)
            {
                relicFished.SetValue(true);
                StaticAnalytics.FirstRelicFished();
            }
        }
        else if (shells)
        {
            GeneralStats.AddHard(qty);
            DailySystem.QuestEvent(QuestType.FishShells, qty);
            if (!shellFished.content)
            {
                shellFished.SetValue(true);
                StaticAnalytics.FirstShellFished();
            }
        }
        else if (type == GeneralStats.RewardType.Wood)
            GeneralStats.AddWood(qty);
        else
            GeneralStats.AddCoins(qty);

        UIController.instance.StopFishing();
        BottleSystem.instance.FloatIn();
        // The tutorial's first catch leads on to its next step.
        if (GeneralStats.timesFished.content == 1)
            NewTutorial.instance.PrepareFor(3);
    }

    /// <summary>
    /// Leaves the game without a catch.
    /// </summary>
    public void Back()
    {
        ingame = false;
        UIController.instance.StopFishing();
    }

    public void GrabRod()
    {
        rodHiden = false;
    }

    public void HideRod()
    {
        rodHiden = true;
    }

    /// <summary>
    /// Puts the rod away while a menu covers the boat.
    /// </summary>
    public void HideAll()
    {
        HideRod();
    }

    /// <summary>
    /// Back on the main screen, the lead cat holds the rod again.
    /// </summary>
    public void ShowMain()
    {
        GrabRod();
    }

    public static float GetCurrentZoneProg()
    {
        return GetZoneProg(GeneralStats.currentZone.content);
    }

    /// <summary>
    /// Share of the zone's catches left, 1 to 0. A zone out of fish is full again once its
    /// recharge time has passed, and that counts as the rod's first fix.
    /// </summary>
    public static float GetZoneProg(int _zone)
    {
        if (zoneFished.prefs[_zone].content >= r_fishLimit.content && GetZoneTimeLeft(_zone) <= 0)
            Refill(_zone);
        return 1f - (float)zoneFished.prefs[_zone].content / r_fishLimit.content;
    }

    /// <summary>
    /// The rod fixed at once (FishLimitCatUI): the current zone has all its fish again.
    /// </summary>
    internal void RefillZone()
    {
        Refill(GeneralStats.currentZone.content);
        rechargeLimitCooldown = refillDelay;
    }

    private static void Refill(int _zone)
    {
        zoneFished.prefs[_zone].SetValue(0);
        if (!GeneralStats.firstFixDone.content)
        {
            GeneralStats.firstFixDone.SetValue(true);
            GCenter.CalcPercents(2);
        }
    }

    /// <summary>
    /// Seconds until an emptied zone has fish again.
    /// </summary>
    public static int GetZoneTimeLeft(int _zone)
    {
        return (int)(ZoneEmptied(_zone).content + r_rechargeTime.content - Tools.NowSeconds());
    }

    private static PrefLong ZoneEmptied(int _zone)
    {
        return new PrefLong("zoneEmptied" + _zone, Pref.MergeType.Local, 0L);
    }

    /// <summary>
    /// A weighted random pick: returns index i with probability _weights[i] / sum. For example,
    /// { 1, 3 } gives 1 three times in four.
    /// </summary>
    public static int GetProbArray(float[] _weights)
    {
        float sum = 0f;
        foreach (float w in _weights)
        {
            sum += w;
        }
        float pick = Random.value * sum;
        for (int i = 0; i < _weights.Length - 1; i++)
        {
            if (pick < _weights[i])
            {
                return i;
            }
            pick -= _weights[i];
        }
        return _weights.Length - 1;
    }

    /// <summary>
    /// A wood shoal at the current zone doubles the weight of wood.
    /// </summary>
    public static float WoodProbMultiplier()
    {
        return ShoalMultiplier(ShoalSystem.ShoalType.Wood);
    }

    /// <summary>
    /// A coin shoal at the current zone doubles the weight of coins.
    /// </summary>
    public static float CoinProbMultiplier()
    {
        return ShoalMultiplier(ShoalSystem.ShoalType.Coins);
    }

    private static float ShoalMultiplier(ShoalSystem.ShoalType _type)
    {
        int zone = GeneralStats.currentZone.content;
        return ShoalSystem.TypeShoal(zone) == _type && ShoalSystem.UsesShoal(zone) > 0 ? 2f : 1f;
    }
}
