/// <summary>
/// A saved value: each pref keeps its value in PlayerPrefs under its key. The merge type says how
/// the value would join another save of it; this project has no second save, so it stays local.
/// </summary>
public abstract class Pref
{
    public enum MergeType { Local, Greater, Incremental }

    public readonly string key;

    protected Pref(string _key)
    {
        key = _key;
    }
}
