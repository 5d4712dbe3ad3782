/*
 * Relic definition tied to a zone. AddOne records the relic and unlocks every zone whose
 * relic-count threshold is now met. Thresholds are server-overridable and are read after
 * Initialize.
 */
using Belnoren;
using UnityEngine;

public class RelicMeta : Meta
{
    /// <summary>
    /// Explicit values put Ice at 5 and Volcano at 6, so casting a zone number gives this
    /// numbering.
    /// </summary>
    public enum Zone { Sea, Island, Japan, Swamp, Sand, Volcano = 6, Ice = 5, Sky = 7 };
    public Zone zone;
    public static int[] relicsToZone = new int[] { 1, 5, 15, 30, 50, 75, 100 };
    public static ServerInt[] r_relicsToZone;
    /// <summary>
    /// The server values are created once, but the relics are recounted on every call.
    /// </summary>
    public static void Initialize()
    {
        if (r_relicsToZone == null)
        {
            r_relicsToZone = new ServerInt[relicsToZone.Length];
            for (int i = 0;i< relicsToZone.Length; i++)
            {
                r_relicsToZone[i] = new ServerInt("relicsToZone_"+i, relicsToZone[i]);
            }
        }
        RelicSystem.RecountRelics();
    }

    public string GetName()
    {
        return Localization.GetText("relicnames", index);
    }

    public string GetDescription()
    {
        return Localization.GetText("relicdescriptions", index);
    }

    /// <summary>
    /// State below 1 becomes 2, and the zone tally counts the relic only then. Zone lvl needs
    /// r_relicsToZone[lvl-1]; for example, 15 relics meets the thresholds 1, 5 and 15, so zones 1
    /// to 3 unlock if still locked. Zone 7 unlocks without a popup. The result is true only when
    /// zones 1 to 6 unlock.
    /// </summary>
    public bool AddOne()
    {
        bool lvlUp = false;
        if (state.content < 1)
        {
            state.SetValue(2);
            UIController.instance.CheckMenuNotif();
            RelicSystem.totalRelics[(int)zone]++;
        }
        Initialize();
        for (int lvl = 1; lvl < 8; lvl++)
        {
            if (RelicSystem.TotalRelics() >= r_relicsToZone[lvl-1].content)
            {
                if (GeneralStats.zoneMetas[lvl].state.content < 0)
                {
                    StaticAnalytics.UnlockedZone((RelicMeta.Zone)lvl);
                    GeneralStats.zoneMetas[lvl].state.SetValue(1);
                    if(lvl!=7)
                    {
                        Tutorial.instance.LvlUp();
                        // The copy gives the closure this iteration's value rather than the shared
                        // loop variable.
                        int unlockedZone = lvl;
                        UIController.instance.queue.Add(() => { MelvovexAudio.WEvent("popup");PopupPool.Instance.ReusePopup<LevelPopup>().Zone(unlockedZone); });
                        GCenter.CalcPercents(3);
                        lvlUp = true;
                    }
                }
            }
        }

        return lvlUp;
    }
}
