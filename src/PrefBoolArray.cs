/// <summary>
/// A row of bool prefs with keys key0, key1, ... that share merge type and default.
/// </summary>
public class PrefBoolArray : PrefParent
{
    public PrefBool[] prefs;

    public PrefBoolArray(string _key, Pref.MergeType _mergeType, bool _default, int _count)
    {
        prefs = new PrefBool[_count];
        for (int i = 0; i < _count; i++)
        {
            prefs[i] = new PrefBool(_key + i, _mergeType, _default);
        }
    }
}
