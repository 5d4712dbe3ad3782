using UnityEngine;

/// <summary>
/// The water surface effect of a zone (drawing is left out).
/// </summary>
public class WaterHeightmapFX : MonoBehaviour {
}
