using UnityEngine;

/// <summary>
/// The screen flash effect (drawing is left out).
/// </summary>
public class FlashFX : MonoBehaviour {
}
