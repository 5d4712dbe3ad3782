using System;

/// <summary>
/// The maker's player service. It cannot be reached from here, so the player keeps a local id
/// (the device id), nothing is unlocked remotely and every callback still runs.
/// allowed is true only in the Main state (see UIController.uiState).
/// </summary>
public static class Octahedron {
	public static PrefString id;
	public static bool allowed = false;

	public static void Initialize() {
		id = new PrefString("octahedron_id", Pref.MergeType.Local, Identifier.unique);
	}

	/// <summary>
	/// Game centre sign-in: the service would link the account. There is no service to link to.
	/// </summary>
	public static void Connected() {
	}

	/// <summary>
	/// Runs on entering Main: the service would be asked for news. There is none to ask.
	/// </summary>
	public static void Check() {
	}

	public static void CheckUnlocks(Action _onChecked) {
		_onChecked();
	}
}
