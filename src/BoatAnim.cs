using UnityEngine;

/// <summary>
/// A boat's own arrival: moves it from start to end along curve as the arrival goes from 0 to 1.
/// </summary>
public class BoatAnim : MonoBehaviour {
	public Vector3 start;
	public Vector3 end;
	public AnimationCurve curve;

	public void Init() {
		Prog(0f);
	}

	public void Prog(float _prog) {
		transform.localPosition = Vector3.LerpUnclamped(start, end, curve.Evaluate(_prog));
	}
}
