using UnityEngine;

/// <summary>
/// The first-launch intro (Director's anim prefab). When it has played for its duration it
/// restores the scene the Director hid and starts the game.
/// </summary>
public class IntroFX : MonoBehaviour {
	public float duration = 5f;
	float time = 0;

	void Update() {
		time += Time.deltaTime;
		if (time >= duration) {
			Director.instance.SetupAnim(true);
			Director.instance.StartGame();
			Destroy(gameObject);
		}
	}
}
