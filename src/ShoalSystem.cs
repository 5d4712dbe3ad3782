using UnityEngine;

/// <summary>
/// A shoal is a school of one kind of catch (wood, coins or relics) that appears at a zone and
/// lasts a number of catches. A zone with no uses left has no shoal.
/// </summary>
public static class ShoalSystem
{
    public enum ShoalType { Wood, Coins, Relic }

    private static PrefInt[] types;
    private static PrefInt[] uses;
    private static PrefLong[] times;
    private static ServerInt r_shoalUses;

    public static void Initialize()
    {
        r_shoalUses = new ServerInt("shoalUses", 5);
        types = new PrefInt[GeneralStats.zoneMetas.Length];
        uses = new PrefInt[types.Length];
        times = new PrefLong[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            types[i] = new PrefInt("shoalType" + i, Pref.MergeType.Local, 0);
            uses[i] = new PrefInt("shoalUses" + i, Pref.MergeType.Local, 0);
            times[i] = new PrefLong("shoalTime" + i, Pref.MergeType.Local, -1L);
        }
    }

    /// <summary>
    /// Starts a shoal of a random kind at the zone, at the given time in seconds.
    /// </summary>
    public static void NewShoalAtZone(int _zone, long _time)
    {
        types[_zone].SetValue(Random.Range(0, 3));
        uses[_zone].SetValue(r_shoalUses.content);
        times[_zone].SetValue(_time);
    }

    public static ShoalType TypeShoal(int _zone)
    {
        return (ShoalType)types[_zone].content;
    }

    /// <summary>
    /// Catches left in the zone's shoal.
    /// </summary>
    public static int UsesShoal(int _zone)
    {
        return uses[_zone].content;
    }

    /// <summary>
    /// One catch taken from the zone's shoal.
    /// </summary>
    public static void UseShoal(int _zone)
    {
        uses[_zone].Add(-1);
    }
}
