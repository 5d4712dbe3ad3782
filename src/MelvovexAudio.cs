using UnityEngine;

/// <summary>
/// The game's sound events. There is no audio device here, so each event goes to the log.
/// </summary>
public static class MelvovexAudio {
	public static float musicVolume = 1f;

	public static void WEvent(string _event, float _delay = 0f, float _volume = 1f, float _pitch = 1f) {
		Debug.Log("Audio event: " + _event);
	}
}
