/// <summary>
/// One of the four seats of a boat. Its number is zone*4 + seat, the form RelicSystem.givenRelics
/// keeps. catIdPref holds the id of the seated cat, -1 for an empty seat; skinIdPref the id of the
/// skin worn in the seat, -1 for none; state holds the cat's need as a SlotState.
/// </summary>
public class SlotMeta
{
    public enum SlotState { Idle, Bored, Dirty, Hungry }

    /// <summary>
    /// A next need comes 60 seconds to this long after it is drawn; the server can tune it.
    /// </summary>
    private static ServerInt sickDelay = new ServerInt("sickDelay", 12 * 3600, ServerConfigs.ProviderType.Any);

    public PrefInt catIdPref;
    public PrefInt state;
    public PrefLong nextSickPref;
    public PrefInt nextSickStatePref;
    public PrefInt skinIdPref;
    /// <summary>
    /// The seated cat and the skin worn in the seat, read from catIdPref and skinIdPref by Refresh.
    /// </summary>
    public CatMeta cat;
    public SkinMeta skin;
    public int number;

    public SlotMeta(int _number, int _catId)
    {
        number = _number;
        catIdPref = new PrefInt("slot" + _number + "_cat", Pref.MergeType.Local, _catId);
        state = new PrefInt("slot" + _number + "_state", Pref.MergeType.Local, (int)SlotState.Idle);
        nextSickPref = new PrefLong("slot" + _number + "_nextSick", Pref.MergeType.Local, -1L);
        nextSickStatePref = new PrefInt("slot" + _number + "_nextSickState", Pref.MergeType.Local, -1);
        skinIdPref = new PrefInt("slot" + _number + "_skin", Pref.MergeType.Local, -1);
    }

    public SlotState getState
    {
        get { return (SlotState)state.content; }
    }

    public void SetIdle()
    {
        state.SetValue((int)SlotState.Idle);
    }

    /// <summary>
    /// True when one of the relics RelicSystem has handed out waits at this seat.
    /// </summary>
    public bool hasRelic
    {
        get
        {
            foreach (PrefInt p in RelicSystem.givenRelics)
            {
                if (p.content == number)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Draws the next need of an occupied seat that has none; once its time has passed, an idle
    /// seat takes it. True when it did.
    /// </summary>
    public bool CheckNextSick()
    {
        if (catIdPref.content < 0)
        {
            return false;
        }
        long now = Belnoren.Tools.NowSeconds();
        if (nextSickPref.content < 0L)
        {
            nextSickPref.SetValue(now + UnityEngine.Random.Range(60, sickDelay.content));
            nextSickStatePref.SetValue(UnityEngine.Random.Range((int)SlotState.Bored, (int)SlotState.Hungry + 1));
        }
        else if (now > nextSickPref.content && getState == SlotState.Idle)
        {
            state.SetValue(nextSickStatePref.content);
            return true;
        }
        return false;
    }

    public void Refresh()
    {
        cat = catIdPref.content >= 0 ? GeneralStats.idCats[catIdPref.content] : null;
        skin = skinIdPref.content >= 0 ? GeneralStats.idSkins[skinIdPref.content] : null;
    }
}
