using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs. The extra constructor arguments and the second SetValue argument
/// have no effect any caller shows, so they change nothing.
/// </summary>
public class PrefInt : Pref
{
    private int defaultValue;

    public PrefInt(string _key, Pref.MergeType _mergeType, int _default, bool _flag = false, string _extra = "") : base(_key)
    {
        defaultValue = _default;
    }

    public int content
    {
        get { return PlayerPrefs.GetInt(key, defaultValue); }
    }

    public void SetValue(int _value, bool _flag = true)
    {
        PlayerPrefs.SetInt(key, _value);
    }

    public void Add(int _qty)
    {
        SetValue(content + _qty);
    }
}
