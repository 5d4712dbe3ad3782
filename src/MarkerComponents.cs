using UnityEngine;

/// <summary>
/// A shoal marker of the main screen, as UIController names them.
/// </summary>
public class MarkerComponents : MonoBehaviour {
}
