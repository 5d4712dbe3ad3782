using System;
using UnityEngine;

/// <summary>
/// Base of the game's data assets (relics, skins, cats, zones, boats). id keys the tables in
/// GeneralStats, index picks the localized texts, and state is the saved progress of the asset,
/// made by GeneralStats.Initialize at start-up.
/// </summary>
public class Meta : ScriptableObject
{
    public int id;
    public int index;
    public Sprite sprite;
    [NonSerialized]
    public PrefInt state;
}
