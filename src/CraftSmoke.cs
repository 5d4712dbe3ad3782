using System.Collections;
using UnityEngine;

/// <summary>
/// The smoke that covers the boat while it is being upgraded.
/// </summary>
public class CraftSmoke : MonoBehaviour {
	public ParticleSystem smoke;
	/// <summary>
	/// Seconds the smoke takes to clear at the end.
	/// </summary>
	public float endTime = 1f;

	public void Appear() {
		smoke.Play();
	}

	/// <summary>
	/// The upgrade is done: the upgraded boat is loaded under the smoke, the smoke clears and then
	/// the game goes back to Main.
	/// </summary>
	public void MakeEnd() {
		GameControl.instance.RefreshZone(GeneralStats.currentZone.content, true);
		smoke.Stop();
		StartCoroutine(End());
	}

	IEnumerator End() {
		yield return new WaitForSeconds(endTime);
		UIController.instance.EnterMain();
	}

	public void Disappear() {
		smoke.Stop();
		smoke.Clear();
	}
}
