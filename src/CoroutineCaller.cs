using UnityEngine;

/// <summary>
/// An empty object that static code uses to run coroutines; its owner destroys it when done.
/// </summary>
public class CoroutineCaller : MonoBehaviour {
	public static CoroutineCaller Create() {
		return new GameObject("CoroutineCaller").AddComponent<CoroutineCaller>();
	}
}
