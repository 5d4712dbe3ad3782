/// <summary>
/// Tutorial phases (GeneralStats.tutorialPhase) that other code checks by name: the upgrade menu
/// is open at UPGRADE (8), the cat tires of fishing at TIRE_CAT (12) and the editor is open at
/// EDITOR (16).
/// </summary>
public static class TutorialStep
{
    public const int UPGRADE = 8;
    public const int TIRE_CAT = 12;
    public const int EDITOR = 16;
}
