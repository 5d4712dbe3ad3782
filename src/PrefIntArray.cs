/// <summary>
/// A row of int prefs with keys key0, key1, ... that share merge type and default.
/// </summary>
public class PrefIntArray : PrefParent
{
    public PrefInt[] prefs;

    public PrefIntArray(string _key, Pref.MergeType _mergeType, int _default, int _count)
    {
        prefs = new PrefInt[_count];
        for (int i = 0; i < _count; i++)
        {
            prefs[i] = new PrefInt(_key + i, _mergeType, _default);
        }
    }
}
