/*
 * Keeps the daily quests, the 12-hour market cycle and the market offers in persisted static
 * preferences. LoadPrefs must run first: it creates every preference, builds questLevels, rolls
 * fresh quests and offers when the stored ones are unset, and then checks whether a new cycle has
 * begun. A cycle starts at local midnight or noon, and SetNewStartTimeAndCheckIfMustUpdateQuests
 * then resets the per-cycle flags and rerolls the quests, the market slots and the market boat.
 * QuestEvent advances quest counters and queues one notification action per quest level.
 * ApplyRewardQuest pays out wood or coins and marks the quest collected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Belnoren;

public class DailySystem : ScriptableObject
{
    public static DailySystem instance;
    [HideInInspector]
    public static DailyMeta[][] questLevels;
    public DailyMeta[] questsLevel1;
    public DailyMeta[] questsLevel2;
    public DailyMeta[] questsLevel3;
    [HideInInspector]
    public static PrefInt[] quests;

    /// <summary>
    /// Progress per quest level; -1 marks the reward as collected, which QuestProgress reports as
    /// full progress.
    /// </summary>
    public static PrefInt[] questAmount;
    /// <summary>
    /// Unix seconds of the current cycle's start boundary, not of the moment it was set; -1 until
    /// the first cycle check.
    /// </summary>
    public static PrefLong startTime;
    public static PrefBool resetDone;
    public static PrefBool spinDone;
    public static PrefBool shareDone;
    public static PrefBool videoSpinDone;
    public static PrefInt hardResetTimes;
    public static PrefInt startingSlots;
    public static PrefInt dailySkinID;
    public static PrefInt lastZone;
    public static PrefInt lastBoat;
    public static PrefBool firstTierOneBottleDone;
    public static PrefBool starterPackPurchased;
    /// <summary>
    /// Three market slots; a -1 in slot 0 makes LoadPrefs do a full daily reset.
    /// </summary>
    public static PrefIntArray dailyProductsID;
  
    public static PrefInt normalExchange0;
    public static PrefInt normalExchange1;
    public static PrefInt normalExchangeProduct0;
    public static PrefInt normalExchangeProduct1;
    public static PrefInt shellsExchangeProduct;
    public static PrefInt startingShells;

    /// <summary>
    /// Server-tunable reward weights and quantities; LoadPrefs supplies the defaults.
    /// </summary>
    public static ServerFloat r_coinsProb;
    public static ServerFloat r_woodProb;

    public static ServerInt[] r_coinsQty;
    public static ServerInt[] r_woodQty;

    /// <summary>
    /// Scratch list shared across levels and calls, cleared before each use.
    /// </summary>
    private static List<int> indexList = null;

    /// <summary>
    /// 43200 seconds, which is the same length as the midnight/noon cycle.
    /// </summary>
    private static int MarketTimeCooldown()
    {
        return (12 * 3600);
    }

    /// <summary>
    /// startTime is a cycle boundary, so this counts down to the next boundary; for example,
    /// startTime 1000 and now 2000 gives 1000 + 43200 - 2000 = 42200.
    /// </summary>
    public static int MarketTimeLeft()
    {
        return (int)Mathf.Ceil(startTime.content + MarketTimeCooldown() - Tools.NowSeconds());
    }

    /// <summary>
    /// Fraction of the cycle elapsed, clamped to 0..1.
    /// </summary>
    public static float MarketTimeLeftProg()
    {
        return Mathf.Clamp01((float)(Tools.NowSeconds() - startTime.content) / (float)MarketTimeCooldown());
    }


    /// <summary>
    /// Slot 1 is rerolled first, from 2..5, excluding all three current values so that it changes.
    /// Slot 0 is then placed while excluding the new slot 1, and slot 2 excludes both new values.
    /// For example, with slots {2,3,4}, slot 1 can only become 5.
    /// </summary>
    public static void SetNewMarketProducts()
    {
        dailyProductsID.prefs[1].SetValue(GiveMeANumber(2, 5, new HashSet<int> { dailyProductsID.prefs[0].content, dailyProductsID.prefs[1].content, dailyProductsID.prefs[2].content }), false);
        StarterPackProductPlacement();
        SkinProductPlacement();
        startingShells.SetValue(GeneralStats.hardCoins.content, false);
        normalExchange0.SetValue(UnityEngine.Random.Range(0, 3), false);
        normalExchange1.SetValue(GiveMeANumber(0, 2, new HashSet<int> { normalExchange0.content }), false);
        normalExchangeProduct0.SetValue(0, false);
        normalExchangeProduct1.SetValue(1, false);
        shellsExchangeProduct.SetValue(UnityEngine.Random.Range(0, 2), false);
    }

    /// <summary>
    /// A negative dailySkinID means no locked skin was picked, so value 1 is kept out of slot 2.
    /// </summary>
    public static void SkinProductPlacement()
    {
        HashSet<int> excluded = new HashSet<int> { dailyProductsID.prefs[0].content, dailyProductsID.prefs[1].content };
        if (dailySkinID.content < 0)
        {
            excluded.Add(1);
        }
        dailyProductsID.prefs[2].SetValue(GiveMeANumber(1, 5, excluded), false);

    }

    /// <summary>
    /// Slot 0 is 0 while fewer than 4 zones are unlocked and the starter pack is unbought.
    /// Otherwise it is drawn from 2..5, excluding slot 1, and slot 2 as well when countLastSlot is
    /// set.
    /// </summary>
    public static void StarterPackProductPlacement(bool countLastSlot =false)
    {
        if (GeneralStats.GetZonesUnlocked() < 4 && !starterPackPurchased.content)        {
            dailyProductsID.prefs[0].SetValue(0, false);
        }
        else
        {
            dailyProductsID.prefs[0].SetValue(GiveMeANumber(2, 5, countLastSlot ? new HashSet<int> { dailyProductsID.prefs[1].content, dailyProductsID.prefs[2].content } : new HashSet<int> { dailyProductsID.prefs[1].content }), false);
        }

    }

    /// <summary>
    /// Picks uniformly from the inclusive range from..to minus the excluded values. At least one
    /// value must remain: with none left, Random.Range(0,0) yields 0 and ElementAt throws.
    /// </summary>
    private static int GiveMeANumber(int from, int to, HashSet<int> excluded)
    {
        var possibleNumbers = Enumerable.Range(from, to - from + 1).Where(i => !excluded.Contains(i));
        var randomIndex = UnityEngine.Random.Range(0, possibleNumbers.Count());
        return possibleNumbers.ElementAt(randomIndex);
    }

    /// <summary>
    /// Sets the static instance and recreates every preference from its stored key. On a first
    /// launch SetNewQuests can run twice, once for quest 0 being -1 and once in the reset block.
    /// </summary>
    public void LoadPrefs()
    {
        instance = this;
        quests = new PrefInt[3];
        questAmount = new PrefInt[quests.Length];
        for (int i = 0; i < quests.Length; i++)
        {
            quests[i] = new PrefInt("quest" + i, Pref.MergeType.Local, -1);
            questAmount[i] = new PrefInt("questAmount" + i, Pref.MergeType.Local, 0, true);
        }
        startTime = new PrefLong("startTime", Pref.MergeType.Local, -1);
        resetDone = new PrefBool("resetDone", Pref.MergeType.Local, false);
        spinDone = new PrefBool("spinDone", Pref.MergeType.Local, false);
        firstTierOneBottleDone = new PrefBool("firstTierOneBottleDone", Pref.MergeType.Local, false);
        shareDone = new PrefBool("shareDone", Pref.MergeType.Local, false);
        videoSpinDone = new PrefBool("videoSpinDone", Pref.MergeType.Local, false);
        hardResetTimes = new PrefInt("hardResetTimes", Pref.MergeType.Local, -1);
        startingSlots = new PrefInt("startingSlots", Pref.MergeType.Local, 1);
        dailySkinID = new PrefInt("dailySkinID", Pref.MergeType.Local, 0);
        lastZone = new PrefInt("lastZone", Pref.MergeType.Local, 0);
        lastBoat = new PrefInt("lastBoat", Pref.MergeType.Local, 0);
        starterPackPurchased = new PrefBool("starterPackPurchased", Pref.MergeType.Local, false);
        dailyProductsID = new PrefIntArray("dailyProductsID", Pref.MergeType.Local, -1, 3);
        normalExchange0 = new PrefInt("normalExchange0", Pref.MergeType.Local, 0);
        normalExchange1 = new PrefInt("normalExchange1", Pref.MergeType.Local, 0);
        normalExchangeProduct0 = new PrefInt("normalExchangeProduct0", Pref.MergeType.Local, 0);
        normalExchangeProduct1 = new PrefInt("normalExchangeProduct1", Pref.MergeType.Local, 0);
        shellsExchangeProduct = new PrefInt("shellsExchangeProduct", Pref.MergeType.Local, 0);
        startingShells = new PrefInt("startingShells", Pref.MergeType.Local, GeneralStats.hardCoins.content);

        // questLevels must exist before SetNewQuests and CurrentQuest index into it.
        questLevels = new DailyMeta[][] { questsLevel1, questsLevel2, questsLevel3 };

        if (quests[0].content < 0)
        {
            SetNewQuests();
        }

        // This reset does not set startTime. On a first launch the cycle check at the end still
        // sees -1, runs its own reset and stores the boundary.
        if (startTime.content < 0 || dailyProductsID.prefs[0].content < 0)
        {
            SetNewQuests();
            resetDone.SetValue(false, false);
            spinDone.SetValue(false, false);
            firstTierOneBottleDone.SetValue(false, false);
            shareDone.SetValue(false, false);
            videoSpinDone.SetValue(false, false);
            startingSlots.SetValue(GeneralStats.NPCsMultiplier(), false);
            hardResetTimes.SetValue(0, false);

            var _meta = GeneralStats.GetRandomLockedSkin(false, true);
            dailySkinID.SetValue(_meta == null ? -1 : _meta.id, false);

            SetNewMarketProducts();
            SetMarketBoat();

            Fishing.fishLimitVideo.SetValue(false, false);
            Fishing.fishLimitRefills.SetValue(0, false);
        }

        // The server values are created only once, even if LoadPrefs runs again.
        if (r_coinsProb == null)
        {
            r_coinsProb = new ServerFloat("coinsProb", 0.5f);
            r_woodProb = new ServerFloat("woodProb", 0.5f);

            r_coinsQty = new ServerInt[3];
            r_coinsQty[0] = new ServerInt("coinsQty0", 75);
            r_coinsQty[1] = new ServerInt("coinsQty1", 150);
            r_coinsQty[2] = new ServerInt("coinsQty2", 300);

            r_woodQty = new ServerInt[3];
            r_woodQty[0] = new ServerInt("woodQty0", 75);
            r_woodQty[1] = new ServerInt("woodQty1", 150);
            r_woodQty[2] = new ServerInt("woodQty2", 300);
            
        }

        SetNewStartTimeAndCheckIfMustUpdateQuests();
    }

    /// <summary>
    /// Picks the first of zones 0..7 whose boat state is below 3, and stores that zone and its boat
    /// state. zoneMetas needs at least 8 entries.
    /// </summary>
    private static void SetMarketBoat()
    {
        for (int i = 0; i < 8; i++)
        {
            var zone = GeneralStats.zoneMetas[i];
            if (zone.boat.state.content < 3)
            {
                lastZone.SetValue(i, false);
                lastBoat.SetValue(zone.boat.state.content, false);
                return;
            }
        }
        // All boats are maxed, offer the easter boat
        lastZone.SetValue(7, false);
        lastBoat.SetValue(2, false);
    }

    /// <summary>
    /// quests[_level] must already hold a valid index, which SetNewQuests guarantees.
    /// </summary>
    public static DailyMeta CurrentQuest(int _level)
    {
        return questLevels[_level][quests[_level].content];
    }

    /// <summary>
    /// Example: an amount of 3 with a target of 10 gives 0.3. A negative amount (collected) returns
    /// 1 before any division.
    /// </summary>
    public static float QuestProgress(int _level)
    {
        var quest = CurrentQuest(_level);
        if (questAmount[_level].content < 0)
        {
            return 1;
        }
        return Mathf.Clamp01((float)questAmount[_level].content / (float)quest.targetQuantityFinal);
    }

    /// <summary>
    /// This is also true for quests that were already collected.
    /// </summary>
    public static bool QuestFinished(int _level)
    {
        return QuestProgress(_level) >= 1;
    }

    public static bool QuestCollected(int _level)
    {
        return questAmount[_level].content < 0;
    }

    /// <summary>
    /// Last cycle boundary computed, shared with SetNewStartTimeAndCheckIfMustUpdateQuests.
    /// </summary>
    private static long cycleStart = 0;
    /// <summary>
    /// _index must be 0..2 because the reward quantity arrays have three entries. The quest ends
    /// collected (-1) even if the rolled type pays nothing.
    /// </summary>
    public void ApplyRewardQuest(int _index)
    {
        Tutorial.instance.GetQuestReward();
        MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
        FishingPopup popup = PopupPool.Instance.ReusePopup<FishingPopup>();
        popup.ForceQuestMenu();

        // Places the popup 100 sorting steps above the market canvas so it draws on top.
        popup.ForceOrder(Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);

        // The returned index is cast to RewardType, so the order of the weights array decides
        // which reward each index maps to.
        GeneralStats.RewardType rewardType = (GeneralStats.RewardType)Fishing.GetProbArray(new float[] { r_woodProb.content * Fishing.WoodProbMultiplier(), r_coinsProb.content * Fishing.CoinProbMultiplier() });
        int amount = 0;
        // Once all first-quest flags are set, SetNewQuests switches from fixed starter quests to
        // random ones.
        GeneralStats.firstQuestsCompleted.prefs[_index].SetValue(true, false);
        // Drops this level's queued notification. The delegates are static, so reference
        // comparison finds them, and i-- rechecks the element that shifted into slot i.
        for (int i = 0; i < UIController.instance.notificationQueue.Count; i++)
        {
            var item = UIController.instance.notificationQueue[i];
            if (item == notifications[_index])
            {
                UIController.instance.notificationQueue.Remove(notifications[_index]);
                i--;
            }
        }
        switch (rewardType)
        {
            case GeneralStats.RewardType.Wood:
                // Scales with startingSlots; for example, a coinsQty[1] of 150 with 2 slots pays
                // 300.
                amount = r_woodQty[_index].content * startingSlots.content;
                GeneralStats.AddWood(amount);
                popup.Wood(amount, FishingPopup.RewardLocation.Quest);
                break;
            case GeneralStats.RewardType.Coins:
                amount = r_coinsQty[_index].content * startingSlots.content;
                GeneralStats.AddCoins(amount);
                popup.Money(amount, FishingPopup.RewardLocation.Quest);
                break;
            default:
                break;
        }

        questAmount[_index].SetValue(-1, false);
    }

    /// <summary>
    /// Chooses today's midnight or noon boundary by the local hour. The first test is always true,
    /// so only the noon split matters. For example, a stored midnight boundary at 13:00 is older
    /// than noon, so the cycle resets.
    /// </summary>
    public static void SetNewStartTimeAndCheckIfMustUpdateQuests(bool force = false)
    {
        if (System.DateTime.Now.Hour >= 0 && System.DateTime.Now.Hour < 12)
        {
            cycleStart = StartTimeInSeconds(0);
        }
        else
        {
            cycleStart = StartTimeInSeconds(12);
        }

        if (force || cycleStart > startTime.content)
        {
            GeneralStats.newCycleBottlesFished.SetValue(0, false);
            shareDone.SetValue(false, false);
            spinDone.SetValue(false, false);
            firstTierOneBottleDone.SetValue(false, false);
            videoSpinDone.SetValue(false, false);

            Fishing.fishLimitVideo.SetValue(false, false);
            Fishing.fishLimitRefills.SetValue(0, false);
            var _meta = GeneralStats.GetRandomLockedSkin(false, true);
            dailySkinID.SetValue(_meta == null ? -1 : _meta.id, false);

            SetNewMarketProducts();
            SetMarketBoat();
            SetNewQuests();

            // Stores the boundary, not the current time, so a later call in the same half-day
            // finds cycleStart equal and does nothing.
            startTime.SetValue(cycleStart, false);
            hardResetTimes.SetValue(0, false);
            resetDone.SetValue(false, false);
            startingSlots.SetValue(GeneralStats.NPCsMultiplier(), false);
        }
    }

    /// <summary>
    /// Builds today's local date at the given hour, converts it to UTC and subtracts the Unix
    /// epoch. For example, noon in UTC+2 becomes 10:00 UTC seconds.
    /// </summary>
    public static long StartTimeInSeconds(int hours)
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        TimeSpan timeSpan = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, hours, 0, 0, 0).ToUniversalTime() - epochStart;
        return (long)timeSpan.TotalSeconds;

    }

    /// <summary>
    /// One fixed delegate per quest level. QuestEvent and ApplyRewardQuest rely on these same
    /// instances to find queue entries by reference.
    /// </summary>
    static System.Action[] notifications = new System.Action[]
{
    () => {UpdateAndSendQuestNotification(0);QuestNotification.instance.LaunchNotification();return;},
    () => {UpdateAndSendQuestNotification(1);QuestNotification.instance.LaunchNotification();return;},
    () => {UpdateAndSendQuestNotification(2);QuestNotification.instance.LaunchNotification();return;},
};

    /// <summary>
    /// While any first quest is uncompleted, levels get fixed indices 1, 1 and 3, and their amounts
    /// are not reset. Otherwise each level's amount is zeroed and it gets a random quest different
    /// from its current one.
    /// </summary>
    public static void SetNewQuests()
    {
        if (QuestsBoard.instance != null)
        {
            QuestsBoard.instance.gelatina.StartAnim();
        }

        bool firstQuestsPending = false;
        for (int i = 0; i < GeneralStats.firstQuestsCompleted.prefs.Length; i++)
        {
            if (!GeneralStats.firstQuestsCompleted.prefs[i].content)
            {
                firstQuestsPending = true;
            }
        }
        if (!firstQuestsPending)
        {
            foreach (var item in questAmount)
            {
                item.SetValue(0, false);
            }

            for (int i = 0; i < 3; i++)
            {
                if (indexList == null)
                {
                    indexList = new List<int>(10);
                }
                indexList.Clear();

                // Excluding the current index forces a change. When the stored index is -1, every
                // quest is eligible. A level with a single quest leaves the list empty and
                // indexing it throws.
                for (int j = 0; j < questLevels[i].Length; j++)
                {                    
                    if (quests[i].content != j)
                    {
                        indexList.Add(j);
                    }
                }
                quests[i].SetValue(indexList[UnityEngine.Random.Range(0, indexList.Count)], false);
            }
        }
        else
        {
            quests[0].SetValue(1, false);
            quests[1].SetValue(1, false);
            quests[2].SetValue(3, false);
        }

        if (Market.instance != null)
        {
            Market.instance.ResetMarket();
        }
        if (QuestsBoard.instance != null)
        {
            QuestsBoard.instance.SetChestActiveTimer(true);
        }

    }

    /// <summary>
    /// Finished or collected quests do not count.
    /// </summary>
    public static bool RelicQuestActive()
    {
        for (int i = 0; i < quests.Length; i++)
        {
            var meta = CurrentQuest(i);
            if (meta.quest == QuestType.FindReliq && QuestProgress(i) < 1)
            {
                return true;
            }
        }
        return false;
    }

    public static bool ShellQuestActive()
    {
        for (int i = 0; i < quests.Length; i++)
        {
            var meta = CurrentQuest(i);
            if (meta.quest == QuestType.FishShells && QuestProgress(i) < 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if any zone with a state above -1 has a boat state below 2.
    /// </summary>
    private static bool IsShipUpgradeAvailable()
    {
        bool upgradeAvailable = false;
        foreach (var zone in GeneralStats.zoneMetas)
        {
            if (zone.state.content > -1 && zone.boat.state.content < 2)
            {
                upgradeAvailable = true;
                break;
            }
        }
        return upgradeAvailable;
    }

    /// <summary>
    /// Collected quests read as full progress, so they also make this true.
    /// </summary>
    public static bool QuestCompleted()
    {
        for (int i = 0; i < 3; i++)
        {
            if (QuestProgress(i) >= 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Quests only advance once the player has fished more than once and opened at least one
    /// bottle.
    /// </summary>
    public static void QuestEvent(QuestType _type, int _quantity)
    {
        if (GeneralStats.timesFished.content > 1 && GeneralStats.openedBottles.content > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var meta = CurrentQuest(i);
                if (meta.quest == _type && QuestProgress(i) < 1)
                {
                    // Adds the quantity and clamps it to 0..target; for example, 8 + 5 with a
                    // target of 10 stores 10. A negative quantity cannot push the amount below 0.
                    questAmount[i].SetValue(Mathf.Clamp(_quantity + questAmount[i].content, 0, meta.targetQuantityFinal), false);

                    // Queues at most one pending notification per level.
                    if (!UIController.instance.notificationQueue.Contains(notifications[i]))
                    {
                        UIController.instance.notificationQueue.Add(notifications[i]);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Fills the shared notification's text as "amount/target", stores the level index, marks it
    /// ready and asks the UI to deliver notifications later.
    /// </summary>
    public static void UpdateAndSendQuestNotification(int _currentQuestIndex)
    {

        QuestNotification.instance.descriptionText.text = CurrentQuest(_currentQuestIndex).GetDescription();
        QuestNotification.instance.quantityText.text = questAmount[_currentQuestIndex].content.ToString() + "/" + CurrentQuest(_currentQuestIndex).targetQuantityFinal.ToString();
        if (QuestProgress(_currentQuestIndex) >= 1 && !QuestNotification.instance.isComplete)
        {
            QuestNotification.instance.isComplete = true;
        }
        else
        {
            QuestNotification.instance.isComplete = false;
        }
        QuestNotification.instance.isReady = true;
        QuestNotification.instance.index = _currentQuestIndex;
        UIController.instance.delayedNotifications = true;
    }
}
