/*
 * Wraps a PlayerPrefs string under the Pref's key; content reads it live and gives the default
 * until SetValue stores one.
 */
using UnityEngine;

/// <summary>
/// A string kept in PlayerPrefs.
/// </summary>
public class PrefString : Pref
{
    private string defaultValue;

    public PrefString(string _key, Pref.MergeType _mergeType, string _default) : base(_key)
    {
        defaultValue = _default;
    }

    public string content
    {
        get { return PlayerPrefs.GetString(key, defaultValue); }
    }

    public void SetValue(string _value)
    {
        PlayerPrefs.SetString(key, _value);
    }
}
