using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Android back key (Escape) runs Back on the menu or popup that joined the stack last.
/// </summary>
public class BackStackAndroid : MonoBehaviour {
	private static BackStackAndroid _instance;

	/// <summary>
	/// Found in the scene the first time it is asked for, or made if the scene has none.
	/// </summary>
	public static BackStackAndroid Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<BackStackAndroid>();
				if (_instance == null) {
					_instance = new GameObject("BackStackAndroid").AddComponent<BackStackAndroid>();
				}
			}
			return _instance;
		}
	}

	public static List<Interface> stack = new List<Interface>();

	/// <summary>
	/// Off while an animation plays, so the key does nothing then.
	/// </summary>
	public bool shouldGoBack = true;

	void Update() {
		if (shouldGoBack && Input.GetKeyDown(KeyCode.Escape)) {
			// A menu destroyed without leaving the stack (the map after a zone change) is dropped.
			while (stack.Count > 0 && stack[stack.Count - 1] == null) {
				stack.RemoveAt(stack.Count - 1);
			}
			if (stack.Count > 0) {
				stack[stack.Count - 1].Back();
			}
		}
	}

	public void OpenQuitPopUp() {
		PopupPool.Instance.ReusePopup<QuitPopUp>();
	}
}
