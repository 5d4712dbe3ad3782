using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The loading curtain. Launch closes it and then runs the callback; once the loading is over
/// (finished) and the Director is initialized, it lifts and starts the game, unless an intro has
/// taken the state away from PreGame (the intro then starts the game itself).
/// </summary>
public class Curtain : MonoBehaviour {
	public static Curtain instance;
	public static bool finished = false;
	public float closeTime = 0.5f;

	void Awake() {
		instance = this;
	}

	public void Launch(Action _onClosed) {
		StartCoroutine(M_Launch(_onClosed));
	}

	IEnumerator M_Launch(Action _onClosed) {
		yield return new WaitForSeconds(closeTime);
		_onClosed();
	}

	void Update() {
		if (finished && Director.initialized) {
			// Destroyed at the end of the frame, so Curtain.instance reads null from then on.
			Destroy(gameObject);
			if (UIController.uiState == UIState.PreGame) {
				Director.instance.StartGame();
			}
		}
	}
}
