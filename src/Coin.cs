using UnityEngine;

/// <summary>
/// One coin sprite of the pool, as CoinsController flies it: from origin, time going 0 to 1,
/// randomizer bending its path. flying marks a coin in flight.
/// </summary>
public class Coin {
	public GameObject instance;
	public Vector3 origin;
	public float randomizer;
	public float time;
	public bool flying;
}
