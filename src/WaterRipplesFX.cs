using UnityEngine;

/// <summary>
/// Ripples on the water (drawing is left out); vel is how fast they run.
/// </summary>
public class WaterRipplesFX : MonoBehaviour {
	public float vel;
}
