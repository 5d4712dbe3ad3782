using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved progress and the tables of the game's data. Initialize must run before
/// anything else reads them: it makes every meta's prefs, registers the saved prefs with
/// SaveCentral and then loads the DailySystem asset, which already reads them.
/// </summary>
public static class GeneralStats
{
    /// <summary>
    /// The order is the order of the weights given to Fishing.GetProbArray.
    /// </summary>
    public enum RewardType { Wood, Coins }

    public static MetaList relicMetaList;
    public static MetaList skinMetaList;
    public static Dictionary<int, RelicMeta> idRelics;
    public static Dictionary<int, SkinMeta> idSkins;
    public static Dictionary<int, CatMeta> idCats;
    public static ZoneMeta[] zoneMetas;
    public static BoatMeta[] allBoats;
    private static MetaList catMetaList;

    public static PrefInt coins;
    public static PrefInt hardCoins;
    public static PrefInt wood;
    public static PrefInt currentZone;
    public static PrefInt tutorialPhase;
    public static PrefInt timesFished;
    public static PrefInt openedBottles;
    public static PrefInt newCycleBottlesFished;
    public static PrefInt wheelSpinCount;
    public static PrefInt newCatsAndSkins;
    public static PrefInt lastSkinId;
    public static PrefInt sessionCount;
    public static PrefLong lastRateShowed;
    /// <summary>
    /// The month (year * 12 + month) whose seasonal skins the season popup last showed.
    /// </summary>
    public static PrefInt lastSeasonShowed;
    public static PrefBool dontShowAgainRate;
    public static PrefBool firstTimeEditSkins;
    public static PrefBool firstCatCared;
    public static PrefBool firstFixDone;
    public static PrefBool sharedCoin;
    public static PrefBool wasHopInstalled;
    public static PrefBool dontShowAgainHop;
    public static PrefBoolArray firstQuestsCompleted;
    public static PrefBoolArray tutorialBaitsGiven;

    public static void Initialize(MetaList _relicList, MetaList _catList, MetaList _skinList, MetaList _world, DailySystem _dailySystem)
    {
        StaticAnalytics.InitializeVars();

        coins = new PrefInt("coins", Pref.MergeType.Local, 0);
        hardCoins = new PrefInt("hardCoins", Pref.MergeType.Local, 0);
        wood = new PrefInt("wood", Pref.MergeType.Local, 0);
        currentZone = new PrefInt("currentZone", Pref.MergeType.Local, 0);
        tutorialPhase = new PrefInt("tutorialPhase", Pref.MergeType.Greater, 0);
        timesFished = new PrefInt("timesFished", Pref.MergeType.Greater, 0);
        openedBottles = new PrefInt("openedBottles", Pref.MergeType.Greater, 0);
        newCycleBottlesFished = new PrefInt("newCycleBottlesFished", Pref.MergeType.Local, 0);
        wheelSpinCount = new PrefInt("wheelSpinCount", Pref.MergeType.Greater, 0);
        newCatsAndSkins = new PrefInt("newCatsAndSkins", Pref.MergeType.Greater, 0);
        lastSkinId = new PrefInt("lastSkinId", Pref.MergeType.Local, -1);
        sessionCount = new PrefInt("sessionCount", Pref.MergeType.Greater, 0);
        lastRateShowed = new PrefLong("lastRateShowed", Pref.MergeType.Greater, 0L);
        lastSeasonShowed = new PrefInt("lastSeasonShowed", Pref.MergeType.Greater, 0);
        dontShowAgainRate = new PrefBool("dontShowAgainRate", Pref.MergeType.Greater, false);
        firstTimeEditSkins = new PrefBool("firstTimeEditSkins", Pref.MergeType.Greater, false);
        firstCatCared = new PrefBool("firstCatCared", Pref.MergeType.Greater, false);
        firstFixDone = new PrefBool("firstFixDone", Pref.MergeType.Greater, false);
        sharedCoin = new PrefBool("sharedCoin", Pref.MergeType.Local, false);
        wasHopInstalled = new PrefBool("wasHopInstalled", Pref.MergeType.Greater, false);
        dontShowAgainHop = new PrefBool("dontShowAgainHop", Pref.MergeType.Greater, false);
        firstQuestsCompleted = new PrefBoolArray("firstQuestsCompleted", Pref.MergeType.Greater, false, 3);
        tutorialBaitsGiven = new PrefBoolArray("tutorialBaitsGiven", Pref.MergeType.Greater, false, 3);
        Save(coins, hardCoins, wood, currentZone, tutorialPhase, timesFished, openedBottles, newCycleBottlesFished, wheelSpinCount,
            newCatsAndSkins, lastSkinId, sessionCount, lastRateShowed, lastSeasonShowed, dontShowAgainRate, firstTimeEditSkins, firstCatCared,
            firstFixDone, sharedCoin, wasHopInstalled, dontShowAgainHop);
        Save(firstQuestsCompleted.prefs);
        Save(tutorialBaitsGiven.prefs);
        Save(Fishing.baitsQty.prefs);
        sessionCount.Add(1);

        relicMetaList = _relicList;
        idRelics = new Dictionary<int, RelicMeta>();
        foreach (Meta m in _relicList.allMetas)
        {
            m.state = new PrefInt("relic" + m.id, Pref.MergeType.Greater, 0);
            idRelics[m.id] = (RelicMeta)m;
            Save(m.state);
        }
        skinMetaList = _skinList;
        idSkins = new Dictionary<int, SkinMeta>();
        foreach (Meta m in _skinList.allMetas)
        {
            m.state = new PrefInt("skin" + m.id, Pref.MergeType.Local, 0);
            idSkins[m.id] = (SkinMeta)m;
            Save(m.state);
        }
        // The first zone's cat is owned from the start and sits in seat 0 of the first boat.
        CatMeta firstCat = ((ZoneMeta)_world.allMetas[0]).zoneCat;
        catMetaList = _catList;
        idCats = new Dictionary<int, CatMeta>();
        foreach (Meta m in _catList.allMetas)
        {
            CatMeta cat = (CatMeta)m;
            cat.state = new PrefInt("cat" + cat.id, Pref.MergeType.Local, cat == firstCat ? 1 : 0);
            cat.catName = new PrefString("catName" + cat.id, Pref.MergeType.Local, string.Empty);
            idCats[cat.id] = cat;
            Save(cat.state, cat.catName);
        }
        // Zone 0 is open from the start (state 0); the others are locked (-1) until unlocked (1)
        // and visited (0).
        zoneMetas = new ZoneMeta[_world.allMetas.Length];
        allBoats = new BoatMeta[zoneMetas.Length];
        for (int i = 0; i < zoneMetas.Length; i++)
        {
            ZoneMeta zone = (ZoneMeta)_world.allMetas[i];
            zone.state = new PrefInt("zone" + zone.id, Pref.MergeType.Greater, i == 0 ? 0 : -1);
            BoatMeta boat = zone.boat;
            boat.state = new PrefInt("boat" + boat.id, Pref.MergeType.Greater, 0);
            boat.equipedState = new PrefInt("boatEquiped" + boat.id, Pref.MergeType.Local, 0);
            boat.lastDirt = new PrefLong("boatDirt" + boat.id, Pref.MergeType.Local, 0L);
            Save(zone.state, boat.state, boat.equipedState, boat.lastDirt);
            boat.r_coinCosts = new ServerInt[boat.coinCosts.Length];
            boat.r_woodCosts = new ServerInt[boat.woodCosts.Length];
            for (int l = 0; l < boat.coinCosts.Length; l++)
            {
                boat.r_coinCosts[l] = new ServerInt("coinCosts_" + i + "_" + l, boat.coinCosts[l]);
                boat.r_woodCosts[l] = new ServerInt("woodCosts_" + i + "_" + l, boat.woodCosts[l]);
            }
            boat.slots = new SlotMeta[4];
            for (int s = 0; s < boat.slots.Length; s++)
            {
                boat.slots[s] = new SlotMeta(i * 4 + s, i == 0 && s == 0 ? firstCat.id : -1);
                Save(boat.slots[s].catIdPref, boat.slots[s].state, boat.slots[s].nextSickPref, boat.slots[s].nextSickStatePref, boat.slots[s].skinIdPref);
            }
            zoneMetas[i] = zone;
            allBoats[i] = boat;
        }
        RefreshSlots();
        RefreshSkinUsage();

        _dailySystem.LoadPrefs();
    }

    private static void Save(params Pref[] _prefs)
    {
        foreach (Pref p in _prefs)
        {
            SaveCentral.AddPref(p);
        }
    }

    public static void AddCoins(int _qty)
    {
        coins.Add(_qty);
        StaticAnalytics.AddCoins(_qty);
    }

    public static void AddHard(int _qty)
    {
        hardCoins.Add(_qty);
        StaticAnalytics.AddHard(_qty);
    }

    public static void AddWood(int _qty)
    {
        wood.Add(_qty);
        StaticAnalytics.AddWood(_qty);
    }

    /// <summary>
    /// Zones open or unlocked (state 0 or more). Zones unlock in order, so this is also the index
    /// of the next zone to unlock.
    /// </summary>
    public static int GetZonesUnlocked()
    {
        int count = 0;
        foreach (ZoneMeta z in zoneMetas)
        {
            if (z.state.content >= 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Seats of the boats of the unlocked zones: seat 0 plus one a boat level.
    /// </summary>
    public static int CatSlotsUnlocked()
    {
        int count = 0;
        for (int i = 0; i < zoneMetas.Length; i++)
        {
            if (zoneMetas[i].state.content >= 0)
            {
                count += allBoats[i].state.content + 1;
            }
        }
        return count;
    }

    /// <summary>
    /// Cats seated on all boats; rewards are multiplied by it.
    /// </summary>
    public static int NPCsMultiplier()
    {
        int count = 0;
        foreach (BoatMeta b in allBoats)
        {
            foreach (SlotMeta s in b.slots)
            {
                if (s.catIdPref.content >= 0)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Owned cats that are not a zone's cat (those come with their zone).
    /// </summary>
    public static int NormalCatsObtained()
    {
        int count = 0;
        foreach (Meta m in catMetaList.allMetas)
        {
            if (m.state.content != 0 && !IsZoneCat((CatMeta)m))
            {
                count++;
            }
        }
        return count;
    }

    private static bool IsZoneCat(CatMeta _cat)
    {
        foreach (ZoneMeta z in zoneMetas)
        {
            if (z.zoneCat == _cat)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first owned cat that sits in no seat, or null.
    /// </summary>
    public static CatMeta GetFreeUnlockedCat()
    {
        foreach (Meta m in catMetaList.allMetas)
        {
            CatMeta cat = (CatMeta)m;
            if (cat.state.content != 0 && !IsSeated(cat))
            {
                return cat;
            }
        }
        return null;
    }

    private static bool IsSeated(CatMeta _cat)
    {
        foreach (BoatMeta b in allBoats)
        {
            foreach (SlotMeta s in b.slots)
            {
                if (s.catIdPref.content == _cat.id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A random skin the player does not own, or null when there is none. Special skins count only
    /// with _special, and skins won through an achievement are left out with _noAchievement.
    /// </summary>
    public static SkinMeta GetRandomLockedSkin(bool _special, bool _noAchievement)
    {
        List<SkinMeta> locked = new List<SkinMeta>();
        foreach (SkinMeta s in idSkins.Values)
        {
            if (s.state.content == 0 && (_special || !s.special) && (!_noAchievement || s.achievementType == SkinMeta.Achievement.None))
            {
                locked.Add(s);
            }
        }
        return locked.Count > 0 ? locked[Random.Range(0, locked.Count)] : null;
    }

    /// <summary>
    /// Seconds as hours, minutes and seconds, e.g. 3725 gives "01:02:05". Time already past shows
    /// as "00:00:00".
    /// </summary>
    public static string TimeLeftToString(long _seconds)
    {
        long s = System.Math.Max(_seconds, 0L);
        return string.Format("{0:00}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
    }

    /// <summary>
    /// Recounts the seats each cat and each skin takes from the saved seats.
    /// </summary>
    public static void RefreshSkinUsage()
    {
        foreach (CatMeta c in idCats.Values)
        {
            c.used = 0;
        }
        foreach (SkinMeta k in idSkins.Values)
        {
            k.used = 0;
        }
        foreach (BoatMeta b in allBoats)
        {
            foreach (SlotMeta s in b.slots)
            {
                if (s.catIdPref.content >= 0)
                {
                    idCats[s.catIdPref.content].Equipped();
                }
                if (s.skinIdPref.content >= 0)
                {
                    idSkins[s.skinIdPref.content].Equipped();
                }
            }
        }
    }

    /// <summary>
    /// Reads every seat's cat again from its saved id.
    /// </summary>
    public static void RefreshSlots()
    {
        foreach (BoatMeta b in allBoats)
        {
            foreach (SlotMeta s in b.slots)
            {
                s.Refresh();
            }
        }
    }
}
