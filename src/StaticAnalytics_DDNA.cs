/*
 * Records gameplay, ad and economy events to the DeltaDNA SDK through static one-call helpers, and
 * keeps a stored on/off switch for the SDK that a remote text fetch can update. RefreshDDNA starts
 * a coroutine on a temporary CoroutineCaller; the coroutine downloads the switch text, writes it
 * into activeDDNA and destroys the caller. Initialize reads activeDDNA and starts the SDK only
 * when it is true, so a fetch affects the next Initialize call rather than the SDK state at the
 * moment it finishes. Each event helper builds one or two GameEvent objects stamped with
 * GeneralStats.CatSlotsUnlocked and records them in order; purchases and trades add a transaction
 * event whose Product lists describe what was received and what was spent. The event helpers never
 * check activeDDNA themselves.
 */
using DeltaDNA;
using System.Collections;
using UnityEngine;

/// <summary>
/// Wrapper to send analytics to DDNA with friendly methods
/// </summary>
public static class StaticAnalytics_DDNA
{
    /// <summary>
    /// The SDK start parameters used only by Initialize; all three are passed to StartSDK together,
    /// so changing one without the others pairs a key with the wrong collect or engage endpoints.
    /// </summary>
    public const string ENVIRONMENT_KEY = "YOUR_DDNA_ENVIRONMENT_KEY";
    public const string COLLECT_URL = "https://collect.example/collect/api";
    public const string ENGAGE_URL = "https://engage.example";

    // remote config
    public const string check = "https://remote-config.example/activeANDROID";
    /// <summary>
    /// Limit in seconds for the switch download, compared against the sum of Time.deltaTime across
    /// frames, so it measures game time, which follows Time.timeScale, and not wall-clock time.
    /// </summary>
    const float timeOut = 10;

    /// <summary>
    /// Backing field for activeDDNA, created on first access so the stored preference is only
    /// loaded when something asks for it.
    /// </summary>
    static PrefBool m_activeDDNA = null;
    /// <summary>
    /// The stored switch that gates Initialize; it is read by Initialize and written only by the
    /// switch download in M_RefreshDDNA.
    /// </summary>
    public static PrefBool activeDDNA
    {
        get
        {
            // Lazy creation: every caller gets the same PrefBool instance after the first read, so
            // writes made by the coroutine are seen by later reads in the same run.
            if (m_activeDDNA == null)
                m_activeDDNA = new PrefBool("activeDDNA", Pref.MergeType.Local, true, true);

            return m_activeDDNA;
        }
    }

    /// <summary>
    /// Set to true only after a successful, non-empty download; once true, RefreshDDNA does nothing
    /// for the rest of the process, so the switch is fetched at most once per run on success.
    /// </summary>
    public static bool read = false;
    /// <summary>
    /// Non-null exactly while a download coroutine is running; it doubles as the busy flag that
    /// stops RefreshDDNA from starting a second overlapping fetch.
    /// </summary>
    static CoroutineCaller caller = null;
    /// <summary>
    /// Safe to call repeatedly, for example on every resume: it starts a fetch only when no earlier
    /// fetch succeeded and none is in progress, and after a timeout or error a later call retries.
    /// </summary>
    public static void RefreshDDNA()
    {
        // Both conditions are needed: read blocks refetching after success, and the caller check
        // blocks a second coroutine while one is still waiting on the network.
        if (!read && caller == null)
        {
            // The coroutine runs on this dedicated object, and M_RefreshDDNA destroys that object
            // itself, so its lifetime matches the fetch.
            caller = CoroutineCaller.Create();
            caller.StartCoroutine(M_RefreshDDNA());
        }
    }

    /// <summary>
    /// Polls the request once per frame until it finishes or the time limit passes, then applies
    /// the result and tears down the caller object; the cleanup at the end clears caller on every
    /// exit path.
    /// </summary>
    static IEnumerator M_RefreshDDNA()
    {
        // The request starts as soon as the WWW object is constructed; the loop below only waits
        // for it.
        WWW www = new WWW(check);

        float timer = 0;
        bool failed = false; // to avoid big memory leak?

        // Each pass adds one frame's deltaTime; for example, at 60 frames per second about 600
        // frames pass before timer exceeds 10 and the loop gives up.
        while (!www.isDone)
        {
            // The strict comparison means the check fires on the first frame after the sum passes
            // the limit, not when it equals it.
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            // Yielding null resumes the coroutine on the next frame, which is what makes timer
            // advance by exactly one frame's deltaTime per pass.
            yield return null;
        }

        // The request is disposed on every path; when the fetch times out, the stored switch is
        // left as it was.
        if (failed)
        {
            www.Dispose();
        }
        else
        {
            // A transport error or an empty body leaves both read and the stored switch unchanged,
            // so the previous value stays in effect and a later RefreshDDNA call fetches again.
            if (www.error == null && !string.IsNullOrEmpty(www.text))
            {
                read = true;
                // Any non-empty body other than exactly "N" turns the switch on: "N" stores false,
                // while "Y", "n" or "N" followed by a newline all store true, because the
                // comparison is exact and case-sensitive.
                activeDDNA.SetValue(www.text != "N", false);
            }
            www.Dispose();
        }

        // This cleanup runs on every path: timeout, error and success. Clearing caller lets
        // RefreshDDNA start another fetch.
        GameObject.Destroy(caller.gameObject);
        // Without this reset, RefreshDDNA would treat the destroyed caller as a fetch still in
        // progress and never start another one after a failure.
        caller = null;
    }

    /// <summary>
    /// Starts the SDK and opens its first session only when the stored switch is on; when it is
    /// off, nothing is started and the event helpers below still call RecordEvent.
    /// </summary>
    public static void Initialize()
    {
        // Reads the value currently stored, which may come from an earlier run's download, because
        // the fetch in this class does not call Initialize when it completes.
        if (activeDDNA.content)
        {
            // Sets the logging level to DEBUG for every build that reaches this line, before the
            // SDK is started.
            DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
            // Client version is set before StartSDK so the started SDK carries the app version
            // from its first event.
            DDNA.Instance.ClientVersion = Application.version;
            DDNA.Instance.StartSDK(ENVIRONMENT_KEY, COLLECT_URL, ENGAGE_URL);
            // Opens a session right after starting; NewSession in this class later closes each
            // session and opens the following one.
            DDNA.Instance.NewSession();
        }
    }

    /// <summary>
    /// Sends a summary of the session that is ending, then asks the SDK for a new session, so the
    /// summary is filed under the old session.
    /// </summary>
    public static void NewSession(long _length)
    {
        // The session totals come from StaticAnalytics counters read now; adCount and sessionAds
        // carry the same value, and playerLevel and userLevel both carry CatSlotsUnlocked.
        GameEvent ev = new GameEvent("session")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("sessionLength", (int)_length)
            .AddParam("sessionCount", StaticAnalytics.totalSessions.content)
            .AddParam("sessionCoins", StaticAnalytics.session_coins.content)
            .AddParam("sessionHard", StaticAnalytics.session_hard.content)
            .AddParam("sessionWood", StaticAnalytics.session_wood.content)
            .AddParam("adCount", StaticAnalytics.session_ads.content)
            .AddParam("sessionAds", StaticAnalytics.session_ads.content);

        // Recording must come before NewSession, otherwise the summary would be attributed to the
        // session that is only starting.
        DDNA.Instance.RecordEvent(ev);
        // The long length is cast to int above without a range check; in C#'s default unchecked
        // context a value above int.MaxValue keeps only its low 32 bits.
        DDNA.Instance.NewSession();
    }

    /// <summary>
    /// Sends two events per rewarded video: videoSeen for the game, and adShow in the SDK's ad
    /// format. _wood is attached only for the locations that set the sendWood flag.
    /// </summary>
    public static void AdSeen(StaticAnalytics.VideoLocation _location, int _wood = 0)
    {
        // record on video watched events as well to all the others
        string location = "ResetQuest";
        // also wood so record that as well

        bool sendWood = false;
        // Maps the enum to the reported string; a value matched by no case keeps the default
        // "ResetQuest" with sendWood false. Every case except ResetQuest sets sendWood, including
        // CoinBottle, so a CoinBottle call attaches woodAmount.
        switch (_location)
        {
            case StaticAnalytics.VideoLocation.ResetQuest:
                location = "ResetQuest";
                break;
            case StaticAnalytics.VideoLocation.WoodFish:
                location = "WoodFish";
                sendWood = true;
                break;
            case StaticAnalytics.VideoLocation.WoodNPC:
                location = "WoodNPC";
                sendWood = true;
                break;
            case StaticAnalytics.VideoLocation.CoinBottle:
                location = "CoinBottle";
                sendWood = true;
                break;
            case StaticAnalytics.VideoLocation.WoodBottle:
                location = "WoodBottle";
                sendWood = true;
                break;
            case StaticAnalytics.VideoLocation.ResetZone:
                location = "ResetZone";
                sendWood = true;
                break;
        }

        // Game-specific event: for example, AdSeen(WoodFish, 25) produces videoLocation "WoodFish"
        // plus woodAmount 25 added below, while AdSeen(ResetQuest, 25) ignores the 25.
        GameEvent ev = new GameEvent("videoSeen")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("videoLocation", location);

        // The same pluginVersion value fills both adSdkVersion and adProviderVersion, and adStatus
        // is always "OK" because this method is only called for a seen video.
        GameEvent ev2 = new GameEvent("adShow")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("adProvider", "IronSource")
            .AddParam("adSdkVersion", IronSource.pluginVersion())
            .AddParam("adProviderVersion", IronSource.pluginVersion())
            .AddParam("adStatus", "OK")
            .AddParam("adType", "video")
            .AddParam("adPoint", location);

        // AddParam is applied to ev after its chain has finished, which works because the chain
        // returns the same GameEvent object it started from.
        if (sendWood)
            ev.AddParam("woodAmount", _wood);

        DDNA.Instance.RecordEvent(ev);
        // The two events are recorded in this order, videoSeen then adShow, on every call.
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Records only the SDK-format adShow event; unlike the adShow in AdSeen, this one carries
    /// playerLevel instead of userLevel, and the placement string is passed through unchanged.
    /// </summary>
    public static void InterstitialSeen(string _location)
    {
        // send 'adShow', where you'd record things like placement, ad name etc.
        GameEvent ev = new GameEvent("adShow")
        .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
        .AddParam("adProvider", "IronSource")
        .AddParam("adSdkVersion", IronSource.pluginVersion())
        .AddParam("adProviderVersion", IronSource.pluginVersion())
        .AddParam("adStatus", "OK")
        .AddParam("adType", "interstitial")
        .AddParam("adPoint", _location);
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Logs a share of one collectible; _id is sent as objectId as given, with no lookup or
    /// validation.
    /// </summary>
    public static void Share(StaticAnalytics.ItemType _type, int _id, bool _rewarded)
    {
        string type = "Cat";
        // Enum values matched by no case fall back to "Cat", the same as the Cat case.
        switch (_type)
        {
            case StaticAnalytics.ItemType.Cat:
                type = "Cat";
                break;
            case StaticAnalytics.ItemType.Skin:
                type = "Skin";
                break;
            case StaticAnalytics.ItemType.Relic:
                type = "Relic";
                break;
        }

        GameEvent ev = new GameEvent("share")
            .AddParam("objectId", _id)
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("rewarded", _rewarded)
            .AddParam("objectType", type);

        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Converts a zone to the name used both in event parameters and inside product item ids such
    /// as "zone_Ice"; a zone matched by no case becomes "Sea", so it would be reported as the first
    /// zone.
    /// </summary>
    static string ZoneToString(RelicMeta.Zone _zone)
    {
        string zone = "Sea";

        switch (_zone)
        {
            case RelicMeta.Zone.Sea:
                zone = "Sea";
                break;
            case RelicMeta.Zone.Island:
                zone = "Island";
                break;
            case RelicMeta.Zone.Japan:
                zone = "Japan";
                break;
            case RelicMeta.Zone.Swamp:
                zone = "Swamp";
                break;
            case RelicMeta.Zone.Sand:
                zone = "Sand";
                break;
            case RelicMeta.Zone.Ice:
                zone = "Ice";
                break;
            case RelicMeta.Zone.Volcano:
                zone = "Volcano";
                break;
            case RelicMeta.Zone.Sky:
                zone = "Sky";
                break;
        }

        return zone;
    }

    /// <summary>
    /// Records the upgrade itself plus a purchase transaction; the zone, the target level and the
    /// boat cost tables drive both events, and _price is not read.
    /// </summary>
    public static void BoatUpgrade(RelicMeta.Zone _zone, int _level, int _price = 0)
    {
        string zone = ZoneToString (_zone);

        // The eight boatLevel_ fields read GeneralStats.zoneMetas at fixed indices 0 to 7, so that
        // array must hold at least eight entries in this order or the call throws
        // IndexOutOfRangeException.
        GameEvent ev = new GameEvent("boatUpgrade")
            .AddParam("zone", zone)
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("boatLevel", _level)
            .AddParam("boatLevel_sea", GeneralStats.zoneMetas[0].state.content)
            .AddParam("boatLevel_island", GeneralStats.zoneMetas[1].state.content)
            .AddParam("boatLevel_japan", GeneralStats.zoneMetas[2].state.content)
            .AddParam("boatLevel_swamp", GeneralStats.zoneMetas[3].state.content)
            .AddParam("boatLevel_sand", GeneralStats.zoneMetas[4].state.content)
            .AddParam("boatLevel_ice", GeneralStats.zoneMetas[5].state.content)
            .AddParam("boatLevel_volcano", GeneralStats.zoneMetas[6].state.content)
            .AddParam("boatLevel_sky", GeneralStats.zoneMetas[7].state.content);

        // Costs come from the boat cost tables of allBoats indexed by the zone's enum value, at
        // index Mathf.Clamp(_level - 1, 0, 2): level 1 reads index 0, level 3 reads index 2, and
        // level 5 or level 0 are clamped to 2 and 0. For Island level 2 the received item id is
        // "boat_Island_2".
        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.BuyBoat))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("boat_" + zone + "_" + _level, "boat", 1))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("coins", "GRIND", GeneralStats.allBoats[(int)_zone].r_coinCosts[Mathf.Clamp(_level - 1, 0, 2)].content)
                .AddVirtualCurrency("wood", "GRIND", GeneralStats.allBoats[(int)_zone].r_woodCosts[Mathf.Clamp(_level - 1, 0, 2)].content))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Logs a bottle bought with coins; _secondsLeft is sent as bottleTime and _coins is used both
    /// as coinAmount and as the coins spent in the transaction.
    /// </summary>
    public static void BoughtBottle(int _level, int _secondsLeft, int _coins)
    {
        GameEvent ev = new GameEvent("boughtBottle")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("bottleTime", _secondsLeft)
            .AddParam("bottleLevel", _level);

        // The balances are read at the moment of the call, so whether they show the state before
        // or after the purchase depends on when the caller invokes this method; the same holds for
        // every transaction event below.
        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.BuyBottle))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("bottle_" + _level, "bottle", 1))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());


        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Logs a zone bought with the premium currency and a matching transaction whose received item
    /// id is built from the zone name, for example "zone_Volcano".
    /// </summary>
    public static void PaidZone(RelicMeta.Zone _zone, int _hard)
    {
        string zone = ZoneToString(_zone);

        GameEvent ev = new GameEvent("paidZone")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("hardAmount", _hard)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("zone", zone);;

        // The spent product is listed under the name "hard" with type "PREMIUM", the same pairing
        // used by every other hard-currency entry in this class.
        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.BuyBottle))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("zone_" + zone, "zone", 1))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("hard", "PREMIUM", _hard))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Logs a bottle opening with the running total supplied by the caller; nothing here counts
    /// bottles itself.
    /// </summary>
    public static void OpenBottle(int _totalBottles, int _level)
    {
        GameEvent ev = new GameEvent("openBottle")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("totalBottles", _totalBottles)
            .AddParam("bottleLevel", _level);
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Single event with the zone name from ZoneToString; no transaction accompanies it.
    /// </summary>
    public static void UnlockedZone(RelicMeta.Zone _zone)
    {
        string zone = ZoneToString(_zone);
        GameEvent ev = new GameEvent("unlockedZone")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("zone", zone);
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Reports how many fish the caller says the zone held when it was depleted, alongside the zone
    /// name.
    /// </summary>
    public static void DepletedZone(RelicMeta.Zone _zone, int _fishAmount)
    {
        string zone = ZoneToString(_zone);
        GameEvent ev = new GameEvent("depletedZone")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("zone", zone)
            .AddParam("fishAmount", _fishAmount);
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Same parameters as DepletedZone under a different event name.
    /// </summary>
    public static void FixRodVideo(RelicMeta.Zone _zone, int _fishAmount)
    {
        string zone = ZoneToString(_zone);
        GameEvent ev = new GameEvent("fixRodVideo")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("zone", zone)
            .AddParam("fishAmount", _fishAmount);
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// The two daily spin helpers send only the event name and the level pair; any spin result is
    /// not part of the event.
    /// </summary>
    public static void DailySpin()
    {
        GameEvent ev = new GameEvent("dailySpin")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void DailySpinVideo()
    {
        GameEvent ev = new GameEvent("dailySpinVideo")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Same zone and fish data as FixRodVideo, plus the hard amount paid and the current hard
    /// balance, followed by a purchase transaction.
    /// </summary>
    public static void FixRodHard(RelicMeta.Zone _zone, int _fishAmount, int _hard)
    {
        string zone = ZoneToString(_zone);
        GameEvent ev = new GameEvent("fixRodHard")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("hardAmount", _hard)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("zone", zone)
            .AddParam("fishAmount", _fishAmount);

        // The received item id is "zonefix_" plus the zone name, for example "zonefix_Sand", which
        // keeps rod fixes apart from zone purchases in product data.
        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.BuyBottle))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("zonefix_" + zone, "zonefix", 1))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("hard", "PREMIUM", _hard))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// The three numbered bottle helpers send separate event names with no count parameter, so the
    /// number exists only in the event name.
    /// </summary>
    public static void OpenBottle1()
    {
        GameEvent ev = new GameEvent("openBottle1")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void OpenBottle4()
    {
        GameEvent ev = new GameEvent("openBottle4")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void OpenBottle8()
    {
        GameEvent ev = new GameEvent("openBottle8")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Records only a transaction, with no separate game event; transactionType is "TRADE" because
    /// a currency is exchanged rather than an item bought.
    /// </summary>
    public static void ChangeHard(int _hard, int _coins)
    {
        GameEvent ev = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.ExchangeHard))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("hard", "PREMIUM", _hard))
            .AddParam("transactionType", "TRADE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Same shape as ChangeHard, with wood as the spent currency instead of hard currency.
    /// </summary>
    public static void ChangeWood(int _wood, int _coins)
    {
        GameEvent ev = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.ExchangeWood))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("wood", "GRIND", _wood))
            .AddParam("transactionType", "TRADE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Logs a real-money purchase of hard currency; the currency code and amount are passed
    /// straight to SetRealCurrency, so the caller must supply them in whatever form the SDK
    /// expects.
    /// </summary>
    public static void PurchaseHard(int _hard, string _currency, int _value)
    {
        GameEvent ev = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseHard))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("hard", "PREMIUM", _hard))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _value))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Emits onboarding events while the player's count of ordinary skins is small; the six perk
    /// skin ids are ignored both as the new skin and when counting.
    /// </summary>
    public static void GetNewSkin (int _skin)
    {
        // Starts at 1 for the skin being reported, then the loop adds one per other owned skin.
        int newSkins = 1;

        // dont send first skins if we get the perks skins
        // those are ids 168, 169, 170, 171, 172 and 73
        if (_skin == 168 || _skin == 169 || _skin == 170 || _skin == 171 || _skin == 172 || _skin == 73)
            return;

        // calculate new skins
        foreach (var item in GeneralStats.idSkins)
        {
            // Counts entries whose state is non-zero, skipping the six perk ids; for example, with
            // two owned ordinary skins the loop adds 2, giving newSkins 3.
            if(item.Key != 168 && item.Key != 169 && item.Key != 170 && item.Key != 171 && item.Key != 172 && item.Key != 73 && item.Value.state.content != 0)
                newSkins++;
        }

        // send event
        if (newSkins <= 10)
        {
            // Sent while newSkins is at most 10. The three has-flags index idSkins directly with
            // ids 73, 171 and 172, so those entries must exist in idSkins.
            GameEvent ev = new GameEvent("firstSkins")
                .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                .AddParam("skin_count", newSkins)
                .AddParam("skin_id", _skin)
                .AddParam("hasAlpacorn", GeneralStats.idSkins[73].state.content != 0)
                .AddParam("hasCloud", GeneralStats.idSkins[171].state.content != 0)
                .AddParam("hasRate", GeneralStats.idSkins[172].state.content != 0);
            DDNA.Instance.RecordEvent(ev);
        }
        
        // When newSkins is 1 the block above has already sent firstSkins, so the very first
        // ordinary skin produces both firstSkins and firstSkin.
        if(newSkins == 1)
        {
            GameEvent ev = new GameEvent("firstSkin")
                .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                .AddParam("skin_id", _skin)
                .AddParam("hasAlpacorn", GeneralStats.idSkins[73].state.content != 0)
                .AddParam("hasCloud", GeneralStats.idSkins[171].state.content != 0)
                .AddParam("hasRate", GeneralStats.idSkins[172].state.content != 0);
            DDNA.Instance.RecordEvent(ev);
        }

        // this event also sends skin_id the same as purchaseSkin so you can:
        // first skin and purchase skin and see which skins where the first one they fund
    }

    /// <summary>
    /// Logs a skin bought with real money; the skin id appears in the game event and inside the
    /// item id "skin_" plus the id.
    /// </summary>
    public static void PurchasedSkin(int _skinId, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedSkin")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("skin_id", _skinId);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("skin_" + _skinId, "skin", 1))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// The starter pack and mega pack helpers send identical parameters under different event
    /// names; shells are recorded as hard currency in both events.
    /// </summary>
    public static void PurchasedStarterPack(int _coins, int _wood, int _shells, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedStarterPack")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("woodAmount", _wood)
            .AddParam("hardAmount", _shells);

        // Three virtual currencies are received in one product list, with coins and wood typed
        // "GRIND" and the shells typed "PREMIUM".
        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins)
                .AddVirtualCurrency("wood", "GRIND", _wood)
                .AddVirtualCurrency("hard", "PREMIUM", _shells))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Same structure as PurchasedStarterPack; only the game event name differs.
    /// </summary>
    public static void PurchasedMegaPack(int _coins, int _wood, int _shells, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedMegaPack")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("woodAmount", _wood)
            .AddParam("hardAmount", _shells);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins)
                .AddVirtualCurrency("wood", "GRIND", _wood)
                .AddVirtualCurrency("hard", "PREMIUM", _shells))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// The three bait counts go into the game event as separate amounts and into the transaction as
    /// three items of type "bait".
    /// </summary>
    public static void PurchasedMultiBaitPack(int _baitBigger, int _baitSlower, int _baitDouble, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedMultiBaitPack")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("bait_bigger_amount", _baitBigger)
            .AddParam("bait_double_amount", _baitDouble)
            .AddParam("bait_slower_amount", _baitSlower);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("bait_slower", "bait", _baitSlower)
                .AddItem("bait_double", "bait", _baitDouble)
                .AddItem("bait_bigger", "bait", _baitBigger))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// Like the starter pack but without hard currency: coins and wood only.
    /// </summary>
    public static void PurchasedMultiResourcesPack(int _coins, int _wood, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedMultiResourcesPack")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("woodAmount", _wood);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins)
                .AddVirtualCurrency("wood", "GRIND", _wood))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// Mixes an item and a currency in one received product: the double baits as items and the
    /// shells as premium currency.
    /// </summary>
    public static void PurchasedGemBaitPack(int _shells, int _baitDouble, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedGemBaitPack")
                    .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("hardAmount", _shells)
                    .AddParam("bait_double_amount", _baitDouble);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("bait_double", "bait", _baitDouble)
                .AddVirtualCurrency("hard", "PREMIUM", _shells))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Single-currency pack; the wood amount appears both in the game event and as the received
    /// product.
    /// </summary>
    public static void PurchasedWoodPack(int _wood, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedWoodPack")
                    .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("woodAmount", _wood);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("wood", "GRIND", _wood))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Single-currency pack, mirroring PurchasedWoodPack with coins.
    /// </summary>
    public static void PurchasedCoinPack(int _coins, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedCoinPack")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// The four trade helpers each send a game event with both amounts and the trade tier, then a
    /// "TRADE" transaction; the tier appears only in the game event.
    /// </summary>
    public static void TradeCoinToWood(int _coins, int _wood, int _tier)
    {
        GameEvent ev = new GameEvent("tradeCoinToWood")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("woodAmount", _wood)
            .AddParam("trade_tier", _tier);

        // Coins are listed as spent and wood as received, the reverse of TradeWoodToCoin below.
        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.TradeCoinWood))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("wood", "GRIND", _wood))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("transactionType", "TRADE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// Parameter order is wood first, then coins, the opposite of TradeCoinToWood, so callers must
    /// match it by position.
    /// </summary>
    public static void TradeWoodToCoin(int _wood, int _coins, int _tier)
    {
        GameEvent ev = new GameEvent("tradeWoodToCoin")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("woodAmount", _wood)
            .AddParam("trade_tier", _tier);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.TradeWoodCoin))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("wood", "GRIND", _wood))
            .AddParam("transactionType", "TRADE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// Shells are spent as "hard" of type "PREMIUM" and coins received as "GRIND".
    /// </summary>
    public static void TradeShellToCoin(int _shells, int _coins, int _tier)
    {
        GameEvent ev = new GameEvent("tradeShellToCoin")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("coinAmount", _coins)
            .AddParam("hardAmount", _shells)
            .AddParam("trade_tier", _tier);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.TradeShellCoin))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("coins", "GRIND", _coins))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("hard", "PREMIUM", _shells))
            .AddParam("transactionType", "TRADE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Spends shells for wood; the transaction is named with the TradeShellCoin type, the same name
    /// TradeShellToCoin uses.
    /// </summary>
    public static void TradeShellToWood(int _shells, int _wood, int _tier)
    {
        GameEvent ev = new GameEvent("tradeShellToWood")
                    .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("woodAmount", _wood)
                    .AddParam("hardAmount", _shells)
                    .AddParam("trade_tier", _tier);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.TradeShellCoin))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddVirtualCurrency("wood", "GRIND", _wood))
            .AddParam("productsSpent", new Product()
                .AddVirtualCurrency("hard", "PREMIUM", _shells))
            .AddParam("transactionType", "TRADE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// The three single-bait purchase helpers differ only in event name, the amount key and the
    /// item id.
    /// </summary>
    public static void PurchasedBaitsSlower(int _baits, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedBaitsSlower")
                    .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("bait_slower_amount", _baits);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("bait_slower", "bait", _baits))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// Same shape as PurchasedBaitsSlower with the bigger bait item.
    /// </summary>
    public static void PurchasedBaitsBigger(int _baits, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedBaitsBigger")
                    .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("bait_bigger_amount", _baits);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("bait_bigger", "bait", _baits))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);
    }

    /// <summary>
    /// Same shape as PurchasedBaitsSlower with the double bait item.
    /// </summary>
    public static void PurchasedBaitsDouble(int _baits, string _currency, int _currencyAmount)
    {
        GameEvent ev = new GameEvent("purchasedBaitsDouble")
                    .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("userLevel", GeneralStats.CatSlotsUnlocked())
                    .AddParam("bait_double_amount", _baits);

        GameEvent ev2 = new GameEvent("transaction")
            .AddParam("transactionName", StaticAnalytics.TransactionToString(StaticAnalytics.TransactionType.PurchaseMarket))
            .AddParam("currentCoins", GeneralStats.coins.content)
            .AddParam("currentHard", GeneralStats.hardCoins.content)
            .AddParam("currentWood", GeneralStats.wood.content)
            .AddParam("productsReceived", new Product()
                .AddItem("bait_double", "bait", _baits))
            .AddParam("productsSpent", new Product()
                .SetRealCurrency(_currency, _currencyAmount))
            .AddParam("transactionType", "PURCHASE")
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());

        DDNA.Instance.RecordEvent(ev);
        DDNA.Instance.RecordEvent(ev2);

    }

    /// <summary>
    /// The tutorial, first-time and swipe helpers below all send only an event name and the level
    /// pair; the caller decides when each milestone is reached.
    /// </summary>
    public static void StartBaitsTuto()
    {
        GameEvent ev = new GameEvent("startBaitsTuto")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void FinishBaitsTuto()
    {
        GameEvent ev = new GameEvent("finishBaitsTuto")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// Nothing here prevents repeats, so sending this only for the first shell depends on the
    /// caller.
    /// </summary>
    public static void FirstShellFished()
    {
        GameEvent ev = new GameEvent("firstShellFished")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void FishedFirstRelic()
    {
        GameEvent ev = new GameEvent("fishedFirstRelic")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void FirstBoatUpgrade()
    {
        GameEvent ev = new GameEvent("firstBoatUpgrade")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    /// <summary>
    /// The numbered swipe helpers are separate events, so the swipe count is carried by the event
    /// name and not by a parameter.
    /// </summary>
    public static void TotalSwipes1()
    {
        GameEvent ev = new GameEvent("totalSwipes1")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void TotalSwipes3()
    {
        GameEvent ev = new GameEvent("totalSwipes3")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }

    public static void TotalSwipes10()
    {
        GameEvent ev = new GameEvent("totalSwipes10")
            .AddParam("playerLevel", GeneralStats.CatSlotsUnlocked())
            .AddParam("userLevel", GeneralStats.CatSlotsUnlocked());
        DDNA.Instance.RecordEvent(ev);
    }
}
