/*
 * Skin definition whose state encodes ownership: 0 is unseen, and the magnitude is the number of
 * copies, capped at 4. Negative values mark copies not yet acknowledged, and CleanNew turns them
 * positive. used counts equipped copies.
 */
using System;
using UnityEngine;

public class SkinMeta : Meta
{
    public enum SkinRarity { Common, Rare, Epic, Legendary};
    public enum Achievement
    {
        None=0,
        Other=1,
        FindRelics=2,
        UpgradeBoat=3,
        InstallHappyHop=4,
        Seasonal=5,
        VisitRRSS=6,
        Cloud=7,
        Rate=8,
    }
    public MetaCategory.Collection collection;
    public SkinRarity rarity;
    public Vector3 skinOffset;
    public bool special;
    public int unlockTextId;
    public Achievement achievementType;
    [NonSerialized]
    public bool isDirty;
    [NonSerialized]
    public bool isHidden;
    public int month;
    [NonSerialized]
    public int used;
    const int maxQty = 4;
    public string GetName()
    {
        return Localization.GetText("skinnames", index);
    }
    /// <summary>
    /// Owned copies minus equipped ones, ignoring the sign of the new-copy marker.
    /// </summary>
    public int left
    {
        get { return Mathf.Abs(state.content)- used; }
    }
    /// <summary>
    /// used stays within 0..4.
    /// </summary>
    public void Removed()
    {
        used = Mathf.Clamp(used - 1, 0, maxQty);
    }

    public void Equipped()
    {
        used = Mathf.Clamp(used + 1, 0, maxQty);
    }

    public bool IsLocked()
    {
        return state.content == 0;
    }

    /// <summary>
    /// Adds a copy while keeping the sign: 0 becomes -1, -2 becomes -3, 3 becomes 4, and 4 stays 4.
    /// </summary>
    public void AddOne()
    {
        int state_value = state.content;
        if (state_value == 0)// firts sighting state is zero so it's the perfect method to track GetNewSkin
        {
            StaticAnalytics.GetNewSkin(id);
        }
        if (state_value <= 0)
        {
            state_value = Mathf.Clamp(state_value - 1, -maxQty, 0);
        }
        else
        {
            state_value = Mathf.Clamp(state_value + 1, 0,  maxQty) ;
        }

        state.SetValue(state_value);
        GeneralStats.lastSkinId.SetValue(index);
        UIController.checkCatNotif = true;
    }
    /// <summary>
    /// Caps ownership at one copy with the sign kept: 0 becomes -1, and 2 becomes 1.
    /// </summary>
    public void AddUnique()
    {
        if (state.content == 0)// firts sighting state is zero so it's the perfect method to track GetNewSkin
        {
            StaticAnalytics.GetNewSkin(id);
        }
        
        if (Mathf.Abs(state.content) != 1)
        {
            GeneralStats.lastSkinId.SetValue(index); // if the skin was already owned, don't save it again
        }
    
        int state_value = state.content;
        if (state_value <= 0)
        {
            state_value = Mathf.Clamp(state_value - 1, -1, 0);
        }
        else
        {
            state_value = Mathf.Clamp(state_value + 1, 0,1);
        }
        state.SetValue(state_value);
        UIController.checkCatNotif = true;
    }
    /// <summary>
    /// Positive values are left as they are.
    /// </summary>
    public void CleanNew()
    {
        if(state.content < 0)
        {
            state.SetValue(Mathf.Abs(state.content));
        }
    }
}
