using UnityEngine;

/// <summary>
/// A jelly wobble: StartAnim makes the object's scale shake and settle back to 1 over duration
/// seconds.
/// </summary>
public class Gelatina : MonoBehaviour {
	public float duration = 0.5f;

	private float time = -1f;

	public void StartAnim() {
		time = 0f;
	}

	void Update() {
		if (time >= 0f) {
			time += Time.deltaTime;
			float left = Mathf.Clamp01(1f - time / duration);
			transform.localScale = Vector3.one * (1f + 0.1f * Mathf.Sin(time * 30f) * left);
			if (left <= 0f) {
				time = -1f;
			}
		}
	}
}
