/// <summary>
/// What a daily quest counts. The value also indexes the quest icons and the "quests" texts.
/// </summary>
public enum QuestType { CareCat, FindReliq, FishShells, OpenBell, UpgradeShip }
