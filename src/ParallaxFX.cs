using UnityEngine;

/// <summary>
/// Background layers that scroll behind the boat (drawing is left out); globalSpeed scales them
/// all, 1 being their normal speed.
/// </summary>
public class ParallaxFX : MonoBehaviour {
	public static float globalSpeed = 1f;
}
