using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs as 1 or 0. The extra constructor argument and the second SetValue
/// argument have no effect any caller shows, so they change nothing.
/// </summary>
public class PrefBool : Pref
{
    private bool defaultValue;

    public PrefBool(string _key, Pref.MergeType _mergeType, bool _default, bool _flag = false) : base(_key)
    {
        defaultValue = _default;
    }

    public bool content
    {
        get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
    }

    public void SetValue(bool _value, bool _flag = true)
    {
        PlayerPrefs.SetInt(key, _value ? 1 : 0);
    }
}
