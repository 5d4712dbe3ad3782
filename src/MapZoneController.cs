/*
 * Switches every sprite of one map zone between the map's grey material with the blocked tint and
 * the default material in white.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapZoneController : MonoBehaviour {
	public MapController mapController;

	public SpriteRenderer[] parts;

	public void SetBlocked(bool _blocked) {
		foreach (SpriteRenderer sr in parts) {
			sr.material = _blocked ? mapController.greyScaleMaterial : mapController.defaultMaterial;
			sr.color = _blocked ? mapController.blockedTint : Color.white;
		}
	}
}
