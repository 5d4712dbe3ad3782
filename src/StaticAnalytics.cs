/*
 * Collects gameplay counters and session timing in persistent preference objects and forwards game
 * events to the StaticAnalytics_DDNA reporter, with one purchase call going to
 * StaticAnalytics_GameAnalytics instead. Initialize must run first: it creates the preference
 * fields, initializes the DDNA side, and then runs the session check so the launch itself can open
 * a session. LeftApplication and ReturnedApplication work as a pair around the app going to
 * background, sharing timerSession and lengthSession to add up foreground time and decide when a
 * new session starts. Resource, ad, swipe and bottle methods update session and lifetime counters,
 * and most other methods pass their arguments straight to the reporter.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public static class StaticAnalytics
{
    /// <summary>
    /// Set only by Initialize, and checked by both session methods so they never touch preference
    /// fields before those exist.
    /// </summary>
    private static bool initialized = false;

    // Session data
    private static PrefLong lengthSession;
    /// <summary>
    /// lengthSession holds the foreground seconds in the current session. timerSession holds the
    /// seconds timestamp of the last leave or return, and ReturnedApplication compares the current
    /// time to it to measure time spent away.
    /// </summary>
    private static PrefLong timerSession;
    public static PrefInt session_coins;
    public static PrefInt session_hard;
    public static PrefInt session_wood;
    public static PrefInt session_ads;

    // Player Data
    public static PrefInt totalSessions;
    public static PrefInt totalAds; 
    public static PrefInt totalCoins;
    public static PrefInt totalWood;
    public static PrefInt totalHard;
    public static PrefInt totalBottles;
    public static PrefInt totalSwipes;
    public static PrefLong timePlayed;

    /// <summary>
    /// Creates every preference field once, guarded by lengthSession being null, so repeated calls
    /// keep the existing objects. Session counters and totalSwipes use Local merge and are not
    /// passed to SaveCentral. The lifetime totals use Incremental merge and are each registered
    /// with SaveCentral.AddPref right after they are created.
    /// </summary>
    public static void InitializeVars()
    {
        if (lengthSession == null)
        {
            lengthSession = new PrefLong("analytics_lengthSession", Pref.MergeType.Local, 0);
            timerSession = new PrefLong("analytics_timerSession", Pref.MergeType.Local, 0);
            session_coins = new PrefInt("analytics_session_coins", Pref.MergeType.Local, 0);
            session_wood = new PrefInt("analytics_session_wood", Pref.MergeType.Local, 0);
            session_hard = new PrefInt("analytics_session_hard", Pref.MergeType.Local, 0);
			session_ads = new PrefInt("analytics_session_ads", Pref.MergeType.Local, 0);


			totalSwipes = new PrefInt("analytics_totalSwipes", Pref.MergeType.Local, 0);
			totalSessions = new PrefInt("analytics_totalSessions", Pref.MergeType.Incremental, 0, false, string.Empty); 
			SaveCentral.AddPref(totalSessions);          

			timePlayed = new PrefLong("analytics_timePlayed", Pref.MergeType.Incremental, 0);
			SaveCentral.AddPref(timePlayed);

			totalCoins = new PrefInt("analytics_totalCoins", Pref.MergeType.Incremental, 0, false, string.Empty);
            SaveCentral.AddPref(totalCoins);

			totalWood = new PrefInt("analytics_totalWood", Pref.MergeType.Incremental, 0, false, string.Empty);
			SaveCentral.AddPref(totalWood);

			totalHard = new PrefInt("analytics_totalHard", Pref.MergeType.Incremental, 0, false, string.Empty);
			SaveCentral.AddPref(totalHard);

			totalAds = new PrefInt("analytics_totalAds", Pref.MergeType.Incremental, 0, false, string.Empty);
			SaveCentral.AddPref(totalAds);

			totalBottles = new PrefInt("analytics_totalBottles", Pref.MergeType.Incremental, 0, false, string.Empty);
			SaveCentral.AddPref(totalBottles);           
        }
    }

    public static void Initialize()
    {
        // Repeat calls do nothing, so DDNA initialization and the launch session check happen once
        // per run.
        if (initialized == false)
        {
            // Initialize vars
            InitializeVars();

            // Initialize DDNA
            StaticAnalytics_DDNA.Initialize();

            // Must be set before ReturnedApplication, because that method returns at once while
            // initialized is false. In the reverse order, the launch would never be checked for a
            // new session.
            initialized = true;

            // Update Session Manager
            ReturnedApplication();
        }
    }

    #region sessions

    /// <summary>
    /// Adds the foreground time since the last timer mark to lengthSession and moves the mark to
    /// now, so the later return can measure the time away. Example: with the timer at 1000, leaving
    /// at 1090 adds 90 seconds and stores 1090.
    /// </summary>
    public static void LeftApplication()
    {
        if (initialized)
        {
            // Calculate times and store them as LeftOff timer
            long time = Belnoren.Tools.NowSeconds();

			lengthSession.SetValue(lengthSession.content + (time- timerSession.content));
			timerSession.SetValue(time);
        }
    }


    public static void ReturnedApplication()
    {
        // Does nothing until Initialize has run, because the Pref fields are still null before
        // then.
        if (initialized)
        {
            // Calculate times and store them 
            long time = Belnoren.Tools.NowSeconds();
            // Being away for more than 300 seconds starts a new session. Example: if the app was
            // left at 1090, returning at 1400 is 310 seconds away and opens a new session, while
            // returning at 1300 (210 seconds) continues the old one. On a first launch the stored
            // timer is its default 0, so any current time above 300 opens the first session.
            if(time - timerSession.content > (60*5))
            {
                // Skipped for the very first session, when there is no finished session to add to
                // timePlayed or report. Otherwise the previous session's length is added to the
                // total and sent.
                if(totalSessions.content > 0)
                {
                    timePlayed.SetValue(timePlayed.content + lengthSession.content);

                    // New session 
                    StaticAnalytics_DDNA.NewSession(lengthSession.content);
                }

				// Counting and zeroing happen after the report above, because the report needs the
				// old lengthSession value.
				totalSessions.SetValue(totalSessions.content + 1);
				lengthSession.SetValue(0);

				// Reset session
				session_coins.SetValue(0);
				session_hard.SetValue(0);
				session_wood.SetValue(0);
				session_ads.SetValue(0);
            }

			// Runs on every return, new session or not, so time spent in background is not counted
			// by the next LeftApplication.
			timerSession.SetValue(Belnoren.Tools.NowSeconds());
        }
    }

    #endregion

    #region resources
    /// <summary>
    /// Adds the delta to both the session and the lifetime coin counts, so a negative delta lowers
    /// both. Like the other counter methods, it needs InitializeVars to have run, because the
    /// fields are null before that.
    /// </summary>
    public static void AddCoins(int _delta)
    {
        session_coins.SetValue(session_coins.content + _delta);
        totalCoins.SetValue(totalCoins.content + _delta);
    }

    /// <summary>
    /// Same pattern as AddCoins, for the hard-currency counters.
    /// </summary>
    public static void AddHard(int _delta)
    {
        session_hard.SetValue(session_hard.content +_delta);
        totalHard.SetValue(totalHard.content + _delta);
    }

    public static void AddWood(int _delta)
    {
        session_wood.SetValue(session_wood.content + _delta);
        totalWood.SetValue(totalWood.content + _delta);
    }
    #endregion

    #region images
    /// <summary>
    /// Placement passed through SeenVideo to the DDNA reporter, with explicit numeric values.
    /// </summary>
    public enum VideoLocation
    {
        WoodNPC = 0,
        WoodFish = 1,
        ResetQuest = 2,
        CoinBottle = 3,
        WoodBottle = 4,
        ResetZone = 5,
        DailySpin = 6,
        SpeedUpBottle = 7
    }

    /// <summary>
    /// Counts one ad per call in the session and lifetime totals, then reports the placement. _wood
    /// is 0 when the caller passes no value.
    /// </summary>
    public static void SeenVideo(VideoLocation _location, int _wood = 0)
    {
        session_ads.SetValue(session_ads.content + 1);
        totalAds.SetValue(totalAds.content + 1);
        StaticAnalytics_DDNA.AdSeen(_location, _wood);
    }

    public static void UnlockedZone(RelicMeta.Zone _zone)
    {
        StaticAnalytics_DDNA.UnlockedZone(_zone);
    }

    public static void PaidZone(RelicMeta.Zone _zone, int _hard)
    {
        StaticAnalytics_DDNA.PaidZone(_zone, _hard);
    }

    public static void SeenInterstitial(string _location)
    {
        StaticAnalytics_DDNA.InterstitialSeen(_location);
    }
    #endregion

    #region skins


    public static void GetNewSkin(int _id)
    {
        StaticAnalytics_DDNA.GetNewSkin(_id);
    }

    public static void Share(ItemType _type, int _id, bool _rewarded)
    {
        StaticAnalytics_DDNA.Share(_type, _id, _rewarded);
    }
    #endregion

    #region upgrades, bottles, etc
    public static void BoatUpgrade(RelicMeta.Zone _zone, int _level, int _price = 0)
    {
        // The regular upgrade event is sent first, whatever the zone or level.
        StaticAnalytics_DDNA.BoatUpgrade(_zone, _level, _price);

        // Reaching level 1 in the first zone (Sea) also sends a one-off first-upgrade event, besides
        // the normal upgrade event.
        if(_zone == RelicMeta.Zone.Sea && _level == 1)
        {
            StaticAnalytics_DDNA.FirstBoatUpgrade();
        }
    }

    public static void FirstShellFished()
    {
        StaticAnalytics_DDNA.FirstShellFished();
    }

    public static void StartedBaitsTuto()
    {
        StaticAnalytics_DDNA.StartBaitsTuto();
    }

    public static void FinishBaitsTuto()
    {
        StaticAnalytics_DDNA.FinishBaitsTuto();
    }

    public static void FirstRelicFished()
    {
        StaticAnalytics_DDNA.FishedFirstRelic();
    }

    /// <summary>
    /// Item category passed with Share. It is nested in this class, so callers write
    /// StaticAnalytics.ItemType.
    /// </summary>
    public enum ItemType
    {
        Skin = 0,
        Cat = 1,
        Relic = 2
    }

    public static void BoughtBottle(int _level, int _secondsLeft, int _price)
    {
        StaticAnalytics_DDNA.BoughtBottle(_level, _secondsLeft, _price);
    }

    #endregion

    #region purchases

    // Exchange
    public static void ChangeWood(int _wood, int _coins)
    {
        StaticAnalytics_DDNA.ChangeWood(_wood, _coins);
    }

    public static void ChangeHard(int _hard, int _coins)
    {
        StaticAnalytics_DDNA.ChangeHard(_hard, _coins);
    }

    

    public static void DepletedZone(RelicMeta.Zone _zone, int _fishAmount)
    {
        StaticAnalytics_DDNA.DepletedZone(_zone, _fishAmount);
    }

    public static void FixRodVideo(RelicMeta.Zone _zone, int _fishAmount)
    {
        StaticAnalytics_DDNA.FixRodVideo(_zone, _fishAmount);
    }

    public static void FixRodHard(RelicMeta.Zone _zone, int _fishAmount, int _hard)
    {
        StaticAnalytics_DDNA.FixRodHard(_zone, _fishAmount, _hard);
    }
    public static void DailySpin()
    {
        StaticAnalytics_DDNA.DailySpin();
    }

    /// <summary>
    /// Counts only the first ten swipes, and after that the method returns without changes. The
    /// counter rises by one per call and stops at 10, so the events at 1, 3 and 10 are each sent at
    /// most once for a stored counter.
    /// </summary>
    public static void MakeSwipe()
    {
        if(totalSwipes.content < 10)
        {
            totalSwipes.Add(1);
            if (totalSwipes.content == 1) StaticAnalytics_DDNA.TotalSwipes1();
            if (totalSwipes.content == 3) StaticAnalytics_DDNA.TotalSwipes3();
            if (totalSwipes.content == 10) StaticAnalytics_DDNA.TotalSwipes10();
        }
    }

    public static void DailySpinVideo()
    {
        StaticAnalytics_DDNA.DailySpinVideo();
    }

    // Real money
    public static void PurchasedSkin(int _skinId, PurchaseEventArgs e)
    {
        // Each real-money method sends the store's ISO currency code along with the digit-only
        // amount from GetCurrencyAmount.
        StaticAnalytics_DDNA.PurchasedSkin(_skinId, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedStarterPack(int _coins, int _wood, int _shells, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedStarterPack(_coins, _wood, _shells, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedMegaPack(int _coins, int _wood, int _shells, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedMegaPack(_coins, _wood, _shells, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedMultiBaitPack(int _baitBigger, int _baitSlower, int _baitDouble, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedMultiBaitPack(_baitBigger, _baitSlower, _baitDouble, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedMultiResourcesPack(int _coins, int _wood, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedMultiResourcesPack(_coins, _wood, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedGemBaitPack(int _shells, int _baitDouble, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedGemBaitPack(_shells, _baitDouble, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedWoodPack(int _wood, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedWoodPack(_wood, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedCoinPack(int _coin, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedCoinPack(_coin, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void TradeCoinToWood(int _coin, int _wood, int _tier)
    {
        StaticAnalytics_DDNA.TradeCoinToWood(_coin, _wood, _tier);
    }

    public static void TradeWoodToCoin(int _wood, int _coin, int _tier)
    {
        StaticAnalytics_DDNA.TradeWoodToCoin(_wood, _coin, _tier);
    }

    public static void TradeShellToCoin(int _shell, int _coin, int _tier)
    {
        StaticAnalytics_DDNA.TradeShellToCoin(_shell, _coin, _tier);
    }

    public static void TradeShellToWood(int _shell, int _wood, int _tier)
    {
        StaticAnalytics_DDNA.TradeShellToWood(_shell, _wood, _tier);
    }

    public static void PurchasedBaitsSlower(int _baits, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedBaitsSlower(_baits, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedBaitsBigger(int _baits, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedBaitsBigger(_baits, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    public static void PurchasedBaitsDouble(int _baits, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchasedBaitsDouble(_baits, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }

    /// <summary>
    /// Unlike the swipe counter, the bottle counter has no cap. Each call reports the new lifetime
    /// count with the level, and the milestone events fire only when the count lands exactly on 1,
    /// 4 or 8.
    /// </summary>
    public static void OpenBottle(int _level)
    {
        totalBottles.Add(1);
        StaticAnalytics_DDNA.OpenBottle(totalBottles.content, _level);
        if (totalBottles.content == 1)
        { 
            StaticAnalytics_DDNA.OpenBottle1();
        }
        if (totalBottles.content == 4)
        {
            StaticAnalytics_DDNA.OpenBottle4();
        }
        if (totalBottles.content == 8)
        {
            StaticAnalytics_DDNA.OpenBottle8();
        }


    }

    /// <summary>
    /// Builds an integer from the localized price string by keeping only the ASCII digits, in
    /// order, and dropping symbols, separators and letters. Example: "$4.99" keeps "499" and
    /// returns 499, and "€12,00" returns 1200.
    /// </summary>
    private static int GetCurrencyAmount(PurchaseEventArgs e)
    {
        string priceString = e.purchasedProduct.metadata.localizedPriceString;
        string digits = string.Empty;

        for (int i = 0; i < priceString.Length; i++)
        {
            if (priceString[i] == '0' ||
            priceString[i] == '1' ||
            priceString[i] == '2' ||
            priceString[i] == '3' ||
            priceString[i] == '4' ||
            priceString[i] == '5' ||
            priceString[i] == '6' ||
            priceString[i] == '7' ||
            priceString[i] == '8' ||
            priceString[i] == '9')
            {
                digits += priceString[i];
            }
        }

       // If no digits were found or they exceed the int range, TryParse fails and the method
       // returns 0.
       int value = 0;
        int.TryParse(digits, out value);

        return value;
    }

    public static void PurchaseHard(int _hard, PurchaseEventArgs e)
    {
        StaticAnalytics_DDNA.PurchaseHard(_hard, e.purchasedProduct.metadata.isoCurrencyCode, GetCurrencyAmount(e));
    }
    #endregion

    #region gamnalytics
    /// <summary>
    /// The only call routed to StaticAnalytics_GameAnalytics rather than the DDNA reporter.
    /// _signature is null when the caller omits it.
    /// </summary>
    public static void Purchase(string _content, string _receipt, string _currency, string _type, int _cents, string _location, string _signature = null)
    {
        StaticAnalytics_GameAnalytics.Purchase(_content, _receipt, _currency, _type, _cents, _location, _signature);
    }

    /// <summary>
    /// Maps a transaction type to a label string. ExchangeHard and ExchangeWood give the same
    /// label, and so do PurchaseHard and PurchaseMarket. BuyBottle has no case, so it returns
    /// "unknown" like any other unlisted value.
    /// </summary>
    public static string TransactionToString(TransactionType _type)
    {
        switch (_type)
        {
            case TransactionType.BuyBoat:
                {
                    return "buy_boat";
                }
            case TransactionType.ExchangeHard:
                {
                    return "exchange_coins";
                }
            case TransactionType.ExchangeWood:
                {
                    return "exchange_coins";
                }
            case TransactionType.PurchaseHard:
                {
                    return "pruchase";
                }
            case TransactionType.TradeCoinWood:
                {
                    return "trade_coin_wood";
                }
            case TransactionType.TradeWoodCoin:
                {
                    return "trade_wood_coin";
                }
            case TransactionType.TradeShellCoin:
                {
                    return "trade_shell_coin";
                }
            case TransactionType.PurchaseMarket:
                {
                    return "pruchase";
                }
        }

        return "unknown";
    }

    public static void Transaction()
    {
    }


    /// <summary>
    /// Values start at 2 and skip 3, so an integer cast to this type that matches no listed case
    /// maps to "unknown" in TransactionToString.
    /// </summary>
    public enum TransactionType
    {
        BuyBoat = 2,
        ExchangeHard = 4,
        ExchangeWood = 5,
        PurchaseHard = 6,
        BuyBottle = 7,
        PurchaseMarket = 8,
        TradeCoinWood = 9,
        TradeWoodCoin = 10, 
        TradeShellCoin = 11
    }
    #endregion
}
