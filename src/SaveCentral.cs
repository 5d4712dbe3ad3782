using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the prefs that take part in save merges. Saves come from PlayerPrefs alone here, so a
/// merge brings nothing in: Initialize marks the saves read and raises onMerge with Same.
/// </summary>
public static class SaveCentral
{
    public enum SyncState { IN, Same }

    public static bool initialized = false;

    public static Action<SyncState> onMerge;

    private static Dictionary<string, Pref> prefs = new Dictionary<string, Pref>();

    public static void Initialize()
    {
        initialized = true;
        if (onMerge != null)
        {
            onMerge(SyncState.Same);
        }
    }

    public static void AddPref(Pref _pref)
    {
        prefs[_pref.key] = _pref;
    }

    public static Pref GetPref(string _key)
    {
        Pref pref;
        prefs.TryGetValue(_key, out pref);
        return pref;
    }

    public static void SetInt(string _key, int _value)
    {
        PlayerPrefs.SetInt(_key, _value);
    }
}
