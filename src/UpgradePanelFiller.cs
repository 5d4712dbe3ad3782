using UnityEngine;

/// <summary>
/// A page of the upgrade menu, as ScrollerLector names it.
/// </summary>
public class UpgradePanelFiller : MonoBehaviour {
}
