/*
 * Drives the splash screen: after a three-second countdown it plays the curtain, then loads the
 * main scene additively and shows its progress; when loading completes it destroys itself and sets
 * Curtain.finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitEntry : MonoBehaviour {
	public static InitEntry instance;
	public MeshRenderer logoMat;
	public Curtain curtain;
	public Text tex;
	float time = 3;
	AsyncOperation async;
	float preProg = -1;

	public void Awake(){
		instance = this;
		for (int i = 0; i < logoMat.materials.Length; i++) {
		}
		StaticAnalytics_DDNA.RefreshDDNA ();
	}

	void Update() {
        Application.targetFrameRate = 60;
		for (int i = 0; i < logoMat.materials.Length; i++) {
		}
		if(time > 0){
			time -= Time.deltaTime;
			if (time <= 0) {
				curtain.Launch (() => {
					async = SceneManager.LoadSceneAsync("main", LoadSceneMode.Additive);
					async.completed += (AsyncOperation a) => {
						Destroy (gameObject);
						Curtain.finished = true;
					};
				});
			} 
		}
		if (async != null && preProg != async.progress) {
			// Unity reports progress up to 0.9 until activation, so 0.9 shows 99%; the +9 lifts
			// earlier values too, e.g. 0.5 shows 59%.
			tex.text = "Loading... " + Mathf.Clamp (Mathf.FloorToInt(async.progress * 100) + 9, 0, 99) + "%";
			preProg = async.progress;
		}
	}
}
