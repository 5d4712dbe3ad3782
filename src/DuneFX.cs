using UnityEngine;

/// <summary>
/// The dunes effect of a zone (drawing is left out).
/// </summary>
public class DuneFX : MonoBehaviour {
}
