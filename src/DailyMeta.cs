using UnityEngine;

/// <summary>
/// One daily quest: what it counts and how many are needed.
/// </summary>
public class DailyMeta : ScriptableObject
{
    public QuestType quest;
    public int targetQuantityFinal;

    /// <summary>
    /// The quest's text with {0} replaced by the target, in the singular for one, e.g. "Care for 3 cats".
    /// </summary>
    public string GetDescription()
    {
        return Localization.GetText("quests", (int)quest, targetQuantityFinal != 1).Replace("{0}", targetQuantityFinal.ToString());
    }
}
