using System;

/// <summary>
/// A zone's boat. state is its level, 0 to 3; each upgrade costs coinCosts and woodCosts of the
/// current level (three entries), which the server can override through r_coinCosts and
/// r_woodCosts. equipedState is the last seat (1 to 3) in use; seat 0 is the zone cat's.
/// </summary>
public class BoatMeta : Meta
{
    public int[] coinCosts;
    public int[] woodCosts;
    /// <summary>
    /// The skin given when the boat reaches level 3.
    /// </summary>
    public SkinMeta finalSkin;
    public int nameLocalizationId;

    [NonSerialized]
    public PrefInt equipedState;
    [NonSerialized]
    public SlotMeta[] slots;
    [NonSerialized]
    public ServerInt[] r_coinCosts;
    [NonSerialized]
    public ServerInt[] r_woodCosts;
    /// <summary>
    /// When the boat was last cleaned, in seconds.
    /// </summary>
    [NonSerialized]
    public PrefLong lastDirt;
}
