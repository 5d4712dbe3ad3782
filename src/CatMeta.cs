using System;
using UnityEngine;

/// <summary>
/// A cat. Like skins, the sign of state marks a cat as new (negative) or seen (positive), and 0
/// means not owned; a cat is owned once at most.
/// </summary>
public class CatMeta : Meta
{
    [NonSerialized]
    public PrefString catName;
    /// <summary>
    /// Boat slots the cat sits in; recounted by GeneralStats.RefreshSkinUsage.
    /// </summary>
    [NonSerialized]
    public int used;

    /// <summary>
    /// The name the player gave the cat, or the asset's name when none was given.
    /// </summary>
    public string GetName()
    {
        return catName.content.Length > 0 ? catName.content : name;
    }

    /// <summary>
    /// A cat never owned becomes owned and new, and counts as one more new cat.
    /// </summary>
    public void AddUnique()
    {
        if (state.content == 0)
        {
            state.SetValue(-1);
            GeneralStats.newCatsAndSkins.Add(1);
        }
    }

    /// <summary>
    /// Makes the state positive, so the cat is no longer new.
    /// </summary>
    public void CleanNew()
    {
        if (state.content < 0)
        {
            state.SetValue(Mathf.Abs(state.content));
        }
    }

    public void Equipped()
    {
        used++;
    }
}
