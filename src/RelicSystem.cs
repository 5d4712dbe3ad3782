/*
 * Schedules free relic grants. Each time relicDelay seconds plus a random offset have passed, an
 * empty entry of givenRelics receives a slot index (zone*4 + slot). The slot is chosen from owned
 * boats with seated cats, in zones that still have relics to unlock. The timer state and the given
 * entries live in persistent prefs, while the delay and the entry count come from server values.
 * RecountRelics has to fill totalRelics before Initialize, Recheck, GetNextSlot or the per-zone
 * counts read it. CleanImpossibles and CheckRelicIntegrity drop or move entries that no longer
 * fit.
 */
using Belnoren;
using SecPlayerPrefs;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public static class RelicSystem
{
    public static PrefInt randomSecond;
    public static PrefInt nextCat;
    private static ServerInt relicDelay;
    /// <summary>
    /// Each entry holds a slot index, or -1 when empty. A slot index k belongs to zone k / 4; for
    /// example, 11 belongs to zone 2.
    /// </summary>
    public static PrefInt[] givenRelics;
    private static ServerInt relicQtyGiven;
    public static PrefLong initialPoint = null;
    /// <summary>
    /// Holds the second of the last Recheck, so repeated calls within the same second return early
    /// unless forced.
    /// </summary>
    private static long lastCheck;

    private static List<int> possibleZones;
    private static List<int> possibleSlots;

    /// <summary>
    /// The number of relics to unlock in each of the 8 zones.
    /// </summary>
    private const int relicsPerZone = 24;
    public static int[] totalRelics;

    private static List<RelicMeta> locked;

    public static void Initialize()
    {
        initialPoint = new PrefLong("initialPoint", Pref.MergeType.Local, -1L, true);
        randomSecond = new PrefInt("randomSecond", Pref.MergeType.Local, -1, true);
        nextCat = new PrefInt("nextCat", Pref.MergeType.Local, -1, true);
        relicDelay = new ServerInt("relicDelay", 12 * 3600, ServerConfigs.ProviderType.Any);
        // A negative initialPoint means no schedule exists yet. The first grant is then timed from
        // now, with an offset of at least 60 seconds and below relicDelay, since integer
        // Random.Range excludes its upper bound.
        if (initialPoint.content < 0L)
        {
            initialPoint.SetValue(Belnoren.Tools.NowSeconds());
            randomSecond.SetValue(Random.Range(60, relicDelay.content));
        }
        relicQtyGiven = new ServerInt("relicQtyGiven", 3, ServerConfigs.ProviderType.Any);
        SaveCentral.onMerge += CheckRelicIntegrity;

        // The array is rebuilt, with one pref per index, whenever its length differs from the
        // server's relicQtyGiven.
        if (givenRelics == null || givenRelics.Length != relicQtyGiven.content)
        {
            givenRelics = new PrefInt[relicQtyGiven.content];
            for (int i = 0; i < relicQtyGiven.content; i++)
            {
                givenRelics[i] = new PrefInt("givenRelics" + i, Pref.MergeType.Local, -1, true);
            }
        }


        RelicMeta.Initialize();
        // A negative nextCat means no candidate slot has been picked yet.
        if (nextCat.content < 0)
        {
            RefreshNextRelicCat();
        }

        Recheck();
        CheckRelicIntegrity();
    }

    public static void RemoveRelicGiven(int _index)
    {
        bool allGiven = true;
        foreach (PrefInt entry in givenRelics)
        {
            if (entry.content == -1)
            {
                allGiven = false;
            }
        }
        foreach (PrefInt entry in givenRelics)
        {
            if (entry.content == _index)
            {
                entry.SetValue(-1);
            }
        }

        // allGiven was taken before the entry was cleared. While every entry was full, Recheck
        // never advanced initialPoint, so the old timestamp would grant a relic at once.
        // Restarting from now with a fresh offset makes the freed entry wait again.
        if (allGiven)
        {
            initialPoint.SetValue(Belnoren.Tools.NowSeconds());
            randomSecond.SetValue(Random.Range(0, relicDelay.content));
        }
    }

    public static void Recheck(bool _force = false)
    {
        long now = Belnoren.Tools.NowSeconds();

        if(lastCheck == now && !_force)
            return;

        lastCheck = now;

        if (givenRelics == null || givenRelics.Length != relicQtyGiven.content)
        {
            givenRelics = new PrefInt[relicQtyGiven.content];
            for (int i = 0; i < relicQtyGiven.content; i++)
            {
                givenRelics[i] = new PrefInt("givenRelics" + i, Pref.MergeType.Local, -1, true);
            }
        }

        // If initialPoint lies further ahead than one delay per entry, as after the clock moves
        // back, the schedule restarts from now. With the default 43200-second delay and 3 entries,
        // the limit is 129600 seconds.
        if (initialPoint.content - now > relicDelay.content * givenRelics.Length)
        {
            initialPoint.SetValue(now);
            randomSecond.SetValue(Random.Range(0, relicDelay.content));
        }

        //Remove the impossible ones
        CleanImpossibles();

        // Each grant moves initialPoint forward by one delay, so several empty entries can fill in
        // one call. Example: delay 43200, offset 1000, now = start + 90000. The first entry fills,
        // the start moves to +43200, and the second fills too, because 90000 exceeds 43200 plus
        // any offset below 43200.
        for (int i = 0; i < givenRelics.Length; i++)
        {
            if (now > (initialPoint.content + randomSecond.content) && givenRelics[i].content < 0)
            {
                // If nextCat is -1, the entry stays empty, but the timer still moves forward by
                // one delay.
                givenRelics[i].SetValue(nextCat.content);
                initialPoint.SetValue(initialPoint.content + relicDelay.content);
                randomSecond.SetValue(Random.Range(0, relicDelay.content));
                RefreshNextRelicCat();
            }
        }
    }

    public static void RefreshNextRelicCat()
    {
        nextCat.SetValue(GetNextSlot());
    }

    /// <summary>
    /// Picks a random qualifying zone and then a random free slot in it, returning the slot index.
    /// It returns -1 when no zone or slot qualifies.
    /// </summary>
    private static int GetNextSlot()
    {
        if (possibleZones == null)
        {
            possibleZones = new List<int>(16);
            possibleSlots = new List<int>(8);
        }
        else
        {
            possibleZones.Clear();
            possibleSlots.Clear();
        }

        for (int zone = 0; zone < 8; zone++)
        {
            if (RelicsLeftZone(zone))
            {

                int givenInZone = 0;
                for (int i = 0; i < givenRelics.Length; i++)
                {
                    if(givenRelics[i].content >= 0 && givenRelics[i].content / 4 == zone)
                    {
                        givenInZone++;
                    }
                }
                bool avoidBecauseOfRelicShoal = false;
                // When a relic shoal is in use in this zone, the zone is skipped once two or fewer
                // relics remain after counting the given entries.
                if (ShoalSystem.TypeShoal(zone) == ShoalSystem.ShoalType.Relic && ShoalSystem.UsesShoal(zone) > 0)
                {
                    avoidBecauseOfRelicShoal = GetAvailableRelicsForZone(zone) <= 2;
                }



                // Slots are numbered from 1 up to the boat's equipped state. A slot counts as
                // seated when its catIdPref is non-negative.
                int seatedCats = 0;
                for (int s = 1; s <= GeneralStats.allBoats[zone].equipedState.content; s++)
                {
                    if(GeneralStats.allBoats[zone].slots[s].catIdPref.content >= 0)
                    {
                        seatedCats++;
                    }
                }
                
                // The zone's boat must be owned, and it must have an occupied slot without a given
                // relic.
                if (givenInZone < seatedCats && (GeneralStats.allBoats[zone].state.content > 0) && !avoidBecauseOfRelicShoal)
                {
                    possibleZones.Add(zone);
                }
            }
        }

        if (possibleZones.Count > 0)
        {
            int zone = possibleZones[Random.Range(0, possibleZones.Count)];
            // Example: zone 2, slot 3 gives index 11. A slot is valid when no entry already holds
            // that index and the slot has a cat object.
            for (int i = 1; i <= GeneralStats.allBoats[zone].equipedState.content; i++)
            {
                int index = zone*4 + i;
                bool isValid = true;
                foreach (PrefInt p in givenRelics)
                {
                    if (p.content == index)
                    {
                        isValid = false;
                    }
                }
                if (GeneralStats.allBoats[zone].slots[i].cat == null)
                {
                    isValid = false;
                }
                
                if (isValid)
                {
                    possibleSlots.Add(index);
                }
            }

            if (possibleSlots.Count > 0)
            {
                return possibleSlots[Random.Range(0, possibleSlots.Count)];
            }
        }
        return -1;
    }

    public static void CheckRelicIntegrity(SaveCentral.SyncState _state = SaveCentral.SyncState.Same)
	{
        // The loop covers each slot up to the boat's state, so it reaches entries for slots that
        // are owned but no longer equipped. The replacement slot may be -1. It also runs after
        // each save merge through SaveCentral.onMerge.
        for (int i = 0; i < 8; i++)
        {
            for (int j = 1; j <= GeneralStats.allBoats[i].state.content; j++)
            {
                int index = i * 4 + j;
                for (int k = 0; k < givenRelics.Length; k++)
                {
                    //If you received a relic for a position that you had before but lost it.
                    if (givenRelics[k].content == index && j > GeneralStats.allBoats[i].equipedState.content)
                    {
                        givenRelics[k].SetValue(GetNextSlot());
                    }
                }
            }
        }
	}

    public static void RecountRelics()
    {
        // Counts unlocked relics per zone only while totalRelics is null. Once the array is
        // filled, later calls leave the counts unchanged.
        if (totalRelics == null)
        {
            totalRelics = new int[8];
            for (int i = 0; i < totalRelics.Length; i++)
            {
                totalRelics[i] = 0;
            }
            foreach(KeyValuePair<int, RelicMeta> r in GeneralStats.idRelics)
            {
                if(r.Value.state.content > 0)
                {
                    totalRelics[(int)r.Value.zone]++;
                }
            }
        }
    }

    public static int TotalRelicsZone(int _zone)
    {
        // Reads the cached count, so totalRelics must already have been filled by RecountRelics.
        return totalRelics[_zone];
    }

    public static bool RelicsLeftZone(int _zone)
    {
        return relicsPerZone - TotalRelicsZone(_zone) > 0;
    }

    public static int TotalRelics()
    {
        int total = 0;
        foreach (int zoneCount in totalRelics)
        {
            total += zoneCount;
        }
        return total;
    }

    public static int GetAvailableRelicsForZone(int _zone)
    {
        // The result is the relics still to unlock minus the entries already waiting in the zone.
        // For example, 20 unlocked and one waiting entry give 24 - 20 - 1 = 3.
        int relicsLeft = relicsPerZone - TotalRelicsZone(_zone);

        int givenInZone = 0;
        for (int i = 0; i < givenRelics.Length; i++)
        {
            if (givenRelics[i].content >= 0 && givenRelics[i].content / 4 == _zone)
            {
                givenInZone++;
            }
        }

        return relicsLeft - givenInZone;
    }

    public static void CleanImpossibles()
    {
        for (int i = 0; i < 8; i++)
        {
            // Example: with 23 relics unlocked, relicsLeft is 1. The first entry in that zone
            // survives and a second one is cleared.
            int relicsLeft = relicsPerZone - TotalRelicsZone(i);
            foreach (PrefInt p in givenRelics)
            {
                // Empty entries (-1) match no zone. Matches beyond the relics left are reset to
                // -1.
                if (p.content >= 0 && p.content / 4 == i)
                {
                    if (relicsLeft <= 0)
                    {
                        p.SetValue(-1);
                    }
                    relicsLeft--;
                }
            }
        }
    }

    public static RelicMeta GetRelicFromZone(int zone)
    {
        if(locked == null)
        {
            // The static list is reused between calls, and only the picked relic is returned,
            // never the list.
            locked = new List<RelicMeta>(216);
        } else
        {
            locked.Clear();
        }

        // noneFound stays true only when no relic of the zone is unlocked. In that case the zone's
        // zonerelic is returned instead of a random one.
        bool noneFound = true;
        foreach (KeyValuePair<int, RelicMeta> r in GeneralStats.idRelics)
        {
            if (r.Value.state.content == 0 && (int)r.Value.zone == zone)
            {
                locked.Add(r.Value);
            } else if ((int)r.Value.zone == zone)
            {
                noneFound = false;
            }
        }

        // This check comes before noneFound, so a zone with no locked relic returns null rather
        // than its zonerelic.
        if(locked.Count == 0)
        {
            return null;
        }

        if (noneFound)
        {
            return GeneralStats.zoneMetas[zone].zonerelic;
        }
        else
        {
            int index = Random.Range(0, locked.Count);
            return locked[index];
        }
    }


    public static List<int> GetLockRelicListFromZone(int zone)
    {
        // Unlike GetRelicFromZone, this builds a new list of ids on each call and returns null
        // instead of an empty list.
        List<int> lockedIds = new List<int>();

        foreach (KeyValuePair<int, RelicMeta> r in GeneralStats.idRelics)
        {
            if (r.Value.state.content == 0 && (int)r.Value.zone == zone)
            {
                lockedIds.Add(r.Value.id);
            }
        }

        if (lockedIds.Count == 0)
        {
            return null;
        }

        return lockedIds;
    }



}
