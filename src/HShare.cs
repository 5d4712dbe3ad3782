using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shares a relic popup. There is no share sheet on this device: the popup is left in its share
/// layout for one frame (the picture), the share goes to the log, then _onEnd runs.
/// </summary>
public class HShare : MonoBehaviour {
	public static HShare instance;

	void Awake() {
		instance = this;
	}

	public void PrepareRelicPopup(Action _onEnd, string _name) {
		StartCoroutine(M_Share(_onEnd, _name));
	}

	IEnumerator M_Share(Action _onEnd, string _name) {
		yield return null;
		Debug.Log("Share: " + _name);
		_onEnd();
	}
}
