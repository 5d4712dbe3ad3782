using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coin sprites for the currency animations, one list a currency type (0 hard coins, 1 coins,
/// 2 wood), built from prefabs[type] and reused. CoinsController reads the flight settings here.
/// </summary>
public class CoinPool : MonoBehaviour {
	public static CoinPool instance;

	public GameObject[] prefabs;
	public int maxCoins = 20;
	/// <summary>
	/// Seconds between two coins leaving.
	/// </summary>
	public float cadence = 0.05f;
	/// <summary>
	/// Flights a second.
	/// </summary>
	public float speed = 1f;
	public float coinScale = 1f;
	public AnimationCurve speedChange;
	public AnimationCurve orthogonalDeviation;

	List<Coin>[] used;
	List<Coin>[] free;

	void Awake() {
		instance = this;
		used = new List<Coin>[prefabs.Length];
		free = new List<Coin>[prefabs.Length];
		for (int i = 0; i < prefabs.Length; i++) {
			used[i] = new List<Coin>();
			free[i] = new List<Coin>();
		}
	}

	/// <summary>
	/// A coin of _type waiting at _origin, or at the middle of the view when _forceCenter.
	/// </summary>
	public Coin NewCoin(int _type, float _randomizer, Vector3 _origin, bool _forceCenter) {
		Coin coin;
		if (free[_type].Count > 0) {
			coin = free[_type][0];
			free[_type].RemoveAt(0);
		} else {
			coin = new Coin();
			coin.instance = Instantiate(prefabs[_type], transform);
		}
		if (_forceCenter) _origin = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
		coin.origin = _origin;
		coin.randomizer = _randomizer;
		coin.time = 0f;
		coin.flying = false;
		coin.instance.transform.position = _origin;
		coin.instance.SetActive(true);
		used[_type].Add(coin);
		return coin;
	}

	public void DeactivateCoin(Coin _coin) {
		_coin.flying = false;
		_coin.instance.SetActive(false);
	}

	/// <summary>
	/// Gives the deactivated coins of _type back to the pool.
	/// </summary>
	public void CleanList(int _type) {
		for (int i = used[_type].Count - 1; i >= 0; i--) {
			if (!used[_type][i].instance.activeSelf) {
				free[_type].Add(used[_type][i]);
				used[_type].RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Deactivates the coins that have landed and gives them back to the pool.
	/// </summary>
	public void RestartPool() {
		for (int t = 0; t < used.Length; t++) {
			foreach (Coin c in used[t]) {
				if (!c.flying && c.time > 1f) DeactivateCoin(c);
			}
			CleanList(t);
		}
	}
}
