using UnityEngine;

/// <summary>
/// The game's outside links. leftApp records that the player has left the app.
/// </summary>
public static class SocialManager {
	public const string URL_BASE = "https://links.example/";
	public static bool leftApp = false;

	public static void UrlClick(string _name) {
		Application.OpenURL(URL_BASE + _name);
	}
}
