using System.Globalization;
using UnityEngine;

/// <summary>
/// A long kept in PlayerPrefs as text, since PlayerPrefs holds no longs. The extra constructor
/// argument and the second SetValue argument have no effect any caller shows.
/// </summary>
public class PrefLong : Pref
{
    private long defaultValue;

    public PrefLong(string _key, Pref.MergeType _mergeType, long _default, bool _flag = false) : base(_key)
    {
        defaultValue = _default;
    }

    public long content
    {
        get { return long.Parse(PlayerPrefs.GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
    }

    public void SetValue(long _value, bool _flag = true)
    {
        PlayerPrefs.SetString(key, _value.ToString(CultureInfo.InvariantCulture));
    }
}
